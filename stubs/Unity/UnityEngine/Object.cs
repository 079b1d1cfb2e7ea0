// Stand-in for Unity's UnityEngine.Object (engine stand-in, not the real engine).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>Base of everything the engine knows by name: objects, components, assets.</summary>
    public class Object
    {
        private string nameValue;

        public virtual string name
        {
            get { return nameValue; }
            set { nameValue = value; }
        }

        public static GameObject Instantiate(GameObject original)
        {
            return Instantiate(original, null);
        }

        /// <summary>Clones the object tree with its components (fields copied shallowly, references inside the tree
        /// pointed at the clones), puts it in the active scene (as a root or under parent) and wakes it.</summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(original, map);
            clone.name = original.name + "(Clone)";
            foreach (Object copy in map.Values)
            {
                if (copy is Component && !(copy is Transform))
                {
                    PointFieldsAtClones(copy, map);
                }
            }
            clone.transform.SetParent(parent, false);
            return clone;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            // Only roots of the active scene are searched, unlike Unity, which searches every
            // loaded scene.
            foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
            {
                T[] found = root.GetComponentsInChildren<T>(false);
                if (found.Length > 0)
                {
                    return found[0];
                }
            }
            return null;
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, false);
            copy.SetActiveSelf(source.activeSelf);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localEulerAngles = source.transform.localEulerAngles;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components)
            {
                if (component is Transform)
                {
                    continue;
                }
                // Every field is copied, including private and unserialized ones, unlike Unity,
                // which copies only serialized fields into the clone.
                Component componentCopy = (Component)component.MemberwiseClone();
                componentCopy.gameObject = copy;
                if (componentCopy is MonoBehaviour behaviour)
                {
                    behaviour.awoken = false;
                    behaviour.started = false;
                }
                copy.components.Add(componentCopy);
                map[component] = componentCopy;
            }
            for (int i = 0; i < source.transform.childCount; i++)
            {
                GameObject child = CloneTree(source.transform.GetChild(i).gameObject, map);
                child.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        private static void PointFieldsAtClones(Object copy, Dictionary<Object, Object> map)
        {
            for (System.Type type = copy.GetType(); type != typeof(Component); type = type.BaseType)
            {
                BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                foreach (FieldInfo field in type.GetFields(flags))
                {
                    // Only fields that hold an Object directly are remapped, unlike Unity, which
                    // also remaps references inside serialized arrays, lists and nested classes.
                    if (field.GetValue(copy) is Object value && map.TryGetValue(value, out Object replacement))
                    {
                        field.SetValue(copy, replacement);
                    }
                }
            }
        }
    }
}
