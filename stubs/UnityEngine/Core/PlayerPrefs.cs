// Stand-in for the engine's PlayerPrefs (UnityEngine): keys kept in <persistentDataPath>/PlayerPrefs.txt.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> s_Values;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        /// <summary>Reads the file again (engine reset, program start).</summary>
        internal static void Reload()
        {
            lock (typeof(PlayerPrefs))
            {
                s_Values = new Dictionary<string, string>();
                if (!File.Exists(FilePath)) return;
                foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
                {
                    int tab = line.IndexOf('\t');
                    if (tab > 0) s_Values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                }
            }
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (s_Values == null) Reload();
                return s_Values;
            }
        }

        private static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

        private static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
                }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }

        private static void Set(string key, string value)
        {
            lock (typeof(PlayerPrefs))
            {
                Values[key] = value;
                // Every set writes the whole file at once in this stub, unlike Unity, which keeps
                // changes in memory until Save is called or the application quits.
                Save();
            }
        }

        private static string Get(string key)
        {
            lock (typeof(PlayerPrefs)) return Values.TryGetValue(key, out string v) ? v : null;
        }

        public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }

        public static string GetString(string key, string defaultValue = "") { return Get(key) ?? defaultValue; }

        public static void Save()
        {
            lock (typeof(PlayerPrefs))
            {
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<string, string> kv in Values) sb.Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value)).Append('\n');
                File.WriteAllText(FilePath, sb.ToString(), new UTF8Encoding(false));
            }
        }
    }
}
