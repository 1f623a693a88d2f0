// Stand-in for the engine's JsonUtility (not the real library): public fields through System.Text.Json.
using System.Text.Json;

namespace UnityEngine {
    public static class JsonUtility {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }
}
