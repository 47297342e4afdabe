using System.Collections.Generic;
using System.IO;
using LuaInterface;
using UnityEngine;

namespace LuaFramework
{
    /// <summary>
    /// Lua files for LuaManager: loose files through the search paths (the data folder's lua/, or
    /// FrameworkRoot/Lua in debug mode); the Lua bundles under the data folder when beZip is on.
    /// </summary>
    public class LuaLoader : LuaFileUtils
    {
        Dictionary<string, AssetBundle> m_Bundles = new Dictionary<string, AssetBundle>();

        public bool isSingleBundle
        {
            get { return AppConst.isSingleBundle; }
        }

        /// <summary>
        /// Loads one bundle, e.g. "lua/lua.unity3d", from the data folder; throws when it is missing.
        /// </summary>
        public void AddBundle(string bundleName)
        {
            string path = Util.DataPath + bundleName;
            AssetBundle bundle = AssetBundle.LoadFromFile(path);
            if (bundle == null)
            {
                throw new LuaException("Lua bundle not found: " + path);
            }
            m_Bundles[bundleName] = bundle;
        }

        /// <summary>
        /// Loads every bundle in a folder of the data folder, e.g. "lua/64bit/"; throws when the
        /// folder is missing.
        /// </summary>
        public void AddAllBundle(string folder)
        {
            string dir = Util.DataPath + folder;
            if (!Directory.Exists(dir))
            {
                throw new LuaException("Lua bundle folder not found: " + dir);
            }
            foreach (string file in Directory.GetFiles(dir, "*.unity3d"))
            {
                AddBundle(folder + Path.GetFileName(file));
            }
        }

        public override void Dispose()
        {
            foreach (AssetBundle bundle in m_Bundles.Values)
            {
                bundle.Unload(true);
            }
            m_Bundles.Clear();
            base.Dispose();
        }
    }
}
