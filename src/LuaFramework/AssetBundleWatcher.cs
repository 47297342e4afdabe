/*
 * Watches a folder under Util.DataPath for .unity3d files that are changed, created or deleted,
 * and logs each event with the game manager's current Progress. Start creates the watcher, and it
 * does nothing if a watcher already exists or the path is missing. Stop tears the watcher down so
 * that Start can run again.
 */
using UnityEngine;
using System;
using System.IO;

namespace LuaFramework {
    public class AssetBundleWatcher {
        private FileSystemWatcher fileWatcher;

        private string watchPath;
        
        private bool watchState = false;

        public AssetBundleWatcher(string path)
        {
            // The given path is joined directly onto Util.DataPath with no separator added.
            watchPath = Util.DataPath + path;
        }

        public void Start() {
            if ((fileWatcher != null) || watchState) {
                return;
            }

            if(!File.Exists(watchPath) && !Directory.Exists(watchPath)) {
                return;
            }
            try {
                // Only files ending in .unity3d at the top level are reported, since
                // subdirectories are excluded.
                fileWatcher = new FileSystemWatcher(watchPath, "*.unity3d");
                fileWatcher.IncludeSubdirectories = false;

                fileWatcher.Changed += (sender, e) => {
                    Debug.LogError("file Changed:" + e.Name + " Progress: " + LuaHelper.GetGameManager().Progress);
                };

                fileWatcher.Created += (sender, e) => {
                    Debug.LogError("file Created:" + e.Name + " Progress: " + LuaHelper.GetGameManager().Progress);
                };

                fileWatcher.Deleted += (sender, e) => {
                    Debug.LogError("file Deleted:" + e.Name + " Progress: " + LuaHelper.GetGameManager().Progress);
                };
                
                fileWatcher.EnableRaisingEvents = true;
                // The flag is set only after events are enabled without an exception.
                watchState = true;
            } catch (Exception e) {
                Debug.LogError("open fileWatcher faild: " + e);
            }
        }

        public void Stop() {
            if (fileWatcher == null) {
                return;
            }
            watchState = false;
            // Events are switched off before Dispose, and the field is then cleared so a later
            // Start builds a new watcher.
            fileWatcher.EnableRaisingEvents = false;
            fileWatcher.Dispose();
            fileWatcher = null;
        }
    }
}
