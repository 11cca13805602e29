// Stand-in for Unity's PlayerPrefs: typed values kept in a text file in a folder the host or a test picks.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static string _folder = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs");
        static Dictionary<string, object> _values;

        // Changing the folder makes the next read load that folder's file.
        public static string folder
        {
            get { return _folder; }
            set
            {
                _folder = value;
                _values = null;
            }
        }

        static string file { get { return Path.Combine(_folder, "PlayerPrefs.txt"); } }

        // Each line: key, type (i, f or s) and value, tab-separated, with \\ \t \n escaped.
        static Dictionary<string, object> values
        {
            get
            {
                if (_values != null) return _values;
                _values = new Dictionary<string, object>();
                if (!File.Exists(file)) return _values;
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] parts = line.Split('\t');
                    if (parts.Length != 3) continue;
                    string key = Unescape(parts[0]), value = Unescape(parts[2]);
                    _values[key] = parts[1] == "i" ? int.Parse(value, CultureInfo.InvariantCulture)
                        : parts[1] == "f" ? float.Parse(value, CultureInfo.InvariantCulture)
                        : (object)value;
                }
                return _values;
            }
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }

        static T Get<T>(string key, T defaultValue)
        {
            return values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        /// <summary>
        /// Every change is written to the file before the call returns, and DeleteKey and DeleteAll
        /// do the same. Unity keeps changes in memory and writes them on Save or when the
        /// application quits.
        /// </summary>
        static void Set(string key, object value)
        {
            values[key] = value;
            Save();
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            values.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            values.Clear();
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(_folder);
            File.WriteAllLines(file, values.Select(p => Escape(p.Key) + "\t"
                + (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t"
                + Escape(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
        }

        internal static void Reload() { _values = null; }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

        static string Unescape(string s)
        {
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    c = n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n;
                }
                sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
