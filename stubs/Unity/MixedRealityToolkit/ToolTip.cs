// Stand-in for MRTK's Microsoft.MixedReality.Toolkit.UI.ToolTip (MRTK stand-in, not the real toolkit).
using UnityEngine;

namespace Microsoft.MixedReality.Toolkit.UI
{
    /// <summary>A label pointing at a device.</summary>
    public class ToolTip : MonoBehaviour
    {
        public string ToolTipText { get; set; }
    }
}
