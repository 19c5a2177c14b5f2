// Stand-in for Unity's PlayerPrefs: typed keys kept in "<persistentDataPath>/PlayerPrefs.txt", written on every change and on Save().
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();
        static bool s_Loaded;

        /// <summary>
        /// Unity keeps PlayerPrefs in a store that depends on the platform, such as the Windows
        /// registry, a macOS plist or Android shared preferences, not under persistentDataPath;
        /// this stub keeps them in a text file there.
        /// </summary>
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        // One line a key: type letter (i, f, s), tab, key, tab, value; backslash escapes for \ tab and line breaks.
        internal static void Reload()
        {
            s_Values.Clear();
            s_Loaded = true;
            if (!File.Exists(FilePath)) return;
            foreach (var line in File.ReadAllLines(FilePath, Encoding.UTF8))
            {
                var parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[1]), value = Unescape(parts[2]);
                switch (parts[0])
                {
                    case "i": s_Values[key] = int.Parse(value, CultureInfo.InvariantCulture); break;
                    case "f": s_Values[key] = float.Parse(value, CultureInfo.InvariantCulture); break;
                    case "s": s_Values[key] = value; break;
                }
            }
        }

        static Dictionary<string, object> Values { get { if (!s_Loaded) Reload(); return s_Values; } }

        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var kv in Values)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string value = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(value)).Append('\n');
            }
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, sb.ToString(), Encoding.UTF8);
        }

        /// <summary>
        /// Unity holds changes in memory until Save or a normal quit; here each set, DeleteKey that
        /// removes a key and DeleteAll rewrites the whole file before returning.
        /// </summary>
        static void Set(string key, object value) { Values[key] = value; Save(); }
        static T Get<T>(string key, T defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
    }
}
