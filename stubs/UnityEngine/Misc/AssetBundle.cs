// Stand-in for the engine's AssetBundle (UnityEngine): plain, a bundle is the file it was loaded from; nothing is unpacked.
using System.IO;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private string m_Path;

        /// <summary>Null when the file is missing, as the engine answers for an unreadable bundle.</summary>
        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }
            return new AssetBundle { m_Path = path, name = Path.GetFileName(path) };
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            m_Path = null;
        }
    }
}
