// Stand-in for Unity's UnityEngine.Random (engine stand-in, not the real engine).
namespace UnityEngine
{
    /// <summary>Random numbers (a fixed seed, so runs repeat).</summary>
    public static class Random
    {
        private static readonly System.Random generator = new System.Random(0);

        /// <summary>A number from min to max.</summary>
        public static float Range(float min, float max)
        {
            return min + (float)generator.NextDouble() * (max - min);
        }
    }
}
