// Stand-in for Unity's UnityEngine.SceneManagement.Scene (engine stand-in, not the real engine).
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    /// <summary>A scene: its root objects, in order.</summary>
    public class Scene
    {
        internal readonly List<GameObject> roots = new List<GameObject>();

        public GameObject[] GetRootGameObjects()
        {
            return roots.ToArray();
        }

        /// <summary>Stand-in only: takes a root out of the scene, as Unity keeps a prefab as an asset outside every scene.</summary>
        public void RemoveRoot(GameObject go)
        {
            roots.Remove(go);
            go.scene = null;
        }
    }
}
