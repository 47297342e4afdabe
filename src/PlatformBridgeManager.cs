/*
 * Bridges the game to the Android activity: nearly every call goes through GetAndroidJavaObject,
 * which fetches the current activity once and initialises the native bridge with this GameObject's
 * name, the SDK type name and a static app ID. InitPlatform builds the helper managers and, for
 * one SDK type, loads URL parameters from the activity into a dictionary read by GetUrlValue.
 * Messages from the native side arrive as single strings on the private handlers, most of which
 * only log. The remaining methods open an in-game web view, parse query strings, or launch another
 * app or a web page.
 */
#define UNITY_DEFINE_SDK
using System;
using System.Collections.Generic;
using LuaInterface;
using LitJson;
using UnityEngine;
using Object = UnityEngine.Object;
using TencentMobileGaming;

public class PlatformBridgeManager : Manager
{
    public enum NativeOperateType
    {
        enOperateType_WriteAppScore = 101,
    }

    public SDKManager m_SDKManager
    {
        get;
        private set;
    }

	public BuglyManager m_BuglyManager
	{
		get;
		private set;
	}

    /// <summary>
    /// The cached current activity; only GetAndroidJavaObject assigns it.
    /// </summary>
    public AndroidJavaObject jo
    {
        get;
        private set;
    }
    public ShareManager m_ShareManager
    {
        get;
        private set;
    }

    public PushManager m_PushManager
    {
        get;
        private set;
    }
    public ITMGContext m_voiceManager
    {
        get;
        private set;
    }

    public int ScreenWidth
    {
        get
        {
            return UnityEngine.Screen.width;
        }
    }

    public int ScreenHeight
    {
        get
        {
            return UnityEngine.Screen.height;
        }
    }

    /// <summary>
    /// Each of these reads is a fresh call into Java and, on first use, also triggers bridge
    /// initialisation.
    /// </summary>
    public string OSVersion
    {
        get
        {
            return GetAndroidJavaObject().Call<string>("OSVersion");
        }
    }

    public string Adjust_ID
    {
        get
        {
            return GetAndroidJavaObject().Call<string>("Adjust_ID");
        }
    }

    public string IDfa
    {
        get
        {
            return GetAndroidJavaObject().Call<string>("IDfa");
        }
    }


    /// <summary>
    /// Read from ProjectManager on every access; GetAndroidJavaObject sends the enum member's name,
    /// not its number, to Java.
    /// </summary>
    public EnSDKType m_SDKType
    {
        get
        {
            return ProjectManager.Instance.SDKType;
        }
    }


    public override void LaunchInitialize()
    {

    }

    public void InitPlatform()
    {
        // m_SDKManager is created last; until it exists, ReceiveMsgFromSDK logs an error and drops
        // the message.
        m_PushManager = new PushManager();
        this.GetAndroidJavaObject();
        m_BuglyManager = new BuglyManager();
        //必须在注册回调后再加载m_SDKManager
        m_SDKManager = new SDKManager();
        if (ProjectManager.Instance.SDKType == EnSDKType.enSDKType_ElmeroJapan)
        {
            // The activity returns a JSON string whose urlparam field holds a query string;
            // SetWebParam turns that into urlParam.
            SetWebParam(GetAndroidJavaObject().Call<string>("GetUrlParam"));
        }

    }

