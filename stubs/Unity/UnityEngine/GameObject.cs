// Stand-in for Unity's UnityEngine.GameObject (engine stand-in, not the real engine).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>An object of the scene: a transform, components, and its own active flag.</summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        /// <summary>The scene a root belongs to (null: outside every scene, like a prefab asset).</summary>
        internal Scene scene;
        private bool activeSelfValue = true;

        /// <summary>A new root of the active scene.</summary>
        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inActiveScene)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            if (inActiveScene)
            {
                scene = SceneManager.GetActiveScene();
                scene.roots.Add(this);
            }
        }

        public Transform transform { get; }

        public bool activeSelf
        {
            get { return activeSelfValue; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!activeSelfValue)
                {
                    return false;
                }
                return transform.parent != null ? transform.parent.gameObject.activeInHierarchy : scene != null;
            }
        }

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            activeSelfValue = value;
            // Only activation sends messages here (Awake and OnEnable), whereas Unity also sends
            // OnDisable to the enabled scripts of an object that becomes inactive in hierarchy.
            if (!wasActive && activeInHierarchy)
            {
                MonoBehaviour.Activate(this);
            }
        }

        internal void SetActiveSelf(bool value)
        {
            activeSelfValue = value;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>Components of type T (a class or an interface) on this object and all below it, in scene order.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject gameObject, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in gameObject.components)
            {
                if (component is T item)
                {
                    found.Add(item);
                }
            }
            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                Collect(gameObject.transform.GetChild(i).gameObject, includeInactive, found);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds the component (and those its RequireComponent names); Awake (and OnEnable) run now if the
        /// object is active in hierarchy.</summary>
        public Component AddComponent(Type type)
        {
            // Unity refuses a second Transform or a duplicate DisallowMultipleComponent component;
            // this stub adds any type without that check.
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (FindComponent(required.m_Type0) == null)
                {
                    AddComponent(required.m_Type0);
                }
            }
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy)
            {
                behaviour.Wake();
            }
            return component;
        }

        private Component FindComponent(Type type)
        {
            foreach (Component component in components)
            {
                if (type.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            return null;
        }

        /// <summary>An object active in hierarchy with that name, anywhere in the active scene (or null).</summary>
        public static GameObject Find(string name)
        {
            // The name is matched whole against each object's name, whereas Unity's
            // GameObject.Find treats a name containing '/' as a path through the hierarchy.
            foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
            {
                GameObject found = FindActive(root, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static GameObject FindActive(GameObject gameObject, string name)
        {
            if (!gameObject.activeInHierarchy)
            {
                return null;
            }
            if (gameObject.name == name)
            {
                return gameObject;
            }
            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                GameObject found = FindActive(gameObject.transform.GetChild(i).gameObject, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
