// Stand-in for MRTK's Microsoft.MixedReality.Toolkit.UI.PressableButtonHoloLens2 (MRTK stand-in, not the real toolkit).
using UnityEngine;
using UnityEngine.Events;

namespace Microsoft.MixedReality.Toolkit.UI
{
    /// <summary>A button pushed with a finger; the host (the hand) sets IsTouching and fires the events.</summary>
    public class PressableButtonHoloLens2 : MonoBehaviour
    {
        public UnityEvent ButtonPressed = new UnityEvent();

        public UnityEvent ButtonReleased = new UnityEvent();

        /// <summary>Whether a finger is on it (the setter is public in the stand-in: the hand sets it).</summary>
        public bool IsTouching { get; set; }
    }
}
