// Stand-in for the engine (Unity); this is not the engine. PlayerPrefs kept in memory.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> strings = new Dictionary<string, string>();
        private static Dictionary<string, int> ints = new Dictionary<string, int>();

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return strings.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            ints.Remove(key);
            strings[key] = value;
        }

        public static void SetInt(string key, int value)
        {
            strings.Remove(key);
            ints[key] = value;
        }

        public static bool HasKey(string key)
        {
            return strings.ContainsKey(key) || ints.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            strings.Remove(key);
            ints.Remove(key);
        }

        /// <summary>
        /// Save has an empty body in this stub, so prefs stay only in memory, while Unity writes
        /// them to disk.
        /// </summary>
        public static void Save()
        {
        }

        internal static void ResetAll()
        {
            strings = new Dictionary<string, string>();
            ints = new Dictionary<string, int>();
        }
    }
}
