// Stand-in for Unity's UnityEngine.Application (engine stand-in, not the real engine).
using System.IO;

namespace UnityEngine
{
    /// <summary>The running application: where it keeps its files, and quitting.</summary>
    public static class Application
    {
        /// <summary>A folder for the app's files; the host and tests may set it.</summary>
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "AtmosphericDistillation");

        /// <summary>Asks the host's loop to end (PlayerLoop.QuitRequested).</summary>
        public static void Quit()
        {
            PlayerLoop.QuitRequested = true;
        }
    }
}
