// Stand-in for MRTK's Microsoft.MixedReality.Toolkit.Utilities.MeshOutline (MRTK stand-in, not the real toolkit).
using UnityEngine;

namespace Microsoft.MixedReality.Toolkit.Utilities
{
    /// <summary>An outline drawn around a mesh.</summary>
    public class MeshOutline : MonoBehaviour
    {
        public float OutlineWidth { get; set; }

        public Material OutlineMaterial { get; set; }
    }
}
