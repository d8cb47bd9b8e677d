// Stand-in for Unity's PlayerPrefs (UnityEngine): kept in memory for the process; Engine.Reset clears it.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> data = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => data.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => data.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => data.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => data[key] = value;
        public static void SetFloat(string key, float value) => data[key] = value;
        public static void SetString(string key, string value) => data[key] = value ?? "";
        public static bool HasKey(string key) => data.ContainsKey(key);
        public static void DeleteAll() => data.Clear();
    }
}
