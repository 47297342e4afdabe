// Stand-in for the engine's Application, Time, Debug, Screen and SystemInfo (UnityEngine): paths, app values, logs, clock.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4,
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2,
    }

    public enum ThreadPriority
    {
        Low = 0,
        BelowNormal = 1,
        Normal = 2,
        High = 4,
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public delegate void LowMemoryCallback();
        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

        public static event LogCallback logMessageReceived;

        public static string dataPath { get { return EngineHost.AssetsPath; } }
        public static string streamingAssetsPath { get { return Path.Combine(EngineHost.AssetsPath, "StreamingAssets"); } }

        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(EngineHost.PersistentDataPath);
                return EngineHost.PersistentDataPath;
            }
        }

        public static string version { get { return EngineHost.AppVersion; } }
        public static string identifier { get { return EngineHost.AppIdentifier; } }
        public static NetworkReachability internetReachability { get { return EngineHost.Reachability; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;

        /// <summary>
        /// Only logs and sets QuitRequested, so the process keeps running, whereas Unity's Quit
        /// shuts the player down.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            EngineHost.QuitRequested = true;
        }

        /// <summary>
        /// Only recorded in EngineHost.OpenedUrls and logged; nothing is opened, unlike Unity,
        /// which hands the URL to the system.
        /// </summary>
        public static void OpenURL(string url)
        {
            lock (EngineHost.OpenedUrls) EngineHost.OpenedUrls.Add(url);
            Debug.Log("Application.OpenURL " + url);
        }

        private static readonly ConcurrentQueue<Action> s_ThreadLogs = new ConcurrentQueue<Action>();

        /// <summary>Hands a log line to the listeners: at once on the main thread, at the next frame from others.</summary>
        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            if (Thread.CurrentThread.ManagedThreadId != EngineHost.MainThreadId)
            {
                s_ThreadLogs.Enqueue(() => RaiseLog(condition, stackTrace, type));
                return;
            }
            LogCallback handlers = logMessageReceived;
            if (handlers == null) return;
            try
            {
                handlers(condition, stackTrace, type);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("[Exception in log handler] " + e);
            }
        }

        internal static void FlushThreadLogs()
        {
            while (s_ThreadLogs.TryDequeue(out Action a)) a();
        }

        internal static void ResetEvents() { logMessageReceived = null; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Write(LogType.Log, message, string.Empty); }
        public static void LogWarning(object message) { Write(LogType.Warning, message, string.Empty); }
        public static void LogError(object message) { Write(LogType.Error, message, string.Empty); }
        public static void LogException(Exception e) { Write(LogType.Exception, e.GetType().Name + ": " + e.Message, e.StackTrace ?? string.Empty); }

        private static void Write(LogType type, object message, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            if (EngineHost.LogToConsole)
            {
                lock (typeof(Debug)) Console.WriteLine("[" + type + "] " + text + (stackTrace.Length > 0 ? "\n" + stackTrace : string.Empty));
            }
            Application.RaiseLog(text, stackTrace, type);
        }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5,
    }

    /// <summary>A plain screen: the size follows the orientation set.</summary>
    public static class Screen
    {
        private static ScreenOrientation s_Orientation = ScreenOrientation.Portrait;
        /// <summary>
        /// Fixed sizes, not the display's as in Unity: 720 by 1280 for both portrait values, 1280
        /// by 720 otherwise, so AutoRotation gives width 1280.
        /// </summary>
        public static int width { get { return s_Orientation == ScreenOrientation.Portrait || s_Orientation == ScreenOrientation.PortraitUpsideDown ? 720 : 1280; } }
        public static int height { get { return width == 720 ? 1280 : 720; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static ScreenOrientation orientation { get { return s_Orientation; } set { s_Orientation = value; } }
    }

    public enum DeviceType
    {
        Unknown = 0,
        Handheld = 1,
        Console = 2,
        Desktop = 3,
    }

    public enum NPOTSupport
    {
        None = 0,
        Restricted = 1,
        Full = 2,
    }

    /// <summary>Values of this machine where .NET knows them; a headless device (no graphics, no sensors) otherwise.</summary>
    public static class SystemInfo
    {
        public static string deviceModel { get { return RuntimeInformation.OSDescription; } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static DeviceType deviceType { get { return DeviceType.Desktop; } }

        public static string deviceUniqueIdentifier
        {
            get
            {
                // Hashes the machine and user names, so the id changes with either, unlike Unity,
                // which derives it from device identifiers.
                byte[] hash = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }

        public static int graphicsDeviceID { get { return 0; } }
        public static string graphicsDeviceName { get { return "Null Device"; } }
        public static string graphicsDeviceVendor { get { return "Unknown"; } }
        public static int graphicsDeviceVendorID { get { return 0; } }
        public static string graphicsDeviceVersion { get { return "NULL 1.0 [1.0]"; } }
        public static int graphicsMemorySize { get { return 0; } }
        public static int graphicsShaderLevel { get { return 0; } }
        public static int maxTextureSize { get { return 4096; } }
        public static NPOTSupport npotSupport { get { return NPOTSupport.Full; } }
        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static string processorType { get { return RuntimeInformation.ProcessArchitecture.ToString(); } }
        /// <summary>
        /// Always 0, where Unity gives the processor speed in MHz.
        /// </summary>
        public static int processorFrequency { get { return 0; } }
        public static int supportedRenderTargetCount { get { return 1; } }
        public static bool supports3DTextures { get { return false; } }
        public static bool supportsAccelerometer { get { return false; } }
        public static bool supportsComputeShaders { get { return false; } }
        public static bool supportsGyroscope { get { return false; } }
        public static bool supportsImageEffects { get { return false; } }
        public static bool supportsInstancing { get { return false; } }
        public static bool supportsLocationService { get { return false; } }
        public static bool supportsRenderToCubemap { get { return false; } }
        public static bool supportsShadows { get { return false; } }
        public static bool supportsSparseTextures { get { return false; } }
        public static bool supportsVibration { get { return false; } }
        /// <summary>
        /// Memory the .NET GC may use, in MiB (8 GiB gives 8192), which can be lower than the
        /// physical memory Unity reports, for example under a container limit.
        /// </summary>
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
    }
}
