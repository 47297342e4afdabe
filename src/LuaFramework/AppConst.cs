using UnityEngine;

namespace LuaFramework
{
    /// <summary>
    /// App constants and switches; the fields the code may change at run time are static.
    /// </summary>
    public class AppConst
    {
        public static bool DebugMode = false;                   //调试模式: Lua from FrameworkRoot, no resource check
        public static bool UpdateMode = true;                   //热更新: compare with the site's files.txt
        public static bool LogNetMessage = true;                //log each socket message id
        public static bool TestNoZip = false;                   //skip the first-run unpack
        public static bool TestLog = false;                     //GameManager's test logs
        public static bool TestForceUpdate = false;             //treat every file as changed
        public static bool isSingleBundle = false;              //Lua in one bundle
        public static bool IsShowLogger = false;                //show the FPS counter
        public static int UpdateThreadNum = 3;                  //downloads at a time
        public static int Language = 0;                         //(int)LanguageType in use
        public const string XORKey = "";                        //stays empty
        public static string FrameworkRoot = string.Empty;      //set by AppConst_My.SetMyAppConst

        // {0} platform, {1} "debug" or "release"
        public static string WebUrl = "http://127.0.0.1:18080/{0}/{1}/"; // the site by name
        public static string IpUrl = "http://127.0.0.1:18080/{0}/{1}/";  // the same site by address

        public static string SocketAddress = "127.0.0.1";
        public static int SocketPort = 18090;
    }

    /// <summary>
    /// This build's own settings, applied at start before anything reads them.
    /// </summary>
    public class AppConst_My
    {
        public static void SetMyAppConst()
        {
            AppConst.FrameworkRoot = Application.dataPath + "/LuaFramework";
        }
    }
}
