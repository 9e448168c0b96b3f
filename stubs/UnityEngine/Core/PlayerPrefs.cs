// Stand-in for Unity's PlayerPrefs (UnityEngine): values kept in the file "prefs" in Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string loadedFrom;
        static bool dirty;

        static PlayerPrefs()
        {
            AppDomain.CurrentDomain.ProcessExit += (s, e) => Flush();
        }

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs"); } }

        /// <summary>
        /// Reloads whenever Application.persistentDataPath names another folder, first writing any
        /// pending changes to the old file; Unity keeps one store per application, with no
        /// reloading when a folder changes.
        /// </summary>
        static void EnsureLoaded()
        {
            if (loadedFrom != FilePath) Reload();
        }

        // Reads the prefs file of the current data folder.
        internal static void Reload()
        {
            Flush();
            values.Clear();
            loadedFrom = FilePath;
            if (!File.Exists(loadedFrom)) return;
            foreach (string line in File.ReadAllLines(loadedFrom, Encoding.UTF8))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[1]);
                string v = Unescape(parts[2]);
                if (parts[0] == "i") values[key] = int.Parse(v, CultureInfo.InvariantCulture);
                else if (parts[0] == "f") values[key] = float.Parse(v, CultureInfo.InvariantCulture);
                else values[key] = v;
            }
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else sb.Append(c);
            }
            return sb.ToString();
        }

        // Writes the values if they changed: at the end of each frame, on Save, before Engine.Reset and at process exit.
        internal static void Flush()
        {
            if (!dirty || loadedFrom == null) return;
            dirty = false;
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in values)
            {
                string kind = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                string v = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture)
                    : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                sb.Append(kind).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(v)).Append('\n');
            }
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
                File.WriteAllText(loadedFrom, sb.ToString(), new UTF8Encoding(false));
            }
            catch (Exception ex) { Debug.LogException(ex); }
        }

        static void Set(string key, object value)
        {
            EnsureLoaded();
            values[key] = value;
            dirty = true;
        }

        static T Get<T>(string key, T defaultValue)
        {
            EnsureLoaded();
            object v;
            return key != null && values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }

        public static bool HasKey(string key)
        {
            EnsureLoaded();
            return key != null && values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            EnsureLoaded();
            if (key != null && values.Remove(key)) dirty = true;
        }
    }
}
