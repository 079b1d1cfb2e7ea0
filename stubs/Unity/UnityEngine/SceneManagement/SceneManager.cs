// Stand-in for Unity's UnityEngine.SceneManagement.SceneManager (engine stand-in, not the real engine).
namespace UnityEngine.SceneManagement
{
    /// <summary>The one active scene of the stand-in world.</summary>
    public static class SceneManager
    {
        private static Scene activeScene = new Scene();

        public static Scene GetActiveScene()
        {
            return activeScene;
        }

        /// <summary>Stand-in only: a fresh empty active scene; also resets the clock, pending delays, tweens,
        /// the quit request and AudioSource.PlayLog.</summary>
        public static void NewScene()
        {
            activeScene = new Scene();
            PlayerLoop.Reset();
            AudioSource.PlayLog.Clear();
        }
    }
}
