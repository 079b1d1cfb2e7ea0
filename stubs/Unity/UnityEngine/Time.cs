// Stand-in for Unity's UnityEngine.Time (engine stand-in, not the real engine).
namespace UnityEngine
{
    /// <summary>The engine clock; PlayerLoop moves it on.</summary>
    public static class Time
    {
        public static float time { get; internal set; }

        public static float deltaTime { get; internal set; }
    }
}
