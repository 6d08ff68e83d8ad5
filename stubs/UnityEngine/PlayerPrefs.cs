// Stand-in for Unity's UnityEngine.PlayerPrefs (engine not available here): kept in a file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// The file is parsed on first use, with each value typed by its leading i, f or s, and it is
    /// read again whenever the data path changes.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_values;
        static string s_file;

        static Dictionary<string, object> Values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
                if (s_values != null && s_file == file) return s_values;
                s_file = file; s_values = new Dictionary<string, object>();
                if (File.Exists(file))
                    foreach (string line in File.ReadAllLines(file))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length != 3) continue;
                        string key = Uri.UnescapeDataString(p[1]), v = Uri.UnescapeDataString(p[2]);
                        s_values[key] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                    }
                return s_values;
            }
        }

        static T Get<T>(string key, T def) => Values.TryGetValue(key, out object v) && v is T t ? t : def;
        /// <summary>
        /// Each set rewrites the whole file at once, while Unity holds changes in memory until Save
        /// or quit.
        /// </summary>
        static void Set(string key, object value) { Values[key] = value; Save(); }

        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var kv in Values)
                sb.Append(kv.Value is int ? "i" : kv.Value is float ? "f" : "s").Append('\t').Append(Uri.EscapeDataString(kv.Key)).Append('\t')
                  .Append(Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))).Append('\n');
            File.WriteAllText(s_file, sb.ToString());
        }

        internal static void Unload() { s_values = null; s_file = null; }
    }
}
