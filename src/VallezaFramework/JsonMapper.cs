/*
 * Thin wrapper over Unity's JsonUtility, which maps the public and [SerializeField] fields of a
 * serializable object.
 */
using UnityEngine;

namespace VallezaFramework
{
    /// <summary>
    /// Json 转换
    /// </summary>
    public static class JsonMapper
    {
        public static string ToJson(object obj)
        {
            return JsonUtility.ToJson(obj);
        }

        public static T ToObject<T>(string json)
        {
            return JsonUtility.FromJson<T>(json);
        }
    }
}
