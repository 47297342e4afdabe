// Stand-in for the engine's player loop (UnityEngine): the host's side (paths, frames, keys, pause) for example/ and tests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        private static string s_AssetsPath;
        private static string s_DataPath;

        /// <summary>The project's Assets folder (found by walking up from the current directory, the program's, then the source tree's).</summary>
        public static string AssetsPath
        {
            get { return s_AssetsPath ?? (s_AssetsPath = FindAssets(Directory.GetCurrentDirectory()) ?? FindAssets(AppContext.BaseDirectory) ?? FindAssets(SourceDir()) ?? Path.GetFullPath("Assets")); }
            set { s_AssetsPath = value; }
        }

        public static string PersistentDataPath
        {
            get { return s_DataPath ?? (s_DataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? Path.Combine(Path.GetTempPath(), "game-client-data")); }
            set { s_DataPath = value; }
        }

        public static bool QuitRequested { get; set; }
        public static bool LogToConsole { get; set; } = true;

        /// <summary>What Application.internetReachability answers.</summary>
        public static NetworkReachability Reachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>Application.version and Application.identifier of the app package.</summary>
        public static string AppVersion { get; set; } = "1.0.0";
        public static string AppIdentifier { get; set; } = "com.sybebex.zsms3";

        /// <summary>Real milliseconds RunFor/RunUntil wait per frame, so that threads and downloads get time.</summary>
        private const int FrameSleepMs = 10;

        /// <summary>Every Application.OpenURL call, in order.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        internal static int MainThreadId = Thread.CurrentThread.ManagedThreadId;

        /// <summary>WWW downloads or a scene load still to come.</summary>
        public static bool Busy { get { return WWW.Busy || SceneManager.Pending; } }

        /// <summary>The folder of this file when built (the tree the build came from; output may sit outside it).</summary>
        private static string SourceDir([System.Runtime.CompilerServices.CallerFilePath] string file = "") { return Path.GetDirectoryName(file); }

        private static string FindAssets(string dir)
        {
            for (DirectoryInfo d = new DirectoryInfo(dir); d != null; d = d.Parent)
            {
                string p = Path.Combine(d.FullName, "Assets");
                if (Directory.Exists(Path.Combine(p, "Resources"))) return p;
            }
            return null;
        }

        /// <summary>Destroys every object and clears coroutines, time, input, logs and the quit flag; PlayerPrefs read again.</summary>
        public static void Reset()
        {
            MainThreadId = Thread.CurrentThread.ManagedThreadId;
            World.Clear();
            Scheduler.Clear();
            SceneManager.Clear();
            Resources.ClearCache();
            Application.ResetEvents();
            Application.FlushThreadLogs();
            lock (Input.s_Queued) Input.s_Queued.Clear();
            Input.s_Down.Clear();
            lock (OpenedUrls) OpenedUrls.Clear();
            Time.time = 0;
            Time.deltaTime = 0;
            Time.realtimeSinceStartup = 0;
            Time.frameCount = 0;
            QuitRequested = false;
            Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            PlayerPrefs.Reload();
        }

        public static void LoadScene(string name) { SceneManager.LoadNow(name); }

        /// <summary>Places the view Assets/Resources/&lt;path&gt;.view in the scene (names as in the file).</summary>
        public static GameObject Instantiate(string viewPath)
        {
            List<GameObject> roots = ViewLoader.Build(Path.Combine(AssetsPath, "Resources", viewPath + ".view"));
            ViewLoader.Place(roots);
            return roots[0];
        }

        /// <summary>One frame: Start, Update, coroutines, LateUpdate, end-of-frame waits, destroys, scene loads.</summary>
        public static void RunFrame(float dt = 1f / 30f)
        {
            MainThreadId = Thread.CurrentThread.ManagedThreadId;
            Time.frameCount++;
            Time.deltaTime = dt;
            Time.time += dt;
            Time.realtimeSinceStartup += dt;
            Input.NextFrame();
            Application.FlushThreadLogs();

            List<MonoBehaviour> live = Behaviours();
            foreach (MonoBehaviour mb in live)
            {
                if (mb.m_Started || !Alive(mb)) continue;
                mb.m_Started = true;
                World.Call(mb, "Start");
            }
            foreach (MonoBehaviour mb in live) if (mb.m_Started && Alive(mb)) World.Call(mb, "Update");
            Scheduler.Resume(false);
            foreach (MonoBehaviour mb in live) if (mb.m_Started && Alive(mb)) World.Call(mb, "LateUpdate");
            Scheduler.Resume(true);
            World.FlushDestroys();
            SceneManager.FlushPending();
        }

        private static List<MonoBehaviour> Behaviours()
        {
            return World.Objects.ToList().SelectMany(g => g.m_Components.OfType<MonoBehaviour>()).ToList();
        }

        private static bool Alive(MonoBehaviour mb) { return !mb.m_Destroyed && mb.m_Enabled && mb.gameObject.activeInHierarchy; }

        public static void RunFor(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end - 1e-4f)
            {
                RunFrame();
                Thread.Sleep(FrameSleepMs);
            }
        }

        /// <summary>Frames until cond is true (checked before each frame) or maxSeconds of game time; returns cond.</summary>
        public static bool RunUntil(Func<bool> cond, float maxSeconds)
        {
            float end = Time.time + maxSeconds;
            while (!cond())
            {
                if (Time.time >= end) return false;
                RunFrame();
                Thread.Sleep(FrameSleepMs);
            }
            return true;
        }

        /// <summary>The key is down (Input.GetKeyDown) during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            lock (Input.s_Queued) Input.s_Queued.Add(key);
        }

        /// <summary>Sends OnApplicationPause(paused) to every behaviour, as the app going to or from the background.</summary>
        public static void SetPause(bool paused)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!mb.m_Destroyed && mb.gameObject.activeInHierarchy) World.Call(mb, "OnApplicationPause", paused, true);
            }
        }

        /// <summary>
        /// An object by its full path from a scene root ("Root/Canvas/UpdateView"), active or not; where siblings
        /// share a name, "name#k" picks the k-th of them, as the paths of VisibleTexts show.
        /// </summary>
        public static GameObject FindByPath(string path)
        {
            Transform t = null;
            foreach (string seg in path.Split('/'))
            {
                t = Transform.FindSegment(t == null ? World.Roots.Select(g => g.transform) : t.m_Children, seg);
                if (t == null) return null;
            }
            return t?.gameObject;
        }
    }
}
