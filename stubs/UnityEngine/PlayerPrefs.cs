// Stands in for Unity's engine (UnityEngine): PlayerPrefs, kept in a file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // key -> "i", "f" or "s" and the value as text
        static Dictionary<string, KeyValuePair<char, string>> s_Values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        internal static void Load()
        {
            s_Values = new Dictionary<string, KeyValuePair<char, string>>();
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
            {
                string[] p = line.Split('\t');
                if (p.Length == 3 && p[0].Length == 1) s_Values[Uri.UnescapeDataString(p[1])] = new KeyValuePair<char, string>(p[0][0], Uri.UnescapeDataString(p[2]));
            }
        }
        static Dictionary<string, KeyValuePair<char, string>> Values { get { if (s_Values == null) Load(); return s_Values; } }

        public static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, KeyValuePair<char, string>> kv in Values)
                sb.Append(kv.Value.Key).Append('\t').Append(Uri.EscapeDataString(kv.Key)).Append('\t').Append(Uri.EscapeDataString(kv.Value.Value)).Append('\n');
            File.WriteAllText(FilePath, sb.ToString(), Encoding.UTF8);
        }
        static void Set(string key, char type, string value) { Values[key] = new KeyValuePair<char, string>(type, value); Save(); }
        static string Get(string key, char type)
        {
            KeyValuePair<char, string> v;
            return Values.TryGetValue(key, out v) && v.Key == type ? v.Value : null;
        }

        public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, 's', value ?? ""); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { string v = Get(key, 's'); return v ?? defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
    }
}
