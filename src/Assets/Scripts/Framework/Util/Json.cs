using UnityEngine;

namespace Assets.Scripts.Framework.Util
{
    /// <summary>
    /// Json through the engine's JsonUtility, so only public (or serialized) fields are written.
    /// </summary>
    public static class Json
    {
        public static string Serialize(object obj)
        {
            return JsonUtility.ToJson(obj);
        }

        public static T Deserialize<T>(string json)
        {
            return JsonUtility.FromJson<T>(json);
        }
    }
}
