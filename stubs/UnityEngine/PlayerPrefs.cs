// Stand-in for the engine's PlayerPrefs (not the real library), written from the scripts that call
// it: ints and strings kept in a JSON file named by the NAVAL_PREFS environment variable
// ("playerprefs.json" in the working folder by default), read at first use, written on every change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
    public static class PlayerPrefs {
        static Dictionary<string, object> data;

        static string FilePath {
            get {
                string path = Environment.GetEnvironmentVariable("NAVAL_PREFS");
                return string.IsNullOrEmpty(path) ? "playerprefs.json" : path;
            }
        }

        static Dictionary<string, object> Data {
            get {
                if (data != null) return data;
                data = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var p in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)))
                        data[p.Key] = p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetInt32() : (object)p.Value.GetString();
                return data;
            }
        }

        internal static void Reload() => data = null;

        public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

        public static void SetInt(string key, int value) {
            Data[key] = value;
            Save();
        }

        public static void SetString(string key, string value) {
            Data[key] = value;
            Save();
        }

        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
    }
}
