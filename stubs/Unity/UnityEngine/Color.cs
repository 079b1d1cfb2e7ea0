// Stand-in for Unity's UnityEngine.Color (engine stand-in, not the real engine).
using System.Globalization;

namespace UnityEngine
{
    /// <summary>A colour: red, green, blue and alpha from 0 to 1.</summary>
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b) : this(r, g, b, 1f)
        {
        }

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        /// <summary>As Unity prints it: RGBA(1.000, 0.000, 0.000, 1.000).</summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }
    }
}
