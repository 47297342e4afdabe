// Stand-in for the engine's ScreenCapture (UnityEngine): plain, there is no screen to capture; the requested file name is kept.
namespace UnityEngine
{
    public static class ScreenCapture
    {
        /// <summary>The file name of the last capture asked for, null before any.</summary>
        public static string LastFileName { get; private set; }

        public static void CaptureScreenshot(string filename)
        {
            LastFileName = filename;
        }
    }
}
