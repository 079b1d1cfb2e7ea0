/*
 * Registry that maps keys of the form ClassName.Method(FullTypeName,...) to an object and one of
 * its [AddListenerEvent] methods. GameRoot registers every scene component and window. The
 * forwarders in ListenerComponentData rebuild the same key from a class name, a method name and a
 * Type array, and Invoke calls the stored method on the stored object.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace VallezaFramework
{
    /// <summary>
    /// 监听事件: 按 类名.方法名(参数类型) 登记 [AddListenerEvent] 方法, 生成的字段通过它调用
    /// </summary>
    public partial class ListenerFrameComponent : MonoBehaviour
    {
        public static ListenerFrameComponent Instance;

        private readonly Dictionary<string, KeyValuePair<object, MethodInfo>> eventDic = new Dictionary<string, KeyValuePair<object, MethodInfo>>();

        /// <summary>
        /// 登记对象上所有带 [AddListenerEvent] 的实例方法(任意可见性, 包括父类的)
        /// </summary>
        public void AddListenerEvent(object target)
        {
            // Keys use the runtime class name even for inherited methods, so a base-class listener
            // is called as Derived.Method().
            string className = target.GetType().Name;
            // The walk stops at MonoBehaviour, so methods declared on MonoBehaviour and its bases
            // are not scanned.
            for (Type type = target.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!method.IsDefined(typeof(AddListenerEventAttribute), false))
                    {
                        continue;
                    }

                    ParameterInfo[] parameters = method.GetParameters();
                    Type[] argumentTypes = new Type[parameters.Length];
                    for (int i = 0; i < parameters.Length; i++)
                    {
                        argumentTypes[i] = parameters[i].ParameterType;
                    }

                    // The walk goes from the subclass upward, so a base method with the same key
                    // finds its own object already stored and is skipped. A later object whose
                    // class has the same name replaces the earlier one.
                    string key = GetKey(className, method.Name, argumentTypes);
                    // 子类的方法优先于父类的同名方法
                    if (!eventDic.TryGetValue(key, out var listener) || listener.Key != target)
                    {
                        eventDic[key] = new KeyValuePair<object, MethodInfo>(target, method);
                    }
                }
            }
        }

        public void ExecuteEvent(string className, string methodName, Type[] argumentTypes, params object[] args)
        {
            Invoke(className, methodName, argumentTypes, args);
        }

        public R ExecuteReturnEvent<R>(string className, string methodName, Type[] argumentTypes, params object[] args)
        {
            return (R)Invoke(className, methodName, argumentTypes, args);
        }

        private object Invoke(string className, string methodName, Type[] argumentTypes, object[] args)
        {
            var listener = eventDic[GetKey(className, methodName, argumentTypes)];
            // A missing key throws KeyNotFoundException at the lookup. DoNotWrapExceptions lets
            // the target's own exception reach the caller instead of a TargetInvocationException.
            return listener.Value.Invoke(listener.Key, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        private static string GetKey(string className, string methodName, Type[] argumentTypes)
        {
            string[] typeNames = new string[argumentTypes.Length];
            for (int i = 0; i < argumentTypes.Length; i++)
            {
                typeNames[i] = argumentTypes[i].FullName;
            }

            // For example, ("DeviceOperation", "SetFramePos", [Vector3, Vector3]) gives
            // DeviceOperation.SetFramePos(UnityEngine.Vector3,UnityEngine.Vector3), and an empty
            // type list gives Name().
            return DataFrameComponent.String_BuilderString(className, ".", methodName, "(", string.Join(",", typeNames), ")");
        }
    }
}
