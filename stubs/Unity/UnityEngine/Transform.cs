// Stand-in for Unity's UnityEngine.Transform (engine stand-in, not the real engine).
// Plain on purpose: world position = parent's world position + local position, and world angles likewise
// (parent rotation and scale do not carry over to the children). Angles read back within [0, 360), as Unity
// reads them, but each axis on its own (no quaternion).
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>Place, angles, scale and the parent/children links of an object.</summary>
    public class Transform : Component
    {
        private readonly List<Transform> children = new List<Transform>();
        private Transform parentValue;
        private Vector3 localEulerAnglesValue;

        internal Transform()
        {
        }

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 localEulerAngles
        {
            get { return localEulerAnglesValue; }
            set { localEulerAnglesValue = new Vector3(WrapAngle(value.x), WrapAngle(value.y), WrapAngle(value.z)); }
        }

        public Vector3 position
        {
            get { return parentValue == null ? localPosition : parentValue.position + localPosition; }
            set { localPosition = parentValue == null ? value : value - parentValue.position; }
        }

        public Vector3 eulerAngles
        {
            get
            {
                Vector3 angles = parentValue == null ? localEulerAngles : parentValue.eulerAngles + localEulerAngles;
                return new Vector3(WrapAngle(angles.x), WrapAngle(angles.y), WrapAngle(angles.z));
            }
            set { localEulerAngles = parentValue == null ? value : value - parentValue.eulerAngles; }
        }

        /// <summary>Setting it keeps the world position (as SetParent(value)).</summary>
        public Transform parent
        {
            get { return parentValue; }
            set { SetParent(value, true); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        /// <summary>Moves this object under parent (null: a root of the active scene), last among its children.</summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 worldPosition = position;
            Vector3 worldAngles = eulerAngles;
            if (parentValue != null)
            {
                parentValue.children.Remove(this);
            }
            else if (gameObject.scene != null)
            {
                gameObject.scene.roots.Remove(gameObject);
            }
            parentValue = parent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
            else
            {
                gameObject.scene = SceneManager.GetActiveScene();
                gameObject.scene.roots.Add(gameObject);
            }
            if (worldPositionStays)
            {
                position = worldPosition;
                eulerAngles = worldAngles;
            }
            if (!wasActive && gameObject.activeInHierarchy)
            {
                MonoBehaviour.Activate(gameObject);
            }
        }

        /// <summary>The descendant at a slash-separated path of child names (inactive ones included), or null.</summary>
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string childName in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.name == childName)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        private static float WrapAngle(float angle)
        {
            angle %= 360f;
            if (angle < 0f)
            {
                angle += 360f;
            }
            if (angle >= 360f)
            {
                angle -= 360f;
            }
            return angle + 0f;
        }
    }
}
