/*
 * Scene lookup and string helpers shared by the framework.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace VallezaFramework
{
    /// <summary>
    /// 数据工具: 场景查找, 字符串
    /// </summary>
    public static class DataFrameComponent
    {
        /// <summary>
        /// 当前场景中所有的 T(包括隐藏的), T 可以是接口
        /// </summary>
        public static List<T> Hierarchy_GetAllObjectsInScene<T>()
        {
            var objs = new List<T>();
            // Collects matching components from each root of the active scene and from all its
            // descendants, inactive ones included, in root order. An object holding two matching
            // components appears twice.
            foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
            {
                objs.AddRange(root.transform.GetComponentsInChildren<T>(true));
            }

            return objs;
        }

        public static string String_FirstCharToUpper(string str)
        {
            // "abc" gives "Abc"; an empty string throws IndexOutOfRangeException at str[0].
            return char.ToUpper(str[0]) + str.Substring(1);
        }

        public static string String_BuilderString(params string[] strs)
        {
            var stringBuilder = new StringBuilder();
            foreach (string str in strs)
            {
                stringBuilder.Append(str);
            }

            return stringBuilder.ToString();
        }
    }
}
