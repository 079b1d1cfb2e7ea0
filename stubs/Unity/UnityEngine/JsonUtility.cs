// Stand-in for Unity's UnityEngine.JsonUtility (engine stand-in, not the real engine): hands on to System.Text.Json.
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Objects to JSON and back by their public fields; enums as numbers.</summary>
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }
}