    public AndroidJavaObject GetAndroidJavaObject()
    {
        // Runs once: later calls return the cached object, so InitPlatformBridge is sent only the
        // first time.
        if (jo == null)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // Passes this GameObject's name along with the SDK type name; nothing in this class
            // calls the private string handlers below.
            jo.Call("InitPlatformBridge", gameObject.name, Enum.GetName(typeof(EnSDKType), m_SDKType), BuglyManager.BuglyAppID);
        }
        return jo;
    }

    public void SendSDKMsgToPlatform(string msg)
    {
        UnityEngine.Debug.Log("PlatformBridgeManagersendtosdk" + msg);
        GetAndroidJavaObject().Call("OnRecvSDKMsgFromUnity", msg);
    }

    public bool SendEmail(string text, string title, string address)
    {
        return GetAndroidJavaObject().Call<bool>("SendEmail", text, title, address);
    }

    public string GetDeepLinkUrl()
    {
        return GetAndroidJavaObject().Call<string>("getDeeplinkUrl");
    }

    public void ShowSdkExitBox()
    {
        GetAndroidJavaObject().Call("ShowSdkExitBox");
    }

    public void DoGameRestart(int delay)
    {
        GetAndroidJavaObject().Call("DoRestart", delay);
    }

    public void SendGameLogin(string account)
    {

    }

    public bool IsHadExitBox()
    {
        if (m_SDKManager == null)
        {
            return false;
        }
        return m_SDKManager.IsHadExitBox();
    }

    /// <summary>
    /// Prefers the Java-side ID; a null or empty result falls back to Unity's
    /// SystemInfo.deviceUniqueIdentifier.
    /// </summary>
    public string GetDeviceUniqueId()
    {
        string uniqueId = string.Empty;
        uniqueId = GetAndroidJavaObject().Call<string>("GetDeviceUniqueId");
        if (!string.IsNullOrEmpty(uniqueId))
        {
            return uniqueId;
        }
        return UnityEngine.SystemInfo.deviceUniqueIdentifier;
    }

    public string OnGetPlatformParam(string stMsg)
    {
        // Returns an empty string for every input.
        return "";
    }

    public void copy2Clipboard(string text)
    {
        GetAndroidJavaObject().Call("copyText2Clipboard", text);
    }

    [Beebyte.Obfuscator.SkipRenameAttribute]
    private void ScreenCapture(string msg)
    {
        UnityEngine.Debug.Log("SDK调用 截屏!!!!!");
        UnityEngine.ScreenCapture.CaptureScreenshot("pokestar.png");
    }

    [Beebyte.Obfuscator.SkipRenameAttribute]
    private void ReceiveMsgFromSDK(string msg)
    {
        // Messages that arrive before InitPlatform has created m_SDKManager are logged as errors
        // and dropped.
        if (m_SDKManager != null)
        {
            m_SDKManager.ReceiveMsg(msg);
        }
        else
        {
            UnityEngine.Debug.LogError("m_SDKManager == null ");
        }
    }

    [Beebyte.Obfuscator.SkipRenameAttribute]
    private void ReceiveLaunchInitMsgFromSDK(string msg)
    {
        m_SDKManager.OnReceiveLaunchInit(msg);
    }

    [Beebyte.Obfuscator.SkipRenameAttribute]
    private void ReceiveMsgFromPlatform(string msg)
    {
        UnityEngine.Debug.Log("msg   " + msg);
    }

    [Beebyte.Obfuscator.SkipRenameAttribute]
    private void ReceiveException(string exception)
    {
        UnityEngine.Debug.Log("ReceiveExceptionFromSDK  ReceiveExceptionFromSDK  " + exception);
    }
    // 作为回调被第三方 SDK 调用
	[Beebyte.Obfuscator.SkipRenameAttribute]
	private void OnReceiveNotification( String jsonStr)
    {
        UnityEngine.Debug.Log("recv---notification---" + jsonStr);
    }

    // 作为回调被第三方 SDK 调用
	[Beebyte.Obfuscator.SkipRenameAttribute]
	private void OnOpenNotification( String jsonStr)
    {
        UnityEngine.Debug.Log("recv---openNotification---" + jsonStr);
    }

    // 作为回调被第三方 SDK 调用
	[Beebyte.Obfuscator.SkipRenameAttribute]
	private void OnJPushTagOperateResult( String result)
    {
        UnityEngine.Debug.Log("JPush tag operate result: " + result);
    }

    // 作为回调被第三方 SDK 调用
	[Beebyte.Obfuscator.SkipRenameAttribute]
	private void OnJPushAliasOperateResult( String result)
    {
        UnityEngine.Debug.Log("JPush alias operate result: " + result);
    }
    // 作为回调被第三方 SDK 调用
	[Beebyte.Obfuscator.SkipRenameAttribute]
	private void OnGetRegistrationId( String result)
    {
        UnityEngine.Debug.Log("JPush on get registration Id: " + result);
    }

    /// <summary>
    /// 获取设备的厂商
    /// </summary>
    /// <returns></returns>
    public string GetDeviceBrand()
    {
        return GetAndroidJavaObject().Call<string>("getDeviceBrand");
    }

    /// <summary>
    /// 是否是异性屏，目前来看只有刘海屏才有
    /// </summary>
    /// <returns></returns>
    public bool IsNotchScreen()
    {
        return GetAndroidJavaObject().Call<bool>("isNotchScreen");
    }

    //现在这三台手机的操作方式都是一致的，都是隐藏与显示状态栏，所以只要调用显示与隐藏就行了，具体操作由原生安卓去判断

    /// <summary>
    /// 显示系统状态栏
    /// </summary>
    public void ShowStatusBar()
    {
        GetAndroidJavaObject().Call("showStatusBar");
    }

    /// <summary>
    /// 隐藏系统状态栏
    /// </summary>
    public void HideStatusBar()
    {
        GetAndroidJavaObject().Call("hideStatusBar");
    }


    /// <summary>
    /// Created on the first OpenWeb and reused afterwards, even when a later call passes a
    /// different Transform.
    /// </summary>
    WebMediator wv = null;
    public void OpenWeb(Transform trans,string url, int left = 0, int up = 0, int right = 0, int down = 0)
    {
        if (wv == null)
        {
            wv = trans.gameObject.AddComponent<WebMediator>();
        }
        // Margins default to 0 and are reapplied on every call before the page is shown.
        wv.SetMargin(left, up, right, down);
        wv.Show(url);
    }

    public void CloseWeb()
    {
        // Does nothing before the first OpenWeb.
        if (wv != null)
        {
            wv.Hide(null);
        }
    }

    /// <summary>
    /// Stays null until SetWebParam parses a non-empty parameter string; GetUrlValue returns null
    /// both then and for a missing key.
    /// </summary>
    Dictionary<string, string> urlParam = null;
    public string GetUrlValue(string key)
    {
        if (urlParam == null || urlParam.ContainsKey(key) == false)
        {
            return null;
        }
        return urlParam[key];
    }

    public void SetWebParam(string json)
    {
        // Null or empty input keeps any earlier urlParam.
        if (string.IsNullOrEmpty(json))
        {
            Debug.Log("SetWebParam Json Is Null");
            return;
        }

        Debug.Log("SetWebParam Json [ " + json + " ]");
        LitJson.JSONNode rspNode = LitJson.JSON.Parse(json);
        // Expects an object with a urlparam field whose value is the raw query string.
        LitJson.JSONNode paramNode = rspNode["urlparam"];
        string stringParam = paramNode.Value;
        urlParam = AnalysisUrlParam(stringParam);
    }

    /// <summary>
    /// 字符串解析URL参数
    /// </summary>
    /// <param name="urlParam">ULR参数（Key=Value&Key1=Value1）</param>
    public static Dictionary<string, string> AnalysisUrlParam(string urlParam)
    {
        // Returns null rather than an empty dictionary for empty input.
        if (string.IsNullOrEmpty(urlParam))
        {
            return null;
        }
        Dictionary<string, string> urlParamDic = new Dictionary<string, string>();
        // Only the %22 escape is stripped; other percent-escapes stay in keys and values.
        urlParam = urlParam.Replace("%22", string.Empty);
        string[] urlParamArray = urlParam.Split('&');

        if (urlParamArray.Length > 0)
        {
            Array.ForEach(urlParamArray, item =>
            {
                //补充：如果想url传说明解析可以不做Key,Value分割这一步，直接把value放在key里就行
                string[] paramArray = item.Split('=');
                // Example: "a=1&b=%222%22&c&d=x=y" yields a=1, b=2 and d=x; c has no '=' and is
                // skipped, and text after a second '=' is lost.
                if (paramArray.Length > 1)
                {
                    Debug.Log("Key [ " + paramArray[0] + " ] Value [ " + paramArray[1] + " ]");
                    // A repeated key keeps its last value.
                    urlParamDic[paramArray[0]] = paramArray[1];
                }
            });
        }
        return urlParamDic;
    }

    //[社區を開く]リンク最機能追加
    public void OfficialCommunityHandler()
    {
        OpenOfficialCommunity_android();
    }
    /// <summary>
    /// Opens the target app when its launch intent exists, otherwise a web page.
    /// </summary>
    private void OpenOfficialCommunity_android()
    {
        using (AndroidJavaObject packageManager = GetAndroidJavaObject().Call<AndroidJavaObject>("getPackageManager"))
        {
            AndroidJavaObject launchIntent = null;
            // A lookup that throws is treated like a missing app: launchIntent stays null and the
            // web fallback runs.
            try
            {
                launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", "com.kayac.nakamap");
            }
            catch (System.Exception)
            {
            }

            if (launchIntent == null)
            {
                Application.OpenURL("https://web.lobi.co/special/community-lp/moviemaster");
            }
            else
            {
                // The launch intent serves only as a presence check, so it is released and a VIEW
                // intent with a custom-scheme URI is started instead.
                launchIntent.Dispose();
                using (AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent"))
                {
                    using (AndroidJavaClass URI = new AndroidJavaClass("android.net.Uri"))
                    {
                        // setAction and setData return the Intent itself, hence the object-typed
                        // calls whose results are ignored.
                        intent.Call<AndroidJavaObject>("setAction", "android.intent.action.VIEW");
                        intent.Call<AndroidJavaObject>("setData", URI.CallStatic<AndroidJavaObject>("parse", "lobi://game_community?gameId=moviemaster"));
                        GetAndroidJavaObject().Call("startActivity", intent);
                    }
                }
            }

        }
    }
}
