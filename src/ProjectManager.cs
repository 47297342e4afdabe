/*
 * Acts as the persistent root component of the app. Awake makes the first instance the singleton
 * and resolves the web and IP config addresses. Start attaches the sub-managers and loads the
 * language table, from the data path or, if it is absent there, from the app package. Loading then
 * moves to the login scene, hooks the UI camera to its canvas, and downloads a server config JSON
 * from the web address, falling back to the IP address on failure. The config nodes it selects
 * back GetServerConfig, which decides on address switches, the small-project entry or resource
 * extraction. Web failure handlers and Lua reloads are queued under a lock and run one per frame
 * in Update, and the Lua table passed to GameInitOK supplies the input and lifecycle handlers this
 * class forwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using LuaInterface;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using LuaFramework;
using LuaFramework.Common;
using LitJson;

/// <summary>
/// 大厅管理器；
/// </summary>
public class ProjectManager : MonoBehaviour
{
    /// <summary>
    /// Set only by the first Awake; any later instance leaves it unchanged.
    /// </summary>
    private static ProjectManager _instance;

    [HideInInspector]
    public string ResVer = string.Empty;

    /// <summary>
    /// Set from Time.realtimeSinceStartup in OnApplicationPause when the app pauses; resuming does
    /// not reset it.
    /// </summary>
    [HideInInspector]
    public float f_LastPausedTime;//上次切过去的时间；

    #region ServerConfig

    /// <summary>
    /// 服务端配置信息，只取第一个匹配的数据；
    /// </summary>
    private JSONNode[] m_ServerConfig = new JSONNode[4];
    /// <summary>
    /// Used by GetServerConfig in place of the downloaded config whenever AppConst.DebugMode is
    /// set; a key not listed here returns an empty string.
    /// </summary>
    private Dictionary<string, string> m_DebugServerConfig = new Dictionary<string, string>()
    {
        { "NoticeName", "Notice.nocache" },
        { "SocketAddress", "192.168.1.252" },
        { "SocketPort", "6100" },
        { "DomainAddress", string.Empty },
    };

    /// <summary>
    /// Read from local storage in Awake; it selects the "debug" or "release" segment that is
    /// formatted into each URL.
    /// </summary>
    private bool isDebug;
    /// <summary>
    /// Holds the last server config text that ParseJsonData accepted.
    /// </summary>
    private string fileData;

    /// <summary>
    /// Backup address built from BakWebUrl in LoadSucceed; it is empty when the config has no such
    /// key.
    /// </summary>
    [HideInInspector]
    public string webUrl_Bak;

    /// <summary>
    /// Base address for the first ServerConfig_v1.json request; it is rebuilt when the config
    /// carries a new ChangeWebUrl.
    /// </summary>
    [HideInInspector]
    public string webUrl;

    /// <summary>
    /// Fallback base address that CheckVersion tries after the request to webUrl fails.
    /// </summary>
    [HideInInspector]
    public string ipUrl = string.Empty;
    /// <summary>
    /// Holds every entry of the config's ServerList array, read by index through GetServerData.
    /// </summary>
    public List<JSONNode> m_ServerInfoList = new List<JSONNode>();
    #endregion

    #region SDK
    public EnSDKType SDKType = EnSDKType.enSDKType_AGame;
    #endregion

    #region NetCheck

    /// <summary>
    /// 记录断线重连次数；
    /// </summary>
    private int m_NetCheckTime;
    /// <summary>
    /// Check shows at most this many retry prompts; the next failure switches to a quit prompt.
    /// With 3, failures one to three offer a retry and the fourth quits.
    /// </summary>
    private int m_NetCheckMaxTime = 3;

    #endregion

    /// <summary>
    /// 多线程任务队列；
    /// </summary>
    private Queue<Action> queues = new Queue<Action>();

    private bool IsLoadingUpdateView;

    /// <summary>
    /// Null until GameInitOK runs, so Update and OnApplicationPause check it before calling into
    /// Lua.
    /// </summary>
    public LuaGame m_LuaGame { get; private set; }
    public static ProjectManager Instance { get { return _instance; } }

    /// <summary>
    /// 语言类型；
    /// </summary>
    public LanguageType m_LanguageType { get; private set; }

    /// <summary>
    /// 对象池管理器；
    /// </summary>
    public ObjectPoolManager m_ObjectPoolManage { get; private set; }
    /// <summary>
    /// 游戏管理器；
    /// </summary>
    public GameManager m_GameManager { get; private set; }
    /// <summary>
    /// Log管理器；
    /// </summary>
    public GameLogger m_LoggerManager { get; private set; }
    /// <summary>
    /// Lua管理器；
    /// </summary>
    public LuaManager m_LuaManager { get; private set; }
    /// <summary>
    /// 网络管理器；
    /// </summary>
    public NetworkManager m_NetworkManager { get; private set; }
    /// <summary>
    /// 平台桥管理器；
    /// </summary>
    public PlatformBridgeManager m_PlatformBridgeManager { get; private set; }
    /// <summary>
    /// 资源管理器；
    /// </summary>
    public ResourceManager m_ResourceManager { get; private set; }
    /// <summary>
    /// 音效管理器；
    /// </summary>
    public SoundManager m_SoundManager { get; private set; }
    /// <summary>
    /// 多线程管理器；
    /// </summary>
    public ThreadManager m_ThreadManager { get; private set; }
    /// <summary>
    /// 触摸交互管理器；
    /// </summary>
    public FingerManager m_FingerManager { get; private set; }
    /// <summary>
    /// 分享管理器；
    /// </summary>
    public ShareManager m_ShareManager { get; private set; }

    /// <summary>
    /// Found on the UICamera child in AttachGameManagers and later assigned as the login canvas's
    /// world camera.
    /// </summary>
    public Camera m_UICamera { get; private set; }

    /// <summary>
    /// The app constants are applied before the singleton check, so a duplicate instance still runs
    /// that step but returns before touching any shared state.
    /// </summary>
    void Awake()
    {
        AppConst_My.SetMyAppConst();
        if (_instance != null)
        {
            return;
        }
        _instance = this;
        DontDestroyOnLoad(this);       // 不销毁物体节点，可进行场景切换；

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        Application.runInBackground = true; // 使游戏不进入后台，不暂停；

        //临时语言
        m_LanguageType = LanguageType.CH;
        m_LanguageType = LanguageType.KR;
        LuaFramework.AppConst.Language = (int)m_LanguageType;

        // isDebug must be loaded before GetWebUrl and GetIpUrl, because both format their debug or
        // release segment from it.
        isDebug = Util.LoadBoolLocal("isDebug", false);
        webUrl = GetWebUrl();
        ipUrl = GetIpUrl();
        // Raises the per-host limit on concurrent connections that ServicePointManager allows for
        // .NET web requests to 512.
        ServicePointManager.DefaultConnectionLimit = 512;

        DataHelper.IsVersionHigh("v1.0.1", "v1.0.2");
    }

    /// <summary>
    /// Runs after every Awake. The managers are attached before the language table is parsed
    /// because parsing continues into LoadLoginScene, which needs m_ResourceManager and m_UICamera.
    /// </summary>
    void Start()
    {
        // From here on, .NET HTTPS requests accept a server certificate only when
        // CheckValidationResult approves it.
        ServicePointManager.ServerCertificateValidationCallback = CheckValidationResult;
        Application.targetFrameRate = 30;

        AttachGameManagers();
        ParseMultiLanguageList();
    }

    /// <summary>
    /// Returns true only when SslPolicyErrors is None; a name mismatch, a chain error or a missing
    /// certificate rejects the connection.
    /// </summary>
    public bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
    {
        return errors == SslPolicyErrors.None;
    }
    // Update is called once per frame
    void Update()
    {
        // Only one queued action runs per frame, so a burst of callbacks drains over several
        // frames; the dequeue takes the same lock the producers use to enqueue.
        if (queues.Count > 0)
        {
            // An exception from a queued action is logged and dropped, so the actions after it
            // still run on later frames.
            try
            {
                Action action;
                lock (queues) action = queues.Dequeue();
                action.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
        // Escape, which Unity also reports for the Android back button, reaches Lua only once
        // GameInitOK has bound OnPressBack.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (m_LuaGame != null && m_LuaGame.OnPressBack != null)
            {
                m_LuaGame.OnPressBack.Call();
            }
        }
        if (Input.GetKeyDown(KeyCode.End))
        {
            if (m_LuaGame != null && m_LuaGame.OnPressEnd != null)
            {
                m_LuaGame.OnPressEnd.Call();
            }
        }
    }

    /// <summary>
    /// 初始化游戏管理器
    /// </summary>
    void AttachGameManagers()
    {
        // Requires child objects named UICamera and FingerManager. FingerManager is added to that
        // child rather than to this object, so GetComponents on this object does not reach it and
        // the initializers call it separately.
        m_UICamera = transform.Find("UICamera").GetComponent<Camera>();
        gameObject.AddComponent<WaitingTimeToCallbak>();
        m_ObjectPoolManage = gameObject.AddComponent<ObjectPoolManager>();
        m_LoggerManager = gameObject.AddComponent<GameLogger>();
        m_LoggerManager.InitLog();
        m_PlatformBridgeManager = gameObject.AddComponent<PlatformBridgeManager>();
        m_PlatformBridgeManager.InitPlatform();

        m_LuaManager = gameObject.AddComponent<LuaManager>();
        m_NetworkManager = gameObject.AddComponent<NetworkManager>();
        // A ResourceManager may already sit on this object, so it is reused instead of being added
        // twice.
        m_ResourceManager = gameObject.GetComponent<ResourceManager>();
        if (m_ResourceManager == null)
        {
            m_ResourceManager = gameObject.AddComponent<ResourceManager>();
        }
        m_SoundManager = gameObject.AddComponent<SoundManager>();
        m_ThreadManager = gameObject.AddComponent<ThreadManager>();
        m_FingerManager = transform.Find("FingerManager").gameObject.AddComponent<FingerManager>();
        m_ShareManager = gameObject.AddComponent<ShareManager>();

        m_GameManager = gameObject.AddComponent<GameManager>();

        if (AppConst.IsShowLogger)
        {
            gameObject.AddComponent<ShowFPS>();
        }
    }

    /// <summary>
    /// Receives the Lua game table and looks up each handler by name; the call sites check each
    /// handler for null before calling it. m_LuaGame is complete before any manager's LuaInitialize
    /// runs.
    /// </summary>
    public void GameInitOK(LuaTable table)
    {
        m_LuaGame = new LuaGame();
        m_LuaGame.GameTable = table;
        m_LuaGame.OnDragEnd = table.GetLuaFunction("OnDragEnd");
        m_LuaGame.OnTriggerEnter = table.GetLuaFunction("OnTriggerEnter");
        m_LuaGame.OnDragStart = table.GetLuaFunction("OnDragStart");
        m_LuaGame.OnDragUpdate = table.GetLuaFunction("OnDragUpdate");
        m_LuaGame.OnFingerDown = table.GetLuaFunction("OnFingerDown");
        m_LuaGame.OnFingerUp = table.GetLuaFunction("OnFingerUp");
        m_LuaGame.OnPinchStart = table.GetLuaFunction("OnPinchStart");
        m_LuaGame.OnPinchUpdate = table.GetLuaFunction("OnPinchUpdate");
        m_LuaGame.OnPinchEnd = table.GetLuaFunction("OnPinchEnd");
        m_LuaGame.OnPointClick = table.GetLuaFunction("OnPointClick");
        m_LuaGame.OnPressBack = table.GetLuaFunction("OnPressBack");
        m_LuaGame.OnPressEnd = table.GetLuaFunction("OnPressEnd");
        m_LuaGame.OnApplicationPause = table.GetLuaFunction("OnApplicationPause");
        m_LuaGame.OnLuaFileChange = table.GetLuaFunction("OnLuaFileChange");
        m_LuaGame.SetStringByCH = table.GetLuaFunction("SetStringByCH");
        m_LuaGame.SetStringByCX = table.GetLuaFunction("SetStringByCX");
        m_LuaGame.OnHandleLog = table.GetLuaFunction("OnHandleLog");

        // Calls LuaInitialize on every Manager component on this object, then on FingerManager,
        // which lives on its child.
        Manager[] managers = gameObject.GetComponents<Manager>();
        foreach (Manager m in managers)
        {
            m.LuaInitialize();
        }
        if (m_FingerManager != null)
        {
            m_FingerManager.LuaInitialize();
        }
    }

    /// <summary>
    /// Does the same fan-out as GameInitOK but calls LaunchInitialize, again handling FingerManager
    /// separately because it is on a child object.
    /// </summary>
    public void OnLaunchInitialize()
    {
        Manager[] managers = gameObject.GetComponents<Manager>();
        foreach (Manager m in managers)
        {
            m.LaunchInitialize();
        }
        if (m_FingerManager != null)
        {
            m_FingerManager.LaunchInitialize();
        }
    }

    /// <summary>
    /// Holds the Lua game table and the handler functions GameInitOK looks up in it; every field
    /// stays null until that call.
    /// </summary>
    public class LuaGame
    {
        public LuaTable GameTable;
        public LuaFunction OnPinchStart;
        public LuaFunction OnPinchUpdate;
        public LuaFunction OnPinchEnd;

        public LuaFunction OnDragStart;
        public LuaFunction OnDragUpdate;
        public LuaFunction OnDragEnd;

        public LuaFunction OnFingerUp;
        public LuaFunction OnFingerDown;

        public LuaFunction OnPointClick;

        public LuaFunction OnPressBack;
        public LuaFunction OnPressEnd;

        public LuaFunction OnApplicationPause;
        public LuaFunction OnLuaFileChange;
        public LuaFunction OnTriggerEnter;
        public LuaFunction SetStringByCH; //string id -> 中文字符串；
        public LuaFunction SetStringByCX; //string id -> 当前语言字符串；
        public LuaFunction OnHandleLog; //捕获的Log输出；
    }

    #region 网络检测
    /// <summary>
    /// Resets the failure count, so each new check gets the full number of retry prompts before
    /// quitting.
    /// </summary>
    public void CheckNetWork(Callback callback)
    {
        m_NetCheckTime = 0;
        Check(callback);
    }

    private void Check(Callback callback)
    {
        // While the network is down, each failure shows a single-button prompt; callback runs only
        // once Util.NetAvailable reports a connection.
        if (!Util.NetAvailable)
        {
            m_NetCheckTime++;

            string contentText = GetLanguageString(47);
            string buttonText = GetLanguageString(48);
            if (m_NetCheckTime > m_NetCheckMaxTime)
            {
                contentText = GetLanguageString(49);
                buttonText = GetLanguageString(31);
            }
            // Check calls itself from the button callback, so the next attempt happens only when
            // the player clicks, not in a loop.
            ShowPopBox(GetLanguageString(50), contentText, true, () =>
             {
                 if (m_NetCheckTime > m_NetCheckMaxTime)
                 {
                     Util.QuitGame();
                 }
                 else
                 {
                     Check(callback);
                 }

             }, null, buttonText);
        }
        else
        {
            callback();
        }
    }

    #endregion

    #region  跳转小项目
    /// <summary>
    /// Removes the update view, if one exists, before handing control to SmallProjectMgr.
    /// </summary>
    private void StartSmallProject()
    {
        if (UpdateView.Instance != null)
        {
            DestroyImmediate(UpdateView.Instance.gameObject);
        }
        SmallProjectMgr.Ins.Enter();
    }
    #endregion

    #region 弹出框
    /// <summary>
    /// The popup's UI references are looked up once, on the first ShowPopBox call, and reused
    /// afterwards.
    /// </summary>
    private Transform popBoxTrans;
    private Text content_text, title_text, leftBtn_text, rightBtn_text;
    private Button left_btn, right_btn;

    /// <summary>
    /// 弹出框提示;
    /// </summary>
    /// <param name="title">标题；</param>
    /// <param name="content">正文；</param>
    /// <param name="isSingle">是否只有一个按钮；</param>
    /// <param name="rightCallBack">假如点击确定的回调；</param>
    /// <param name="leftCallBack">假如点击取消的回调；</param>
    public void ShowPopBox(string title, string content, bool isSingle = true, Action rightCallBack = null, Action leftCallBack = null, string right_text = "", string left_text = "")
    {
        // The callbacks are kept in fields, so the listeners added once below always invoke those
        // from the latest call. Showing a new box before the old one is answered replaces its
        // callbacks.
        _leftCallBack = leftCallBack;
        _rightCallBack = rightCallBack;

        // content_text doubles as the lazy-init flag, and listeners are added only inside this
        // block, so repeated calls never stack them.
        if (content_text == null)
        {
            popBoxTrans = transform.Find("Gengxin/TiShiKuangView");
            Transform tf_Content = popBoxTrans.Find("center");
            content_text = tf_Content.Find("Text_tishineirong").GetComponent<Text>();
            title_text = tf_Content.Find("Text_biaoti").GetComponent<Text>();
            left_btn = tf_Content.Find("Button_Grid/Button_quxiao").GetComponent<Button>();
            leftBtn_text = left_btn.transform.Find("Text").GetComponent<Text>();
            right_btn = tf_Content.Find("Button_Grid/Button_queding").GetComponent<Button>();
            rightBtn_text = right_btn.transform.Find("Text").GetComponent<Text>();
            // Both buttons hide the popup before invoking their callback, so a callback that opens
            // a new popup leaves it visible.
            left_btn.onClick.AddListener(() =>
            {
                popBoxTrans.gameObject.SetActive(false);
                if (_leftCallBack != null)
                {
                    _leftCallBack();
                }
            });
            right_btn.onClick.AddListener(() =>
            {
                popBoxTrans.gameObject.SetActive(false);
                if (_rightCallBack != null)
                {
                    _rightCallBack();
                }
            });
        }

        // With isSingle set, only the right button shows; the left one is hidden but its label is
        // still set.
        left_btn.gameObject.SetActive(!isSingle);
        // An empty label argument falls back to language string 31 for the left button and 7 for
        // the right.
        leftBtn_text.text = left_text == string.Empty ? GetLanguageString(31) : left_text;
        rightBtn_text.text = right_text == string.Empty ? GetLanguageString(7) : right_text;
        title_text.text = title;
        content_text.text = content;

        popBoxTrans.gameObject.SetActive(true);
    }

    private Action _leftCallBack;
    private Action _rightCallBack;
    #endregion

    #region 多语言配置表读取
    //key:labelId; value: {key:LanguageType; value: LabelValue};
    private Dictionary<int, Dictionary<string, string>> m_MultiLanguageList = new Dictionary<int, Dictionary<string, string>>();
    /// <summary>
    /// LoadLoginScene prefixes Util.DataPath onto this value and stores the result back in the same
    /// static field.
    /// </summary>
    private static string m_LoginScenePath = "/scenes/loginscene.unity3d";

    /// <summary>
    /// Builds the table from Language.txt in the data path. When that file is absent,
    /// CopyLanguageTxt reads the copy in the app package instead. Either way LoadLoginScene follows
    /// once parsing ends.
    /// </summary>
    private void ParseMultiLanguageList()
    {
        string filePath = Util.DataPath + "Language.txt";
        if (!FileTool.isExistFile(filePath))
        {
            StartCoroutine(CopyLanguageTxt(() =>
            {
                LoadLoginScene();
            }));
        }
        else
        {
            // The first line is a header. Every other line is tab-separated, with the integer id
            // first and then one column per LanguageType value in enum order. With two enum
            // values, "12\tA\tB" maps 12 to A for the first and B for the second. Ids must be
            // unique, since Dictionary.Add throws on a repeat.
            string[] lines = File.ReadAllLines(filePath);
            Array langTypes = Enum.GetValues(typeof(LanguageType));

            //跳过表头
            for (int i = 1; i < lines.Length; ++i)
            {
                string trimmedContent = lines[i].Trim();
                string[] contentSplitArr = trimmedContent.Split(new string[] { "\t" }, StringSplitOptions.None);
                Dictionary<string, string> labelValue = new Dictionary<string, string>();
                for (int j = 0; j < langTypes.Length; ++j)
                {
                    labelValue.Add(langTypes.GetValue(j).ToString(), contentSplitArr[j + 1]);
                }
                m_MultiLanguageList.Add(Convert.ToInt32(contentSplitArr[0]), labelValue);
            }
            LoadLoginScene();
        }
    }

    /// <summary>
    /// Uses the login scene asset bundle when it exists under the data path and debug mode is off;
    /// otherwise it loads the scene built into the player by name. Both paths end by attaching the
    /// UI camera and starting CheckVersion.
    /// </summary>
    private void LoadLoginScene()
    {
        m_LoginScenePath = Util.DataPath + m_LoginScenePath;
        if (FileTool.isExistFile(m_LoginScenePath) && !AppConst.DebugMode)
        {
            m_ResourceManager.Initialize("StreamingAssets", delegate ()
            {
                LoadLoginSceneSync();
            });
        }
        else
        {
            SceneManager.LoadScene("loginScene");
            // Clearing only depth keeps the colour buffer, so the persistent UI camera draws over
            // what the scene's cameras rendered.
            m_UICamera.clearFlags = CameraClearFlags.Depth;
            StartCoroutine(AttackUICameraToCanvas(() =>
            {
                //检查版本；
                StartCoroutine(CheckVersion());
            }));
        }
    }

    private void LoadLoginSceneSync()
    {
        m_ResourceManager.LoadLevelSync("loginScene", () =>
         {
             m_UICamera.clearFlags = CameraClearFlags.Depth;
             StartCoroutine(AttackUICameraToCanvas(() =>
             {
                 //检查版本；
                 StartCoroutine(CheckVersion());
                 // Runs only after the canvas has been hooked and CheckVersion has been started.
                 m_ResourceManager.UnloadAllAssetBundles(false);
             }));
         });
    }

    /// <summary>
    /// Polls once per frame until an object named Root exists, then switches its Canvas child to
    /// screen-space camera mode with the UI camera. It attaches UpdateView to the canvas's
    /// UpdateView child and invokes callback. If Root never appears, the coroutine never finishes.
    /// </summary>
    IEnumerator AttackUICameraToCanvas(Callback callback)
    {
        GameObject mRoot = GameObject.Find("Root");

        while (mRoot == null)
        {
            mRoot = GameObject.Find("Root");
            yield return new WaitForEndOfFrame();
        }

        Canvas canvas = mRoot.transform.Find("Canvas").GetComponent<Canvas>();
        canvas.renderMode = RenderMode.ScreenSpaceCamera;
        canvas.worldCamera = m_UICamera;

        // This is where UpdateView.Instance is set; StartSmallProject and LoadSucceed check it for
        // null.
        UpdateView.Instance = canvas.transform.Find("UpdateView").gameObject.AddComponent<UpdateView>();
        UpdateView.Instance.InitView();
        UpdateView.Instance.SetDefaultUpdateView();

        if (callback != null)
        {
            callback();
        }
        yield return null;
    }
    #endregion

    #region 热更lua
    /// <summary>
    /// The old LuaManager is destroyed first, and the new one is created through the queue, so it
    /// runs from Update rather than inside the caller. The new manager gets LaunchInitialize, then
    /// GameManager.OnInitOK is called with true.
    /// </summary>
    public void RedoLuaFile()
    {
        if (m_LuaManager != null)
        {
            Destroy(m_LuaManager);
        }
        lock (queues) queues.Enqueue(delegate ()
        {
            m_LuaManager = gameObject.AddComponent<LuaManager>();
            m_LuaManager.LaunchInitialize();
            m_GameManager.OnInitOK(true);
        });
    }
    #endregion

    #region 应用程序暂停
    /// <summary>
    /// Records the real time of each pause and passes the paused flag to Lua on both pause and
    /// resume.
    /// </summary>
    private void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            f_LastPausedTime = Time.realtimeSinceStartup;
            Debug.Log("f_LastPausedTime   " + f_LastPausedTime);
        }

        if (m_LuaGame != null && m_LuaGame.OnApplicationPause != null)
        {
            m_LuaGame.OnApplicationPause.Call(paused);
        }
    }
    #endregion

    #region 料理

    /// <summary>
    /// 从多语言表config中，按ID取当前场景所需文本；
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public string GetLanguageString(int id)
    {
        // Lookup order: the current language's column, then CH's. An unknown id gives an empty
        // string rather than throwing.
        if (!m_MultiLanguageList.ContainsKey(id)) return string.Empty;
        Dictionary<string, string> content = m_MultiLanguageList[id];
        string currentLang = m_LanguageType.ToString();
        if (content.ContainsKey(currentLang)) return content[currentLang];
        return content[LanguageType.CH.ToString()];
    }

    /// <summary>
    /// Reads Language.txt from the app package through WWW, polling each frame until the download
    /// is done. It parses the text into the same table without writing a file. Lines are split on
    /// \n and empty ones are skipped; Trim strips a trailing \r from CRLF lines.
    /// </summary>
    IEnumerator CopyLanguageTxt(Callback callback)
    {
        WWW www = new WWW(Util.AppContentPath() + "Language.txt");
        while (!www.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        string txt = Encoding.UTF8.GetString(www.bytes);
        string[] lines = txt.Split('\n');
        Array langTypes = Enum.GetValues(typeof(LanguageType));
        for (int i = 1; i < lines.Length; ++i)
        {
            string str = lines[i];
            if (string.IsNullOrEmpty(str))
            {
                continue;
            }
            string content = str.Trim();
            string[] contentSplitArr = content.Split(new string[] { "\t" }, StringSplitOptions.None);
            Dictionary<string, string> labelValue = new Dictionary<string, string>();
            for (int j = 0; j < langTypes.Length; ++j)
            {
                labelValue.Add(langTypes.GetValue(j).ToString(), contentSplitArr[j + 1]);
            }
            m_MultiLanguageList.Add(Convert.ToInt32(contentSplitArr[0]), labelValue);
        }
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Instantiates the Loading prefab from Resources once, under the Gengxin child, and reuses it.
    /// Each call moves it to the last sibling so it draws above the other UI under that parent. If
    /// the prefab is missing, nothing is shown.
    /// </summary>
    public void Loading()
    {
        if (loading_obj == null)
        {
            GameObject obj = Resources.Load<GameObject>("Loading");
            if (null == obj)
            {
                return;
            }
            obj = Instantiate(obj);
            Util.SetParentAndToLocal(obj.transform, this.transform.Find("Gengxin"));
            RectTransform rect = obj.GetComponent<RectTransform>();
            // A zero sizeDelta makes the rect match its anchors exactly, so with stretched anchors
            // the overlay fills its parent.
            rect.sizeDelta = Vector2.zero;
            Animation amin = obj.transform.Find("center/zhuanquanBG").GetComponent<Animation>();
            amin.Play("Chonglian");
            loading_obj = obj;
        }
        loading_obj.transform.SetAsLastSibling();
        loading_obj.SetActive(true);
    }

    /// <summary>
    /// Only hides the overlay; it stays instantiated for the next Loading call.
    /// </summary>
    public void CloseLoading()
    {
        if (loading_obj)
        {
            loading_obj.SetActive(false);
        }
    }

    private GameObject loading_obj;


    #endregion

    /// <summary>
    /// 日本防天监统计
    /// </summary>
    public void JapanFitCPU()
    {
        string originalStr = SystemInfo.graphicsDeviceName;
        originalStr = originalStr.Replace(" ", string.Empty);
        // Takes the seventh character of the graphics device name after removing spaces. "AB
        // CDEFG" becomes "ABCDEFG" and gives "G"; a name of six or fewer characters gives an empty
        // string.
        string num = originalStr.Length > 6 ? originalStr.Substring(6, 1) : string.Empty;
        if (Util.LoadStrInLocal("RealAccount", string.Empty) == string.Empty)
        {
        }
    }

    /// <summary>
    /// 日本统计
    /// </summary>
    public void JapanStatistic()
    {
    }

    /// <summary>
    /// 检查版本，默认为正式服配置文件；
    /// </summary>
    /// <returns></returns>
    public IEnumerator CheckVersion()
    {
        // Requests ServerConfig_v1.json from webUrl. On failure it retries from ipUrl, and if that
        // fails too it shows a popup whose only action is quitting. The failure handlers are
        // queued so the second request and the popup run from Update, not inside the WebManager
        // callback. The coroutine returns right after issuing the request.
        WebManager.DownLoadGet(webUrl + "ServerConfig_v1.json", LoadSucceed, delegate (int code, string msg)
         {
             lock (queues) queues.Enqueue(delegate ()
             {
                 WebManager.DownLoadGet(ipUrl + "ServerConfig_v1.json", LoadSucceed, delegate (int code1, string msg1)
                 {
                     lock (queues) queues.Enqueue(delegate ()
                     {
                         string contentText = GetLanguageString(47);
                         // The button keeps its default label unless a timeout names it.
                         string buttonText = string.Empty;
                         // The check looks for the English substring "timed out" in the error
                         // message.
                         if (msg1.Contains("timed out"))
                         {
                             contentText = GetLanguageString(49);
                             buttonText = GetLanguageString(31);
                         }
                         ShowPopBox(GetLanguageString(50), contentText, true, () =>
                         {
                             Util.QuitGame();
                         }, null, buttonText, string.Empty);
                     });
                 });
             });
         }, false);
        yield return null;
    }

    /// <summary>
    /// 从服务器取配置，取得信息则显示原项目或小项目，取不到(配置丢失/网络断开)显示错误；
    /// </summary>
    /// <param name="fileData"></param>
    public void LoadSucceed(string fileData)
    {
        // On a parse failure, ParseJsonData has already shown its own popup, so this only logs the
        // raw text.
        if (!ParseJsonData(fileData))
        {
            Debug.LogError(fileData);
            return;
        }

        bool changeUrl = false;//http地址修改标志
        string webUrlTemp = GetServerConfig("ChangeWebUrl");//webUrl切换地址
        // The comparison is against AppConst.WebUrl, which GetWebUrl overwrites with the saved
        // value. After one switch, the same config value no longer counts as a change, so the
        // second CheckVersion pass goes on past this point.
        if (webUrlTemp != string.Empty && !AppConst.WebUrl.Equals(webUrlTemp))
        {
            Util.SaveStrInLocal("ChangeWebUrl", webUrlTemp);//要切地址时 第一步  先保存配置表的字段；
            webUrl = GetWebUrl();
            changeUrl = true;
        }
        string ipUrlTemp = GetServerConfig("ChangeIpUrl");//ipUrl切换地址
        if (ipUrlTemp != string.Empty && !AppConst.IpUrl.Equals(ipUrlTemp))
        {
            Util.SaveStrInLocal("ChangeIpUrl", ipUrlTemp);//要切地址时 第一步  先保存配置表的字段；

            ipUrl = GetIpUrl();
            changeUrl = true;
        }

        // After any switch, the config is fetched again from the new addresses and this pass
        // stops.
        if (changeUrl)
        {
            StartCoroutine(CheckVersion());
            return;
        }

        webUrl_Bak = GetWebUrl_Bak();//获取备用地址
        //主页小游戏入口；
        if (IsAudit() && GetServerConfig("IsAudit") == "2")
        {
            // Reached only when IsAudit holds and the value is exactly "2"; any other audit value
            // takes the normal path.
            StartSmallProject();
        }
        else
        {
            // Only the exact value "1" hides the health tip; a missing key or any other value
            // shows it.
            bool isHideHealthTip = GetServerConfig("IsHideVNHealthTip") == "1";
            if (UpdateView.Instance != null) UpdateView.Instance.SetHealthTipActive(!isHideHealthTip);

            m_GameManager.CheckExtractResource();
        }
    }

    /// <summary>
    /// 解析ServerConfig数据；
    /// </summary>
    private bool ParseJsonData(string fileData)
    {
        //取不到服务端配置；
        try
        {
            // Slot 0 holds a node for this version and this package, matched exactly or, with
            // IsMatchBroad "1", as a substring. Slot 1 holds this version with an empty package.
            // Slot 2 holds an empty VersionID with this package. Slot 3 holds an empty VersionID
            // with an empty package. A later matching node overwrites an earlier one in the same
            // slot.
            m_ServerConfig = new JSONNode[4];
            JSONNode jsonTable = JSON.Parse(fileData);
            foreach (JSONNode node in jsonTable["VersionList"].AsArray)
            {
                if (Application.version.Equals(node["VersionID"].Value))
                {
                    string isMatch = node["IsMatchBroad"].Value;
                    // With IsMatchBroad "1", an empty PackageName also lands in slot 0 or 2,
                    // because every string contains the empty string.
                    if (Application.identifier.Equals(node["PackageName"].Value) || ((isMatch == "1") && (Application.identifier.Contains(node["PackageName"].Value))))
                        m_ServerConfig[0] = node;
                    else if (node["PackageName"].Value == string.Empty)
                        m_ServerConfig[1] = node;
                }
                else if (node["VersionID"].Value == string.Empty)
                {
                    string isMatch = node["IsMatchBroad"].Value;
                    if (Application.identifier.Equals(node["PackageName"].Value) || ((isMatch == "1") && (Application.identifier.Contains(node["PackageName"].Value))))
                        m_ServerConfig[2] = node;
                    else if (node["PackageName"].Value == string.Empty)
                        m_ServerConfig[3] = node;
                }
            }

            // Cleared first, so a second parse after an address switch does not append another copy.
            m_ServerInfoList.Clear();
            foreach (JSONNode node in jsonTable["ServerList"].AsArray)
            {
                m_ServerInfoList.Add(node);
            }

            // Slots 1, 2 and 3 are required, each with its own error text, while slot 0 may be
            // absent. A missing required slot rejects the whole config behind a quit-only popup.
            if (m_ServerConfig[1] == null)
            {
                ShowPopBox(GetLanguageString(29), GetLanguageString(32), true, () =>
                {
                    Util.QuitGame();
                }, null, GetLanguageString(31), string.Empty);
                return false;
            }

            if (m_ServerConfig[2] == null)
            {
                ShowPopBox(GetLanguageString(29), GetLanguageString(33), true, () =>
                {
                    Util.QuitGame();
                }, null, GetLanguageString(31), string.Empty);
                return false;
            }

            if (m_ServerConfig[3] == null)
            {
                ShowPopBox(GetLanguageString(29), GetLanguageString(34), true, () =>
                {
                    Util.QuitGame();
                }, null, GetLanguageString(31), string.Empty);
                return false;
            }
        }
        catch (Exception e)
        {
            // Any exception while parsing or reading the lists ends in the same quit popup, with
            // its own message text.
            ShowPopBox(GetLanguageString(29), GetLanguageString(35), true, () =>
            {
                Util.QuitGame();
            }, null, GetLanguageString(31), string.Empty);
            Debug.LogError(e.ToString());
            return false;
        }
        // Stored only when all required slots are filled.
        this.fileData = fileData;
        return true;
    }

    /// <summary>
    /// Returns an empty string for an index at or past the end of ServerList; otherwise it returns
    /// the value under key in that entry.
    /// </summary>
    public string GetServerData(int index, string key)
    {
        if (index >= m_ServerInfoList.Count)
        {
            return string.Empty;
        }
        return m_ServerInfoList[index][key];
    }

    #region 备用地址
    public string GetWebUrl_Bak()
    {
        // BakWebUrl is a format string: {0} receives "Android" and {1} receives debug or release.
        // For example "a/{0}/{1}" gives "a/Android/release" when isDebug is false.
        string backUrl = GetServerConfig("BakWebUrl");
        if (backUrl == string.Empty) return string.Empty;
        string platform = "Android";
        return string.Format(backUrl, platform, isDebug ? "debug" : "release");
    }

    #endregion

    #region HTTP地址切换
    /// <summary>
    /// 获取Http请求域名；
    /// </summary>
    /// <returns></returns>
    public string GetWebUrl()
    {
        // A value saved under ChangeWebUrl replaces AppConst.WebUrl before formatting, so later
        // reads of AppConst.WebUrl see it too, including the change check in LoadSucceed.
        string platform = "Android";
        // 从本地读取$httpurl切换；
        string httpUrl = Util.LoadStrInLocal("ChangeWebUrl", string.Empty);
        if (httpUrl != string.Empty)
        {
            AppConst.WebUrl = httpUrl;
        }
        return string.Format(AppConst.WebUrl, platform, isDebug ? "debug" : "release");
    }

    /// <summary>
    /// 获取Http请求域名；
    /// </summary>
    /// <returns></returns>
    public string GetIpUrl()
    {
        // Works like GetWebUrl, but with the ChangeIpUrl key and AppConst.IpUrl.
        string platform = "Android";
        // 从本地读取$ipurl切换；
        string httpUrl = Util.LoadStrInLocal("ChangeIpUrl", string.Empty);
        if (httpUrl != string.Empty)
        {
            AppConst.IpUrl = httpUrl;
        }
        return string.Format(AppConst.IpUrl, platform, isDebug ? "debug" : "release");
    }
    #endregion

    /// <summary>
    /// 获取服务端配置信息；
    /// </summary>
    public string GetServerConfig(string key)
    {
        // In debug mode the downloaded config is ignored entirely, and only the fixed debug table
        // answers.
        if (AppConst.DebugMode)
        {
            if (m_DebugServerConfig.ContainsKey(key))
            {
                return m_DebugServerConfig[key];
            }
            else
            {
                return string.Empty;
            }
        }

        // Slots are searched from 0 to 3, so the most specific node that has the key wins; a key
        // present in slots 1 and 3 is read from slot 1.
        for (int i = 0; i < m_ServerConfig.Length; i++)
        {
            if (m_ServerConfig[i] == null)
            {
                continue;
            }
            // When this node gives null for the key, the search moves on to the next slot.
            if (m_ServerConfig[i][key] == null)
            {
                continue;
            }
            return m_ServerConfig[i][key].Value;
        }
        return string.Empty;
    }

    /// <summary>
    /// 是否要解压。
    /// </summary>
    /// <returns>配置为空或0时返回true。</returns>
    public bool IsUncompress()
    {
        // Any value other than empty or "0", such as "1", returns false.
        return GetServerConfig("NoUncompress") == string.Empty || GetServerConfig("NoUncompress") == "0";
    }

    #region 审核

    public bool IsAudit()
    {
        // A missing value or "0" means no audit; any other value counts as audit, including the
        // "2" that LoadSucceed checks for.
        return (GetServerConfig("IsAudit") == string.Empty || GetServerConfig("IsAudit") == "0") ? false : true;
    }
    #endregion


    #region 图片开关设置
    /// <summary>
    /// 缓存OpenedView，或OpenView和OpenedView间隔播放；
    /// </summary>
    /// <returns></returns>
    public bool IsLoopPlaybackPicture()
    {
        // True only when the local flag is unset or "0" and the server config sets "1"; any other
        // local value turns it off, whatever the server says.
        return Util.LoadStrInLocal("IsLoopPlaybackPicture", "0") == "0" && GetServerConfig("IsLoopPlaybackPicture") == "1";
    }
    #endregion
}
