// Stand-in for Unity's UnityEngine.Renderer and UnityEngine.MeshRenderer (engine stand-in, not the real engine).
namespace UnityEngine
{
    /// <summary>Draws its object with materials: a plain array of shared Material objects
    /// (the real material getter would copy the material; here it is the shared one).</summary>
    public class Renderer : Component
    {
        public Material[] materials { get; set; } = new Material[0];

        /// <summary>The first material; setting it replaces the array with that one material.</summary>
        public Material material
        {
            get { return materials[0]; }
            set { materials = new Material[] { value }; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }
}
