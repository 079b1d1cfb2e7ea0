// Stand-in for Unity's UnityEngine.Debug (engine stand-in, not the real engine).
using System;

namespace UnityEngine
{
    /// <summary>The console.</summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }
}
