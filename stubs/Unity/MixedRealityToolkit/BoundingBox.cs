// Stand-in for MRTK's Microsoft.MixedReality.Toolkit.UI.BoundingBox (MRTK stand-in, not the real toolkit).
using UnityEngine;

namespace Microsoft.MixedReality.Toolkit.UI
{
    /// <summary>The handles drawn around a selectable object (nothing more than on/off here).</summary>
    public class BoundingBox : MonoBehaviour
    {
    }
}
