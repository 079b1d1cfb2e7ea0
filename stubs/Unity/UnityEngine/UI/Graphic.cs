// Stand-in for Unity's UnityEngine.UI.Graphic, MaskableGraphic and Image (engine stand-in, not the real engine).
namespace UnityEngine.UI
{
    /// <summary>Something drawn on a canvas.</summary>
    public class Graphic : MonoBehaviour
    {
    }

    public class MaskableGraphic : Graphic
    {
    }

    /// <summary>A picture on a canvas (no sprite kept).</summary>
    public class Image : MaskableGraphic
    {
    }
}
