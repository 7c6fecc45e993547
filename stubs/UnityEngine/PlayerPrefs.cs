// Stand-in for the engine (Unity); this is not the engine. PlayerPrefs kept in memory, or in a
// small JSON file when the host names one (PlayerPrefs.FilePath).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> strings = new Dictionary<string, string>();
        private static Dictionary<string, int> ints = new Dictionary<string, int>();
        private static string _filePath;

        private class Stored
        {
            public Dictionary<string, string> strings { get; set; }
            public Dictionary<string, int> ints { get; set; }
        }

        /// <summary>Host: the file to load now and to save each change to (null: memory only).</summary>
        public static string FilePath
        {
            get { return _filePath; }
            set
            {
                _filePath = value;
                if (value != null && File.Exists(value))
                {
                    Stored s = JsonSerializer.Deserialize<Stored>(File.ReadAllText(value));
                    strings = s.strings ?? new Dictionary<string, string>();
                    ints = s.ints ?? new Dictionary<string, int>();
                }
            }
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return strings.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            ints.Remove(key);
            strings[key] = value;
            Save();
        }

        public static void SetInt(string key, int value)
        {
            strings.Remove(key);
            ints[key] = value;
            Save();
        }

        public static bool HasKey(string key)
        {
            return strings.ContainsKey(key) || ints.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            strings.Remove(key);
            ints.Remove(key);
            Save();
        }

        public static void Save()
        {
            if (_filePath != null)
            {
                Stored s = new Stored();
                s.strings = strings;
                s.ints = ints;
                File.WriteAllText(_filePath, JsonSerializer.Serialize(s));
            }
        }

        internal static void ResetAll()
        {
            _filePath = null;
            strings = new Dictionary<string, string>();
            ints = new Dictionary<string, int>();
        }
    }
}
