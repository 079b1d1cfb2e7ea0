// Stand-in for TextMeshPro's TMPro.TextMeshProUGUI (TextMeshPro stand-in, not the real package).
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>Text on a canvas.</summary>
    public class TextMeshProUGUI : MaskableGraphic
    {
        public string text { get; set; }
    }
}
