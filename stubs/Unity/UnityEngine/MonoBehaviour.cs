// Stand-in for Unity's UnityEngine.MonoBehaviour (engine stand-in, not the real engine).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>A script component. The engine calls its messages (Awake, OnEnable, Start, Update) by name,
    /// whatever their visibility, declared on the class or a base class.</summary>
    public class MonoBehaviour : Behaviour
    {
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal bool awoken;
        internal bool started;

        internal override void OnSwitchedOn()
        {
            if (awoken && gameObject.activeInHierarchy)
            {
                Send("OnEnable");
            }
        }

        /// <summary>Awake once, then OnEnable if enabled: the object has just become active in hierarchy.</summary>
        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Send("Awake");
            }
            if (enabled)
            {
                Send("OnEnable");
            }
        }

        /// <summary>The object (and so its active children) has just become active in hierarchy.</summary>
        internal static void Activate(GameObject gameObject)
        {
            foreach (Component component in gameObject.components.ToArray())
            {
                if (component is MonoBehaviour behaviour)
                {
                    behaviour.Wake();
                }
            }
            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                GameObject child = gameObject.transform.GetChild(i).gameObject;
                if (child.activeSelf)
                {
                    Activate(child);
                }
            }
        }

        /// <summary>Calls the parameterless message of that name if the class has one; an exception is logged, as Unity does.</summary>
        internal void Send(string message)
        {
            MethodInfo method = FindMessage(GetType(), message);
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(this, null);
            }
            catch (TargetInvocationException exception)
            {
                Debug.LogError(exception.InnerException);
            }
        }

        private static MethodInfo FindMessage(Type type, string message)
        {
            if (messages.TryGetValue((type, message), out MethodInfo found))
            {
                return found;
            }
            BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type current = type; current != null && found == null; current = current.BaseType)
            {
                found = current.GetMethod(message, flags, null, Type.EmptyTypes, null);
            }
            messages[(type, message)] = found;
            return found;
        }
    }
}
