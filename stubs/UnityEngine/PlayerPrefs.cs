// Stand-in for UnityEngine's PlayerPrefs (no engine on these machines): a JSON file in persistentDataPath,
// written on every change and read again after EngineHost.WorldReset.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
        }

        static Store cache;

        static PlayerPrefs() { EngineHost.WorldReset += () => cache = null; }

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Store Prefs
        {
            get
            {
                if (cache == null)
                    cache = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
                return cache;
            }
        }

        public static bool HasKey(string key) =>
            Prefs.Strings.ContainsKey(key) || Prefs.Ints.ContainsKey(key);

        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Prefs.Strings.TryGetValue(key, out var v) ? v : defaultValue;
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Prefs.Ints.TryGetValue(key, out var v) ? v : defaultValue;

        // A key holds one value of one type, as in Unity: setting it drops any other-typed value.
        public static void SetString(string key, string value) { Remove(key); Prefs.Strings[key] = value; Save(); }
        public static void SetInt(string key, int value) { Remove(key); Prefs.Ints[key] = value; Save(); }

        public static void DeleteKey(string key) { Remove(key); Save(); }

        /// <summary>
        /// Every SetString, SetInt and DeleteKey call ends here, so the whole file is rewritten on
        /// each change; Unity keeps changes in memory and writes them to disk only on Save or when
        /// the application quits.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
        }

        static void Remove(string key)
        {
            Prefs.Strings.Remove(key);
            Prefs.Ints.Remove(key);
        }
    }
}
