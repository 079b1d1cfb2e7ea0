// Stand-in for MRTK's Microsoft.MixedReality.Toolkit.Utilities.Solvers.HandConstraintPalmUp (MRTK stand-in, not the real toolkit).
using UnityEngine;
using UnityEngine.Events;

namespace Microsoft.MixedReality.Toolkit.Utilities.Solvers
{
    /// <summary>Follows a palm turned up; the host (the hand) fires the events.</summary>
    public class HandConstraintPalmUp : MonoBehaviour
    {
        public UnityEvent OnFirstHandDetected = new UnityEvent();

        public UnityEvent OnLastHandLost = new UnityEvent();
    }
}
