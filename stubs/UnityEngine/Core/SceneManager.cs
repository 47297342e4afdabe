// Stand-in for the engine's SceneManager (UnityEngine.SceneManagement): scenes from Assets/Scenes/<name>.view.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Named by the project's delegate list only.</summary>
    public class AsyncOperation : YieldInstruction
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly List<string> s_Pending = new List<string>();

        internal static bool Pending { get { return s_Pending.Count > 0; } }

        /// <summary>The scene replaces the current one at the end of this frame.</summary>
        public static void LoadScene(string sceneName)
        {
            s_Pending.Add(sceneName);
        }

        internal static void FlushPending()
        {
            while (s_Pending.Count > 0)
            {
                string name = s_Pending[0];
                s_Pending.RemoveAt(0);
                LoadNow(name);
            }
        }

        internal static void Clear() { s_Pending.Clear(); }

        /// <summary>Destroys every root object not kept by DontDestroyOnLoad, then places the scene's objects.</summary>
        internal static void LoadNow(string sceneName)
        {
            string file = Path.Combine(EngineHost.AssetsPath, "Scenes", sceneName + ".view");
            if (!File.Exists(file))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: " + file + " is missing");
                return;
            }
            List<GameObject> roots = ViewLoader.Build(file);
            foreach (GameObject go in World.Roots.Where(g => !g.m_DontDestroy).ToList()) World.DestroyNow(go);
            ViewLoader.Place(roots);
        }
    }
}
