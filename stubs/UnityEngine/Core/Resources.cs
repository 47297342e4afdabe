// Stand-in for the engine's Resources and TextAsset (UnityEngine): views, text and other assets from Assets/Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

        public byte[] bytes { get { return m_Bytes; } }

        public string text
        {
            get
            {
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }

        public override string ToString() { return text; }
    }

    public static partial class Resources
    {
        private static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        /// <summary>Loads Sprite, Texture2D, AudioClip, Material, ... (written beside the types it makes).</summary>
        static partial void LoadOther(Type type, string fullPathWithoutExtension, ref Object result);

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string full = Path.Combine(EngineHost.AssetsPath, "Resources", path);
            string key = systemTypeInstance.FullName + "|" + full;
            lock (s_Cache)
            {
                if (s_Cache.TryGetValue(key, out Object cached) && cached != null) return cached;
            }
            Object result = null;
            if (systemTypeInstance.IsAssignableFrom(typeof(GameObject)) && File.Exists(full + ".view"))
            {
                List<GameObject> roots = ViewLoader.Build(full + ".view");
                if (roots.Count != 1) throw new InvalidDataException(full + ".view must have a single root");
                result = roots[0];
            }
            if (result == null && systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                // Only these three extensions make a TextAsset in this stub, unlike Unity, which
                // also imports others such as .csv, .xml, .html and .yaml as text assets.
                foreach (string ext in new[] { ".txt", ".bytes", ".json" })
                {
                    if (!File.Exists(full + ext)) continue;
                    result = new TextAsset(File.ReadAllBytes(full + ext)) { name = Path.GetFileName(path) };
                    break;
                }
            }
            if (result == null) LoadOther(systemTypeInstance, full, ref result);
            if (result != null)
            {
                lock (s_Cache) s_Cache[key] = result;
            }
            return result;
        }

        internal static void ClearCache()
        {
            lock (s_Cache) s_Cache.Clear();
        }
    }
}
