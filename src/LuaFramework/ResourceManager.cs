/*
 * Loads asset bundle files from Util.DataPath and keeps each one open in a dictionary, counting
 * how often it was requested. Initialize and LoadLevelSync both go through LoadAssetBundle before
 * calling back. LoadLevelSync loads the scene only after its bundle is in memory.
 * UnloadAllAssetBundles unloads every cached bundle and empties the dictionary, so later requests
 * read the files again.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace LuaFramework
{
    /// <summary>
    /// Asset bundles under Util.DataPath: the manifest bundle, scene bundles "scenes/name.unity3d".
    /// </summary>
    public class ResourceManager : MonoBehaviour
    {
        /// <summary>
        /// Keyed by the path relative to Util.DataPath, not the full path; each entry holds the
        /// bundle and its request count.
        /// </summary>
        private Dictionary<string, AssetBundleInfo> m_LoadedAssetBundles = new Dictionary<string, AssetBundleInfo>();

        /// <summary>
        /// Loads the manifest bundle when it was downloaded or unpacked, then calls back.
        /// </summary>
        public void Initialize(string manifestName, Action initOK)
        {
            // The callback runs even when this returned null because the manifest file is absent.
            LoadAssetBundle(manifestName);
            if (initOK != null)
            {
                initOK();
            }
        }

        /// <summary>
        /// Loads the scene's bundle, then the scene, then calls back.
        /// </summary>
        public void LoadLevelSync(string sceneName, Action callback)
        {
            // Only the file name is lower-cased: "Battle" reads scenes/battle.unity3d, then loads
            // scene Battle.
            LoadAssetBundle("scenes/" + sceneName.ToLower() + ".unity3d");
            SceneManager.LoadScene(sceneName);
            if (callback != null)
            {
                callback();
            }
        }

        public void UnloadAllAssetBundles(bool unloadAllLoadedObjects)
        {
            foreach (AssetBundleInfo info in m_LoadedAssetBundles.Values)
            {
                info.m_AssetBundle.Unload(unloadAllLoadedObjects);
            }
            m_LoadedAssetBundles.Clear();
        }

        private AssetBundle LoadAssetBundle(string name)
        {
            AssetBundleInfo info;
            // A repeat request reuses the open bundle and only raises its count, so the same file
            // is never loaded twice.
            if (m_LoadedAssetBundles.TryGetValue(name, out info))
            {
                info.m_ReferencedCount++;
                return info.m_AssetBundle;
            }
            string path = Util.DataPath + name;
            if (!File.Exists(path))
            {
                Debug.Log("ResourceManager: no bundle " + path);
                // Nothing is cached on failure, so a later call checks the disk again.
                return null;
            }
            AssetBundle bundle = AssetBundle.LoadFromFile(path);
            if (bundle == null)
            {
                Debug.LogError("ResourceManager: cannot load " + path);
                return null;
            }
            info = new AssetBundleInfo(bundle);
            info.m_ReferencedCount++;
            m_LoadedAssetBundles.Add(name, info);
            return bundle;
        }
    }
}
