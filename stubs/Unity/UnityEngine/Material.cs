// Stand-in for Unity's UnityEngine.Material (engine stand-in, not the real engine).
namespace UnityEngine
{
    /// <summary>A material: a name and a colour (no shader).</summary>
    public class Material : Object
    {
        public Material(string name)
        {
            this.name = name;
        }

        public Color color { get; set; } = new Color(1f, 1f, 1f);
    }
}
