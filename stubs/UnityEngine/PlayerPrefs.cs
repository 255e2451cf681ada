// Stand-in for UnityEngine.PlayerPrefs: typed key/value settings kept in one JSON file whose path is a setting ({"int":{...},"float":{...},"string":{...}}); loaded lazily, written on every change and on Save.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static partial class PlayerPrefs
    {
        static string s_path;
        static Dictionary<string, object> s_values;   // int, float or string per key

        /// <summary>Stub-only: the file. Default: $PLAYERPREFS_PATH, else playerprefs.json in the current directory.</summary>
        public static string FilePath
        {
            get
            {
                if (s_path != null) return s_path;
                string env = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
                return string.IsNullOrEmpty(env) ? Path.Combine(Directory.GetCurrentDirectory(), "playerprefs.json") : env;
            }
            set { s_path = value; s_values = null; }
        }

        /// <summary>Stub-only: forgets the values in memory; the next access reads the file again.</summary>
        public static void Reload() { s_values = null; }

        /// <summary>Stub-only: every key with its value (int, float or string).</summary>
        public static IReadOnlyDictionary<string, object> All { get { return new Dictionary<string, object>(Values); } }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { object v; return Values.TryGetValue(key, out v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }

        public static void Save()
        {
            var doc = new Dictionary<string, Dictionary<string, object>>
            {
                ["int"] = new Dictionary<string, object>(),
                ["float"] = new Dictionary<string, object>(),
                ["string"] = new Dictionary<string, object>(),
            };
            foreach (var kv in Values)
                doc[kv.Value is int ? "int" : kv.Value is float ? "float" : "string"][kv.Key] = kv.Value;
            string path = FilePath;
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            string tmp = path + ".tmp";
            File.WriteAllText(tmp, JsonSerializer.Serialize(doc, new JsonSerializerOptions { WriteIndented = true }));
            File.Move(tmp, path, true);
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            // Writes the file on every change. Unity keeps changes in memory and writes them on
            // Save or when the application quits.
            Save();
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_values == null) s_values = Read(FilePath);
                return s_values;
            }
        }

        static Dictionary<string, object> Read(string path)
        {
            var values = new Dictionary<string, object>();
            if (!File.Exists(path)) return values;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
                {
                    foreach (JsonProperty section in doc.RootElement.EnumerateObject())
                        foreach (JsonProperty p in section.Value.EnumerateObject())
                        {
                            if (section.Name == "int") values[p.Name] = p.Value.GetInt32();
                            else if (section.Name == "float") values[p.Name] = p.Value.GetSingle();
                            else values[p.Name] = p.Value.GetString();
                        }
                }
            }
            catch (Exception e) { Debug.LogError("PlayerPrefs: cannot read " + path + ": " + e.Message); }
            return values;
        }
    }
}
