using System;
using System.IO;
using System.Net;
using UnityEngine;
using System.Text;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Threading;

using LitJson;
using LuaFramework.Common;

using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Checksum;
    
namespace LuaFramework
{
    /// <summary>
    /// A Manager component. Unity calls Awake and Update on it, and outside code starts the flow
    /// through CheckExtractResource.
    /// </summary>
    public class GameManager : Manager
    {
        public List<JSONNode> m_ServerInfoList { get { return ProjectManager.Instance.m_ServerInfoList; } }

        /// <summary>
        /// One speed sample: the realtime clock in seconds and the total bytes downloaded at that
        /// moment. Update keeps a list of these samples to measure speed over a 5-second window.
        /// </summary>
        protected struct DownLoadStep
        {
            public float Time;
            public long DownLoadSize;
            public DownLoadStep(float Time,long DownLoadSize)
            {
                this.Time = Time;
                this.DownLoadSize = DownLoadSize;
            }
        }
        private bool isDownLoading = false;         //是否正在下载
        /// <summary>
        /// Summed in OnCheckUpdate from the mSize of every queued file. It is the denominator of
        /// the progress bar drawn in Update.
        /// </summary>
        private long downLoadTotalSize = 0;         //需要下载的大小（单位字节）
        /// <summary>
        /// Bytes of files that finished and passed their checks. Files still in flight are counted
        /// separately through GetDownLoadIngSize.
        /// </summary>
        private long currentDownLoadSize = 0;       //当前下载了多少（单位字节）
        /// <summary>
        /// Samples are kept oldest first, so Update trims stale entries from index 0.
        /// </summary>
        private List<DownLoadStep> downloadStep = new List<DownLoadStep>();

        /// <summary>
        /// Keyed by full local file path. An entry stays while its file is in flight or being
        /// retried, and is removed only after the file passes the size and md5 checks. A Count of
        /// zero therefore means the whole batch is finished.
        /// </summary>
        private Dictionary<string, DownLoadInfo> needDownloadFiles = new Dictionary<string, DownLoadInfo>();
        
        /// <summary>
        /// Resource version read from the server config key ResUpdateVersion. It names the server
        /// folder used in download URLs and is written to VersionCode.txt by OnResourceInited;
        /// empty or "0" means nothing is written.
        /// </summary>
        private string webVersion = string.Empty;
        public string GameVersion = string.Empty;
        /// <summary>
        /// Text fetched from the file named by PreLuaName. OnInitOK passes it to Lua once and then
        /// empties it.
        /// </summary>
        public string CallLuaString = string.Empty;
        public int Progress = 0;
        /// <summary>
        /// Set again for every download batch from the NoMatchMd5 server config ("1" turns the md5
        /// check off).
        /// </summary>
        public bool isMatchMd5 = true;

		private JSONNode[] m_ServerConfig = new JSONNode[4];

        private string webUrl { get { return ProjectManager.Instance.webUrl; } }
        private string ipUrl { get { return ProjectManager.Instance.ipUrl; } }
        private string webUrl_Bak { get { return ProjectManager.Instance.webUrl_Bak; } }
        private AssetBundleWatcher watcher;

        //多线程下载文件
        private WebDownload downloadClient;
        /// <summary>
        /// The four fields below link the WebDownload event handlers set up in Awake to the
        /// DownloadData coroutine, which polls them every frame. They belong to the one shared
        /// client, so only one DownloadData run should be active at a time.
        /// </summary>
        private DownloadDataCompletedEventArgs downloadEventArgs;
        private bool isDownloadingData = true;
        private long bytesReceived = 0;
        private float progressPercentage = 0;

        /// <summary>
        /// Name of the local list of files touched by updates. When this file exists,
        /// GetLocalBadFiles checks only the files listed in it, and RecordUpdateFile appends names
        /// to it.
        /// </summary>
        private string updateFilesFileName = "update_files.txt";

        /// <summary>
        /// Picks an integer from 0 to 9 with a Random seeded from a new Guid and returns
        /// "CallAllCodeManager" plus that number, but only if FindType resolves that name;
        /// otherwise it returns null. For example, a pick of 3 yields "CallAllCodeManager3".
        /// </summary>
        private string GetClassName()
        {
            System.Random r = new System.Random(Guid.NewGuid().GetHashCode());
            int num = r.Next(0, 10);
            Type type = FindType("CallAllCodeManager" + num);
            if (type == null)
                return null;
            else
                return "CallAllCodeManager" + num;
        }

        /// <summary>
        /// Picks an integer from 0 to 19 the same way and looks up the public method
        /// "CallAllGarbageCode" plus that number on the named type. It returns null when the type
        /// is not found.
        /// </summary>
        private System.Reflection.MethodInfo GetMethodInfo(string classname)
        {
            System.Random r = new System.Random(Guid.NewGuid().GetHashCode());
            int num = r.Next(0, 20);
            Type type = FindType(classname);
            if (type == null)
                return null;
            return type.GetMethod("CallAllGarbageCode" + num);
        }
        
        public void RandomCallGarbageCode()
        {
            // The loop runs for i = 1 to 9, so CallGarbageCode is invoked nine times per call.
            for (int i = 1; i < 10; i++)
            {
                CallGarbageCode();
            }
        }
        public void CallGarbageCode()
        {
        }

        /// <summary>
        /// First tries each loaded assembly's GetType, which matches namespace-qualified names. If
        /// none matches, it scans every type of every assembly and compares the short Name instead.
        /// It returns null when both passes fail.
        /// </summary>
        System.Type FindType(string typeName)
        {
            Type type = null;
            System.Reflection.Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            for (int i = 0; i < assemblies.Length; i++)
            {
                type = assemblies[i].GetType(typeName);
                if (type != null)
                    return type;
            }
            for (int i = 0; i < assemblies.Length; i++)
            {
                foreach (Type typetemp in assemblies[i].GetTypes())
                {
                    if (typetemp.Name.Equals(typeName))
                    {
                        return typetemp;
                    }
                }
            }
            return type;
        }

        /// <summary>
        /// Logs device and graphics capabilities and the app version and identifier, then prepares
        /// the shared state used later: the scene bundle watcher and the single WebDownload client
        /// with its event handlers.
        /// </summary>
        void Awake()
        {
            string systemInfo = "Title:当前系统基础信息：" + 
            "\n设备模型：" + SystemInfo.deviceModel +
            "\n设备名称：" + SystemInfo.deviceName +
            "\n设备类型：" + SystemInfo.deviceType +
            "\n设备唯一标识符：" + SystemInfo.deviceUniqueIdentifier +
            "\n显卡标识符：" + SystemInfo.graphicsDeviceID +
            "\n显卡设备名称：" + SystemInfo.graphicsDeviceName +
            "\n显卡厂商：" + SystemInfo.graphicsDeviceVendor +
            "\n显卡厂商ID:" + SystemInfo.graphicsDeviceVendorID +
            "\n显卡支持版本:" + SystemInfo.graphicsDeviceVersion +
            "\n显存（M）：" + SystemInfo.graphicsMemorySize +
            "\n显卡支持Shader层级：" + SystemInfo.graphicsShaderLevel +
            "\n支持最大图片尺寸：" + SystemInfo.maxTextureSize +
            "\nnpotSupport：" + SystemInfo.npotSupport +
            "\n操作系统：" + SystemInfo.operatingSystem +
            "\nCPU处理核数：" + SystemInfo.processorCount +
            "\nCPU类型：" + SystemInfo.processorType + 
            "\nsupportedRenderTargetCount：" + SystemInfo.supportedRenderTargetCount +
            "\nsupports3DTextures：" + SystemInfo.supports3DTextures +
            "\nsupportsAccelerometer：" + SystemInfo.supportsAccelerometer +
            "\nsupportsComputeShaders：" + SystemInfo.supportsComputeShaders +
            "\nsupportsGyroscope：" + SystemInfo.supportsGyroscope + 
            "\nsupportsImageEffects：" + SystemInfo.supportsImageEffects +
            "\nsupportsInstancing：" + SystemInfo.supportsInstancing +
            "\nsupportsLocationService：" + SystemInfo.supportsLocationService +
            "\nsupportsRenderToCubemap：" + SystemInfo.supportsRenderToCubemap +
            "\nsupportsShadows：" + SystemInfo.supportsShadows +
            "\nsupportsSparseTextures：" + SystemInfo.supportsSparseTextures +
            "\nsupportsVibration：" + SystemInfo.supportsVibration + 
            "\nprocessorFrequency：" + SystemInfo.processorFrequency +
            "\n内存大小：" + SystemInfo.systemMemorySize;

            Util.PostOssWeb_StartProgress(10);
            RandomCallGarbageCode();
            Util.Log(systemInfo);

            Util.Log("AppVersion:" + Application.version);
			Util.Log("Identifier:" + Application.identifier);

            // Raises Unity's background loading thread priority for the asset loads that follow.
            Application.backgroundLoadingPriority = UnityEngine.ThreadPriority.High;
            // Created here but only started when the server config IsOpenFileWatch is "1" (in
            // CheckGameVersion or after unpacking). StopAssetBundlesWatch can stop it.
            watcher = new AssetBundleWatcher("scenes/");
            downloadClient = new WebDownload();
            downloadClient.DownloadProgressChanged += (object sender, DownloadProgressChangedEventArgs e) =>
            {
                this.bytesReceived = e.BytesReceived;
                // Fraction of the current response received; for example, 250,000 of 1,000,000
                // bytes gives 0.25.
                this.progressPercentage = (float)this.bytesReceived / e.TotalBytesToReceive;
            };
            downloadClient.DownloadDataCompleted += (object sender, DownloadDataCompletedEventArgs e) =>
            {
                // Storing the args before clearing the flag matters: DownloadData leaves its wait
                // loop when the flag turns false and then reads downloadEventArgs at once.
                this.downloadEventArgs = e;
                this.isDownloadingData = false;
            };
        }
        
        /// <summary>
        /// Does nothing if Awake has not created the watcher yet.
        /// </summary>
        public void StopAssetBundlesWatch()
        {
            if (watcher == null)
                return;
            watcher.Stop();
        }

        private void Update()
        {
            // Active only while a file batch is downloading. The flag is set in
            // OnStartDownLoadFiles and cleared in OnResourceInited or before the restart popup.
            if (isDownLoading)
            {
                //降低Update的调用频率
                if (Time.frameCount % 10 != 0)
                    return;
                // Finished bytes plus the highest byte count seen for each file still in flight.
                long downLoadedSize = currentDownLoadSize + GetDownLoadIngSize();
                float RealTime = Time.realtimeSinceStartup;
                // The new sample has age 0, so the trimming loop below can never remove it, and
                // the list never becomes empty.
                downloadStep.Add(new DownLoadStep(RealTime, downLoadedSize));
                //5S前的下载记录
                long lastDownLoadSize = 0;
                //5S前的时间
                float lastTime = 0;
                // Drops samples older than 5 seconds and stops at the oldest remaining one, whose
                // values become the baseline. The sample just added guarantees a baseline always
                // exists.
                while (downloadStep.Count > 0)
                {
                    lastDownLoadSize = downloadStep[0].DownLoadSize;
                    lastTime = downloadStep[0].Time;
                    if ((RealTime - downloadStep[0].Time) > 5)
                    {
                        downloadStep.RemoveAt(0);
                    }
                    else
                    {
                        break;
                    }
                }
                //每秒
                long downloadPerS = 0;
                // For example, if the baseline is 4.8 s old at 2,000,000 bytes and 6,800,000 bytes
                // are done now, the speed is 4,800,000 / 4.8 = 1,000,000 B/s. On the first sample
                // deltaTime is 0, so the speed shows 0.
                float deltaTime = RealTime - lastTime;
                if (deltaTime > 0)
                    downloadPerS = (long)((downLoadedSize - lastDownLoadSize) / deltaTime);
                // Shows downloaded/total sizes, then the speed and the fraction of
                // downLoadTotalSize done.
                UpdateView.Instance.UpdateDescribe(ProjectManager.Instance.GetLanguageString(13) + Util.ConverToSizeUnit(downLoadedSize) + "/" + Util.ConverToSizeUnit(downLoadTotalSize));
                UpdateView.Instance.UpdateContentAndProgress(ProjectManager.Instance.GetLanguageString(24) + Util.ConverToSizeUnit(downloadPerS) + "/s     ", (float)downLoadedSize / downLoadTotalSize);
            }
        }

        /// <summary>
        /// Starts DownloadData as a coroutine. The callback runs later with the UTF-8 text of the
        /// file, or with an empty string when canFail is set and every attempt failed.
        /// </summary>
        private void GetWebUrlFileData(string url,string name,Callback<string> callback,string progressTitle, bool isPreferenceIp, bool isRetry, bool canFail)
        {
            StartCoroutine(DownloadData(url, name, callback, progressTitle, isPreferenceIp, isRetry, canFail));
        }
        
        //从服务HTTP服务器下载文件
        private IEnumerator DownloadData(string url, string name, Callback<string> callback, string progressTitle, bool isPreferenceIp, bool isRetry, bool canFail)
        {
            // Resets the bar to 0 under progressTitle and waits a frame before the first request.
            UpdateView.Instance.UpdateContentAndProgress(progressTitle, 0);
            yield return new WaitForEndOfFrame();
            // The bar only moves forward: the highest fraction seen across all attempts is shown,
            // even if a later attempt restarts lower.
            float maxProgressPercentage = 0f;
            // Up to 13 attempts. The loop exits early on the first response that has neither an
            // error nor a cancellation.
            for (int i = 0; i < 13; i++)   //检测13次每次1s 断网
            {
                downloadEventArgs = null;
                isDownloadingData = true;
                this.bytesReceived = 0;
                this.progressPercentage = 0f;
                string downUrl = url + name;
                if (isPreferenceIp == true)
                {
                    downUrl = ipUrl + name;
                }
                // Attempts 0, 6 and 12 swap hosts: if the URL built so far contains url it becomes
                // ipUrl+name, otherwise url+name. With isPreferenceIp false, attempts 0, 6 and 12
                // therefore use ipUrl and the others use url. With it true, the swap gives url on
                // those attempts, as long as the ipUrl string does not itself contain url.
                if (i % 6 == 0)
                {
                    downUrl = downUrl.Contains(url) ? ipUrl + name : url + name;
                }
                // Cancels anything still pending on the shared client before starting a new
                // request on it.
                downloadClient.CancelAsync();
                downloadClient.DownloadDataAsync(new Uri(downUrl));
                // Yields once per frame until the completion handler clears isDownloadingData,
                // redrawing the bar each time.
                while (isDownloadingData == true)
                {
                    if (maxProgressPercentage < progressPercentage)
                        maxProgressPercentage = progressPercentage;
                    UpdateView.Instance.UpdateContentAndProgress(progressTitle, maxProgressPercentage);
                    yield return new WaitForEndOfFrame();
                }
                if (this.downloadEventArgs.Error == null && this.downloadEventArgs.Cancelled == false)
                    break;
            }
            // Reached with the args of the last attempt after all 13 failed.
            if (this.downloadEventArgs.Error != null || this.downloadEventArgs.Cancelled == true)
            {
                //如果是可以失败的
                if (canFail)
                {
                    // An optional file that failed is reported as empty text, with no log and no
                    // popup.
                    callback(string.Empty);
                    yield break;
                }
                // Only the log message depends on the error type; the handling after it is the
                // same for all types.
                if (this.downloadEventArgs.Error as ArgumentNullException != null)
                {
                    Debug.LogError(" GetWebUrlFileData 参数为 null:  " + url + name + this.downloadEventArgs.Error);
                }
                else if (this.downloadEventArgs.Error as WebException != null)
                {
                    Debug.LogError(" GetWebUrlFileData 通过组合构成的 URI BaseAddress 和 address 无效。- 或 -下载数据时出错。" + url + name + this.downloadEventArgs.Error);
                }
                else if (this.downloadEventArgs.Error as NotSupportedException != null)
                {
                    Debug.LogError(" GetWebUrlFileData NotSupportedException: " + url + name + this.downloadEventArgs.Error);
                }
                else
                {
                    Debug.LogError("GetWebUrlFileData: " + this.downloadEventArgs.Error);
                }
                // With isRetry set, the popup's action reruns the whole download with the same
                // arguments, including a fresh set of 13 attempts. Without it, the chain simply
                // stops here.
                if (isRetry == true)
                {
                    ProjectManager.Instance.ShowPopBox(ProjectManager.Instance.GetLanguageString(25)
                        , ProjectManager.Instance.GetLanguageString(26)
                        , true, null
                        , () => { GetWebUrlFileData(url, name, callback, progressTitle, isPreferenceIp, isRetry, canFail); }
                        , ProjectManager.Instance.GetLanguageString(27));
                }
                yield break;
            }
            // Result is the raw response body, decoded here as UTF-8 before the callback runs.
            string fileData = Encoding.UTF8.GetString(this.downloadEventArgs.Result);
            callback(fileData);
            yield return null;
        }

        /// <summary>
        /// Entry point of the pipeline. In DebugMode it goes straight to OnResourceInited;
        /// otherwise it shows the app version, waits for ProjectManager's network check, and then
        /// runs the update path or the local environment check depending on AppConst.UpdateMode.
        /// </summary>
        public void CheckExtractResource()
        {
            Util.PostOssWeb_StartProgress(20);
            RandomCallGarbageCode();

            if (AppConst.DebugMode)
            {
                OnResourceInited();
            }
            else
            {
                UpdateView.Instance.UpdateGameVersionCode(Application.version);
                ProjectManager.Instance.CheckNetWork(() =>
                {
                    if (AppConst.UpdateMode)
                    {
                        StartCoroutine(CheckGameVersion());
                    }
                    else
                    {
                        StartCoroutine(CheckEnvironment());
                    }
                });
            }
        }
        //检查文件配置,一个文件一个文件下载,服务器资源也进行搬迁
        public IEnumerator CheckGameVersion()
        {
            // Starts the bundle watcher when IsOpenFileWatch is "1", shows or hides the init
            // progress from HideInitProcess, toggles the YN_jiazai child of the update view, then
            // moves on to CheckPreLuaName.
            Util.PostOssWeb_StartProgress(21);
            RandomCallGarbageCode();
            string isOpenWatch = GetServerConfig("IsOpenFileWatch");
            if (isOpenWatch == "1")
            {
                watcher.Start();
            }

            UpdateView.Instance.SetUpdateState(GetServerConfig("HideInitProcess") != "1");

            Transform updateTr = UpdateView.Instance.transform;
            // The child is optional, so Find is checked before the object is toggled.
            if (updateTr.Find("YN_jiazai"))
                updateTr.Find("YN_jiazai").gameObject.SetActive(ProjectManager.Instance.IsLoopPlaybackPicture());

            StartCoroutine(CheckPreLuaName());
            yield return null;
        }

        IEnumerator CheckPreLuaName()
        {
            // When the server config names a PreLuaName file, it is fetched from webUrl (with
            // retry popups, no IP preference, not allowed to fail) and stored in CallLuaString
            // before CheckEnvironment starts. Otherwise CheckEnvironment starts at once.
            Util.PostOssWeb_StartProgress(24);
            RandomCallGarbageCode();
            string preLuaName = GetServerConfig("PreLuaName");
            if (preLuaName != string.Empty)
            {
                GetWebUrlFileData(webUrl, preLuaName, (string fileData) =>
                {
                    CallLuaString = fileData;
                    StartCoroutine(CheckEnvironment());
                }, ProjectManager.Instance.GetLanguageString(28), false, true, false);

            }
            else
            {
                StartCoroutine(CheckEnvironment());
                yield return null;
            }
            yield break;
        }

        /// <summary>
        /// Decides how the data directory is prepared. The branches are: a test mode that trusts
        /// local files; a forced app update; a first run with no VersionCode.txt (unpack from the
        /// package or copy files directly); and a normal run that reads the local version. Every
        /// branch except the forced update continues into MatchWebVersion, directly or through the
        /// unpack step, unless the game is in audit mode.
        /// </summary>
        private IEnumerator CheckEnvironment()
        {
            Util.PostOssWeb_StartProgress(23);
            RandomCallGarbageCode();
            string mainFilePath = Util.DataPath + "VersionCode.txt";   //本地文件的配置信息

            // In TestNoZip mode a null or empty read is turned into an empty string, so
            // MatchWebVersion receives a valid string.
            if (AppConst.TestNoZip)
            {
                string version = FileTool.readAllText(mainFilePath);
                if (string.IsNullOrEmpty(version))
                    version = string.Empty;
                ProjectManager.Instance.CheckNetWork(() => { StartCoroutine(MatchWebVersion(version)); });
            }
            else if (!ProjectManager.Instance.IsAudit() && GetServerConfig("NeedUpdateApp") == "1")
            {
                // Shown outside audit mode when NeedUpdateApp is "1". Its button opens
                // AppDownLoadUrl and quits, so the resource pipeline goes no further.
                ProjectManager.Instance.ShowPopBox(ProjectManager.Instance.GetLanguageString(29)
                    , ProjectManager.Instance.GetLanguageString(30)
                    , true, () =>
                    {
                        Application.OpenURL(GetServerConfig("AppDownLoadUrl"));
                        Util.QuitGame();
                    });
            }
            else if (File.Exists(mainFilePath) == false)
            {
                // A missing local VersionCode.txt marks a first run. In uncompress mode the
                // packaged version is copied to "temp", read, and handed to
                // OnCopyAndUnCompressRes, which unpacks res1.data.
                if (ProjectManager.Instance.IsUncompress())
                {
                    UpdateView.Instance.UpdateDescribe(ProjectManager.Instance.GetLanguageString(14));
                    UpdateView.Instance.SetProgressAndContentState(false);
                    string from = Util.AppContentPath() + "VersionCode.txt";
                    string temp = Util.DataPath + "temp";
                    yield return StartCoroutine(CopyFile(from, temp, string.Empty));
                    // CopyFile reports through the static resultCopyFile. On failure it has
                    // already shown a quit popup, so this method just stops.
                    if (!resultCopyFile)
                        yield break;
                    string version = FileTool.readAllText(temp);
                    UpdateView.Instance.UpdateResVersionCode(version);
                    OnCopyAndUnCompressRes(version);
                }
                else
                {
                    FileTool.createDirectory(Util.DataPath);
                    string[] copyFiles;
                    // Chooses what to copy straight from the package: only the two list files for
                    // IsSmallOfficial "1", those plus the single Lua bundle and its manifest when
                    // isSingleBundle is set, and otherwise every files.txt entry under lua plus
                    // the two list files.
                    if (ProjectManager.Instance.GetServerConfig("IsSmallOfficial") == "1")
                    {
                        copyFiles = new string[] { "files.txt", "VersionCode.txt" };
                    }
                    else if (AppConst.isSingleBundle)
                    {
                        copyFiles = new string[] { "files.txt", "VersionCode.txt", "lua/lua.unity3d", "lua/lua.unity3d.manifest" };
                    }
                    else
                    {
                        var luaFiles = new List<string>();
                        
                        // Each line of the packaged list is split on '|' and its first field is
                        // the relative path. Only paths starting with "lua" are kept.
                        string[] filedata = FileTool.readAllLines(Application.dataPath + "/Raw/files.txt");
                        if (filedata != null)
                        {
                            for (int i = 0; i < filedata.Length; i++)
                            {
                                var ss = filedata[i].Split('|');
                                if (ss != null && ss.Length > 0)
                                {
                                    string filepath = ss[0];
                                    if (filepath.StartsWith("lua"))
                                    {
                                        luaFiles.Add(filepath);
                                    }
                                }

                            }
                        }
                        else
                        {
                            Debug.Log("path error");
                        }
                        luaFiles.Add("files.txt");
                        luaFiles.Add("VersionCode.txt");
                        copyFiles = luaFiles.ToArray();
                    }

                    foreach (string copyFile in copyFiles)
                    {
                        bool isLuaFile = copyFile.StartsWith("lua");
                        string copyFileName = string.Empty;
                        // With an XORKey set, Lua files are stored in the package under md5(path +
                        // key) instead of their plain path. Other files always keep their plain
                        // names.
                        if (string.IsNullOrEmpty(AppConst.XORKey))
                            copyFileName = copyFile;
                        else
                            copyFileName = (isLuaFile == true) ? Util.md5(copyFile + AppConst.XORKey) : copyFile;
                        // Read through WWW from the package content path. Any error ends the whole
                        // copy with a quit popup.
                        WWW www = new WWW(Util.AppContentPath() + copyFileName);
                        yield return www;
                        if (www.error != null)
                        {
                            ProjectManager.Instance.ShowPopBox(ProjectManager.Instance.GetLanguageString(37)
                                , string.Format(ProjectManager.Instance.GetLanguageString(40), copyFile, www.error)
                                , true, () => { Util.QuitGame(); }, null, ProjectManager.Instance.GetLanguageString(31));
                            yield break;
                        }
                        byte[] fileData = www.bytes;
                        if (isLuaFile == true && !string.IsNullOrEmpty(AppConst.XORKey))
                        {
                            int fileLength = fileData.Length;
                            // Byte i is XORed with key character i % key length. For example, with
                            // a 4-character key, byte 9 uses key character 1.
                            for (int i = 0; i < fileLength; i++)
                            {
                                int keyIdx = (i % AppConst.XORKey.Length);
                                fileData[i] = (byte)(fileData[i] ^ AppConst.XORKey[keyIdx]);
                            }
                        }
                        // Written under the plain relative path whatever name it was read from.
                        FileTool.writeBytesToFile(Util.DataPath + copyFile, fileData);
                    }
                    {
                        string version = FileTool.readAllText(Util.DataPath + "VersionCode.txt");
                        UpdateView.Instance.UpdateResVersionCode(version);
                        // Creates an empty update_files.txt. Its presence makes GetLocalBadFiles
                        // check only the files that later updates write, and lets RecordUpdateFile
                        // append to it.
                        File.Create(Util.DataPath + updateFilesFileName).Dispose();
                        // In audit mode the server version is not checked, and the copied files
                        // are used as they are.
                        if (ProjectManager.Instance.IsAudit())
                        {
                            OnResourceInited();
                        }
                        else
                        {
                            yield return StartCoroutine(MatchWebVersion(version));
                        }
                    }
                }
            }
            else
            {
                //每次从本地文件中获取资源配置
                string version = FileTool.readAllText(mainFilePath);
                UpdateView.Instance.UpdateResVersionCode(version);
                ProjectManager.Instance.CheckNetWork(() => { StartCoroutine(MatchWebVersion(version)); });
            }
        }

        /// <summary>
        /// Forwards to ProjectManager; the code above compares the results against "1" or empty
        /// strings.
        /// </summary>
        public string GetServerConfig(string key)
        {
            return ProjectManager.Instance.GetServerConfig(key);
        }
        
        //检查下载需要更新的文件
        private IEnumerator CompareAndGetNewerVersion(string version)
        {
            // Compares the packaged version with the local one before checking the server. If
            // DataHelper.IsVersionHigh returns true for (package version, local version), the
            // local data is either unpacked again from the package or deleted so that it is fully
            // downloaded.
            Util.PostOssWeb_StartProgress(50);
            RandomCallGarbageCode();
            //判断是否要复制新版本
            if (AppConst.TestNoZip == false)
            {
                // The packaged VersionCode.txt is read by copying it to a temporary file, which is
                // deleted right after reading.
                string tempFile = Util.DataPath + "tempVersionCode.txt";
                yield return StartCoroutine(CopyFile(Util.AppContentPath() + "VersionCode.txt", tempFile, ProjectManager.Instance.GetLanguageString(36)));
                if (!resultCopyFile)
                    yield break;
                string apkversion = FileTool.readAllText(tempFile);
                FileTool.deleteFile(tempFile);
                if (DataHelper.IsVersionHigh(apkversion, version))
                {
                    if (ProjectManager.Instance.IsUncompress())
                    {
                        OnCopyAndUnCompressRes(apkversion);
                        yield break;
                    }
                    // If files.txt is gone afterwards, OnCheckUpdate finds no local entries and
                    // queues every server file.
                    FileTool.deleteDirectory(Util.DataPath, true);
                }
            }
            if (ProjectManager.Instance.IsAudit())
            {
                // Emptying webVersion stops OnResourceInited from writing a server version into
                // VersionCode.txt in audit mode.
                webVersion = "";
                OnResourceInited();
            }
            else
            {
                OnCheckUpdate();
            }
        }

        private IEnumerator MatchWebVersion(string version)
        {
            yield return new WaitForEndOfFrame();
            Util.PostOssWeb_StartProgress(40);
            RandomCallGarbageCode();
            if (!AppConst.UpdateMode)
            {
                OnResourceInited();
                yield break;
            }
            // The server resource version becomes the folder of files.txt and of every download
            // URL.
            webVersion = GetServerConfig("ResUpdateVersion");
            if (AppConst.TestForceUpdate == true)
            {
                // TestForceUpdate empties the local version so it never matches the server.
                version = string.Empty;
            }

            // Rebuilt on every call so that files found missing or empty now are forced into the
            // download list.
            badFiles.Clear();
            GetLocalBadFiles(badFiles);
            //如果都一样的话，直接不下载 这样才会验证本地文件
            if (version.Equals(webVersion) || webVersion == string.Empty || webVersion == "0")
            {
                // Skipping the update needs both matching versions (or no server version) and no
                // bad local files. Otherwise the check continues even when the versions are equal,
                // so broken files are downloaded again.
                if (badFiles.Count == 0)
                {
                    OnResourceInited();
                    yield break;
                }
            }
            StartCoroutine(CompareAndGetNewerVersion(version));
        }

        private HashSet<string> badFiles = new HashSet<string>();
        /// <summary>
        /// Adds to badFiles every files.txt entry whose local file is missing or has length 0. If
        /// there is no local files.txt, nothing is added.
        /// </summary>
        private void GetLocalBadFiles(HashSet<string> badFiles)
        {
            string filesPath = Util.DataPath + "files.txt";
            if (!FileTool.isExistFile(filesPath))
                return;
            string filesText = FileTool.readAllText(filesPath);
            Dictionary<string, ResourceData> filesData = GetResourceDataByFile(filesText);

            HashSet<string> updateFiles = new HashSet<string>();
            // When update_files.txt exists and the game is not in uncompress mode, only the files
            // named in it are checked. For example, if it lists lua/a while files.txt lists lua/a
            // and ui/b, only lua/a is tested.
            bool hasLogFile = File.Exists(Util.DataPath + updateFilesFileName);
            if (hasLogFile)
            {
                string[] updateFilesContent = File.ReadAllLines(Util.DataPath + updateFilesFileName);
                foreach (var f in updateFilesContent)
                {
                    updateFiles.Add(f);
                }
            }

            foreach (var rd in filesData)
            {
                if (hasLogFile && !updateFiles.Contains(rd.Key) && !ProjectManager.Instance.IsUncompress())
                    continue;
                FileInfo file = new FileInfo(Util.DataPath + rd.Key);
                if (!file.Exists || file.Length == 0)
                    badFiles.Add(rd.Key);
            }
        }

        //从该版本包内拷贝文件到本分区域
        private void OnCopyAndUnCompressRes(string version)
        {
            // The try only covers starting the coroutine; errors thrown later inside it are not
            // caught here.
            try
            {
                StartCoroutine(DoCopyAndUnCompressRes(version));
            }
            catch (Exception)
            {
                ProjectManager.Instance.ShowPopBox(ProjectManager.Instance.GetLanguageString(37)
                    , ProjectManager.Instance.GetLanguageString(38)
                    , true, () => { Util.QuitGame(); }, null, ProjectManager.Instance.GetLanguageString(31));
            }
        }

        /// <summary>
        /// Result flag of the most recent CopyFile run. Callers read it right after awaiting a
        /// copy.
        /// </summary>
        private static bool resultCopyFile = false;
        /// <summary>
        /// Wraps one file in one-element lists. An empty XORKey means the bytes are copied
        /// unchanged.
        /// </summary>
        private static IEnumerator CopyFile(string infile, string outfile, string title, string XORKey = "")
        {
            yield return CopyFile(new List<string> { infile }, new List<string> { outfile }, title, XORKey);
        }

        /// <summary>
        /// Copies each input (read through WWW, so package paths work) to the output at the same
        /// index, XORing with the key when one is given. An empty input list returns without
        /// touching resultCopyFile, so the caller sees its previous value. Mismatched list lengths
        /// show a quit popup and also leave the flag unchanged.
        /// </summary>
        private static IEnumerator CopyFile(List<string> infileList, List<string> outfileList, string title, string XORKey = "")
        {
            if (infileList.Count == 0)
            {
                yield break;
            }
            if (infileList.Count != outfileList.Count)
            {
                ProjectManager.Instance.ShowPopBox(ProjectManager.Instance.GetLanguageString(29)
                    , ProjectManager.Instance.GetLanguageString(39)
                    , true, () => { Util.QuitGame(); }, null, ProjectManager.Instance.GetLanguageString(31));
                yield break;
            }
            int count = infileList.Count;
            for (int i = 0; i < count; i++)
            {
                string infile = infileList[i];
                string outfile = outfileList[i];
                // The old output is deleted first, so a failed read leaves no stale file behind.
                FileTool.deleteFile(outfile);
                WWW www = new WWW(infile);
                // Redraws the bar every frame while the read is still running.
                while (!www.isDone)
                {
                    UpdateView.Instance.UpdateContentAndProgress(title, i + www.progress / count);
                    yield return new WaitForEndOfFrame();
                }
                yield return www;
                if (www.error != null)
                {
                    resultCopyFile = false;
                    Util.LogError("拷贝文件出错,原因：" + www.error + "infile: " + infile);
                    Util.PostOssWeb("CopyFileError", new string[] { "Error:", www.error, "file", infile });
                    ProjectManager.Instance.ShowPopBox(ProjectManager.Instance.GetLanguageString(29)
                        , string.Format(ProjectManager.Instance.GetLanguageString(40), outfile, www.error)
                        , true, () => { Util.QuitGame(); }, null, ProjectManager.Instance.GetLanguageString(31));
                    yield break;
                }
                // Set true once the read succeeds; a later write failure sets it back to false.
                resultCopyFile = true;
                byte[] data = www.bytes;
                //下载的文件，应该是被全部删除的
                if (data.Length == 0)
                {
                    // Empty source data produces an empty file without calling writeBytesToFile.
                    File.Create(outfile).Dispose();
                } else 
                {
                    // Same cycling XOR as in CheckEnvironment: byte j uses key character j % key
                    // length.
                    if (XORKey != string.Empty)
                    {
                        int fileLength = data.Length;
                        for (int j = 0; j < fileLength; j++)
                        {
                            int keyIdx = (j % XORKey.Length);//key
                            data[j] = (byte)(data[j] ^ XORKey[keyIdx]);
                        }
                    }
                    if (!FileTool.writeBytesToFile(outfile, data, false))
                    {
                        resultCopyFile = false;
                        Util.LogError("拷贝文件出错,原因：写入错误" + outfile);
                        Util.PostOssWeb("CopyFileError", new string[] { "Error:", "写入错误", "file", outfile });
						ProjectManager.Instance.ShowPopBox(ProjectManager.Instance.GetLanguageString(29)
                            , string.Format(ProjectManager.Instance.GetLanguageString(41), outfile)
                            , true, () => { Util.QuitGame(); }, null, ProjectManager.Instance.GetLanguageString(31));
                        yield break;
                    }
                }
			}
	        // After every file is copied, the bar is set to full and one frame is waited before
	        // returning.
	        UpdateView.Instance.UpdateContentAndProgress(title, 1);
	        yield return new WaitForEndOfFrame();
		}

        /// <summary>
        /// Writes the text and returns the result. On failure it logs, reports the error and shows
        /// a quit popup, and callers stop their chain when it returns false.
        /// </summary>
        private bool WriteTextFiles(string path, string content)
        {
            if (!FileTool.WriteAllText(path, content))
            {
                Util.LogError("写文件出错,原因：写入错误");
                Util.PostOssWeb("WriteTextFiles", new string[] { "Error:", "写入错误", "Path", path });
                ProjectManager.Instance.ShowPopBox(ProjectManager.Instance.GetLanguageString(29)
                    , string.Format(ProjectManager.Instance.GetLanguageString(42), path)
                    , true, () => { Util.QuitGame(); }, null, ProjectManager.Instance.GetLanguageString(31));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rebuilds the data directory from the package. It deletes the directory, copies res1.data
        /// with XOR decoding, extracts it in place, deletes the archive and records the package
        /// version. Audit mode then goes to OnResourceInited; otherwise the server version is
        /// checked with MatchWebVersion.
        /// </summary>
        private IEnumerator DoCopyAndUnCompressRes(string version)
        {
            Util.PostOssWeb_StartProgress(30);
            RandomCallGarbageCode();
            FileTool.deleteDirectory(Util.DataPath, true);
            Debug.Log("资源加载...");
            UpdateView.Instance.UpdateDescribe(ProjectManager.Instance.GetLanguageString(5));
            UpdateView.Instance.UpdateContentAndProgress(ProjectManager.Instance.GetLanguageString(11), 0);
            yield return new WaitForEndOfFrame();
            List<string> infileList = new List<string>();
            List<string> outfileList = new List<string>();
            // The loop bounds give exactly one pair: res1.data in the package and res1.data in the
            // data directory.
            for (int i = 1; i <= 1; i++)
            {
                infileList.Add(Util.AppContentPath() + "res" + i + ".data");
                outfileList.Add(Util.DataPath + "res" + i + ".data");
            }
            // This copy applies AppConst.XORKey, unlike the plain copies of VersionCode.txt.
            yield return CopyFile(infileList, outfileList, ProjectManager.Instance.GetLanguageString(11), AppConst.XORKey);
            if (!resultCopyFile)
                yield break;
            Debug.Log("解压资源...");
            UpdateView.Instance.UpdateDescribe(ProjectManager.Instance.GetLanguageString(17));
            UpdateView.Instance.UpdateContentAndProgress(ProjectManager.Instance.GetLanguageString(18), 0);
            yield return new WaitForEndOfFrame();
            // The caller checks resultUnZip afterwards. A nonzero code has already triggered a
            // quit popup inside UnzipWithPath.
            yield return StartCoroutine(UnzipWithPath(outfileList, Util.DataPath, true));
            if (resultUnZip != 0)
                yield break;
            UpdateView.Instance.UpdateDescribe(ProjectManager.Instance.GetLanguageString(19));
            FileTool.deleteFile(outfileList);
            string isOpenWatch = GetServerConfig("IsOpenFileWatch");
            if (isOpenWatch == "1")
            {
                watcher.Start();
            }
            // The version is written only after extraction succeeds, so an interrupted unpack
            // leaves no VersionCode.txt and the next start treats it as a first run again.
            if (WriteTextFiles(Util.DataPath + "VersionCode.txt", version) == false)
                yield break;
            if (ProjectManager.Instance.IsAudit() == true)
            {
                OnResourceInited();
            }
            else
            {
                yield return StartCoroutine(MatchWebVersion(version));
            }
        }
        #region 解压缩操作...

		/// <summary>
        /// 解压功能(下载完成后解压ab包)
        /// </summary>
        private int resultUnZip = -1;
        /// <summary>
        /// Single-archive overload that forwards to the list version.
        /// </summary>
        public IEnumerator UnzipWithPath(string path, string dirPath, bool largeFile)
        {
            yield return UnzipWithPath(new List<string> { path }, dirPath, largeFile);
        }
        /// <summary>
        /// Extracts each archive with Un7zip.doExtract7z on a new thread, but waits for each thread
        /// to finish before starting the next, so archives are done one after another. The result
        /// goes into resultUnZip: 0 on success, otherwise the last nonzero code, with errPath
        /// naming that archive.
        /// </summary>
        public IEnumerator UnzipWithPath(List<string> pathList, string dirPath, bool largeFile)
        {
            // Reset before the empty-list check, so an empty list counts as success.
            resultUnZip = 0;
            if (pathList.Count == 0)
            {
				yield break;
            }
            int count = pathList.Count;
            int overCount = 0;
            int totalFiles = 0;
            // Each archive gets a one-element array so the extractor thread can write its file
            // count into a slot the coroutine also reads.
            int[][] progress = new int[count][];
            string errPath = string.Empty;
            Util.TLogWarning("before");
            for (int i = 0; i < count; i++)
            {
                FileTool.createDirectory(dirPath);
                progress[i] = new int[1] { 0 };
            }

            float showProgress = 0;
            // Total file count shared with the extractor; it stays 0 until the extractor reports
            // it.
            int[] totalFilesPtr = new[] { 0 };
            for (int loop = 0; loop < count; loop++)
            {
                string path = pathList[loop];
                int index = loop;
                bool isRun = true;
                // path and index are copied per iteration so each thread gets its own archive and
                // progress slot.
                var t = new System.Threading.Thread(new ParameterizedThreadStart((object o) =>
                {
                    var result = Un7zip.doExtract7z(path, dirPath, progress[index], totalFilesPtr);
                    if (result != 0)
                    {
                        resultUnZip = result;
                        errPath = path;
                    }
                    overCount++;
                    isRun = false;
                }));
                t.Priority = System.Threading.ThreadPriority.Highest;
                t.Start();
                // Polls once per frame while the current thread runs, summing the finished-file
                // counts of all archives.
                while (isRun)
                {
                    int curProgress = 0;
                    for (int i = 0; i < count; i++)
                    {
                        curProgress += progress[i][0];
                    }
                    // Until the total is known, showProgress stays where it is.
                    if (totalFiles == 0)
                    {
                        totalFiles = totalFilesPtr[0];
                        //正常是要直接返回的 ，但是游戏中显示进度问题 2017.1.7
                    }
                    else
                    {
                        float p = (float)curProgress / totalFiles;
                        if (showProgress < p)
                        {
                            showProgress = p;
                        }
                        else if (showProgress < 0.99f)
                        {
                            // When the real fraction stops rising, the bar still creeps forward by
                            // 0.001 / realRate, slower the higher it is, and stops at 0.99. For
                            // example, at 0.05 the step is 0.001; at 0.3 realRate is 3, giving
                            // about 0.00033; at 0.6 realRate is about 8.57, giving about 0.00012;
                            // at 0.95 realRate is 95, giving about 0.0000105.
                            float rate = 0.001f;
                            float realRate;
                            if (showProgress < 0.1f)
                            {
                                realRate = 1f;
                            }
                            else if (showProgress < 0.5f)
                            {
                                realRate = showProgress / 0.1f;
                            }
                            else if (showProgress < 0.67f)
                            {
                                realRate = showProgress / 0.07f;
                            }
                            else if (showProgress < 0.78f)
                            {
                                realRate = showProgress / 0.15f;
                            }
                            else if (showProgress < 0.93f)
                            {
                                realRate = showProgress / 0.05f;
                            }
                            else
                            {
                                realRate = showProgress / 0.01f;
                            }
                            rate = rate / realRate;
                            showProgress += rate;
                            if (showProgress > 0.99f)
                            {
                                showProgress = 0.99f;
                            }
                        }
                    }
                    UpdateView.Instance.UpdateContentAndProgress(ProjectManager.Instance.GetLanguageString(18), showProgress);
                    yield return new WaitForEndOfFrame();
                }
            }
            // Checked only after all archives have run. Any failure shows a quit popup with
            // errPath and the code.
            if (resultUnZip != 0)
            {
                Util.LogError("解压异常,错误码：" + resultUnZip);
                Util.PostOssWeb("UnzipError", new string[] { "ErrorCode", resultUnZip.ToString() });
                ProjectManager.Instance.ShowPopBox(ProjectManager.Instance.GetLanguageString(37), string.Format(ProjectManager.Instance.GetLanguageString(43), errPath, resultUnZip),
                    true, () => { Util.QuitGame(); }, null, ProjectManager.Instance.GetLanguageString(31));
            }
            Util.TLogWarning("end");

        }

        /// <summary>
        /// Looks only at the last character, so path must be non-empty.
        /// </summary>
        static bool IsDirectory(string path)
        {
            if (path[path.Length - 1] == '/')
                return true;
            return false;
        }
        #endregion

        //资源文件对象
        public class ResourceData
        {
            /// <summary>
            /// Path relative to the data directory; it is also the key in the dictionaries built by
            /// GetResourceDataByFile.
            /// </summary>
            public string mFileName;    //相对路径 加文件名字
            public string mU3dCode;     //U3D侧看到了对比码
            /// <summary>
            /// Expected byte count. Download results are compared against it, and it is added into
            /// downLoadTotalSize.
            /// </summary>
            public long mSize;          //总大小
            public string mMD5;          //文件md5 加密码
            public ResourceData(string fileName, string u3dCode, long size, string md5)
            {
                mFileName = fileName;
                mU3dCode = u3dCode;
                mSize = size;
                mMD5 = md5;
            }
            /// <summary>
            /// Copies all four fields from another entry.
            /// </summary>
            public void SetValue(ResourceData rd)
            {
                mFileName = rd.mFileName;
                mU3dCode = rd.mU3dCode;
                mSize = rd.mSize;
                mMD5 = rd.mMD5;
            }
            /// <summary>
            /// 判定文件和md5的接口
            /// </summary>
            /// <param name="rd">本地的文件资源</param>
            /// <returns></returns>
            public bool Equals(ResourceData rd)
            {
                // Treats two entries as equal when the comparison codes match, and otherwise when
                // the md5 strings match. An empty value on this side is never used for matching,
                // so two entries with both fields empty are unequal and the file is downloaded
                // again.
                if (this.mU3dCode != string.Empty && this.mU3dCode == rd.mU3dCode)
                {
                    return true;
                }
                else if (this.mMD5 != string.Empty && this.mMD5 == rd.mMD5)
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Rebuilds the files.txt line format: name|code|size|md5.
            /// </summary>
            public string description()
            {
                return mFileName + "|" + mU3dCode + "|" + mSize + "|" + mMD5;
            }
        }

        //路径文件对象
        public class ResourceFinder
        {
            /// <summary>
            /// Stores a file name key and a download path. Equals needs both to match, and
            /// description joins them with '|'.
            /// </summary>
            private string mFileKey;        // file keyword
            private string mPathValue;      // downLoad path

            public ResourceFinder(string fileName, string path)
            {
                this.mFileKey = fileName;
                this.mPathValue = path;
            }
            // file name
            public static string FinderName { get { return "finders.txt"; } }
            // 文件名key
            public string FileKey
            {
                get { return mFileKey; }
                set { mFileKey = value; }
            }
            // 下载路径
            public string PathValue
            {
                get { return mPathValue; }
                set { mPathValue = value; }
            }
            public void SetValue(ResourceFinder rf)
            {
                this.mFileKey = rf.mFileKey;
                this.mPathValue = rf.mPathValue;
            }

            public bool Equals(ResourceFinder rf)
            {
                return this.mFileKey == rf.FileKey && this.mPathValue == rf.PathValue;
            }

            public string description()
            {
                return this.mFileKey + "|" + this.mPathValue;
            }
        }

        /// <summary>
        /// 解析文件中单个资源的信息
        /// </summary>
        /// <param name="filesText"></param>
        /// <returns></returns>
        public static Dictionary<string, ResourceData> GetResourceDataByFile(string filesText)
        {
            // Parses files.txt text: lines split on '\n', fields on '|' as path|code|size with an
            // optional md5. For example, "lua/a.bytes|c1|1024|m1" becomes key lua/a.bytes with
            // size 1024. Null or empty text gives an empty dictionary, which callers treat as
            // having no local files.
            var resultDict = new Dictionary<string, ResourceData>();
            if (string.IsNullOrEmpty(filesText))
                return resultDict;
            string[] files = filesText.Split('\n');
            for (int i = 0; i < files.Length; i++)
            {
                // Blank lines, including the one after a trailing newline, are skipped.
                if (string.IsNullOrEmpty(files[i]))
                    continue;
                string[] keyValue = files[i].Split('|');
                string f = keyValue[0];
                // Trim on the code and md5 fields removes a trailing '\r' from CRLF files.
                string u3dCode = keyValue[1].Trim();
                long sz = long.Parse(keyValue[2]);

                string md5Str = string.Empty;
                if (keyValue.Length > 3)
                {
                    md5Str = keyValue[3].Trim();
                }
                ResourceData rd = new ResourceData(f, u3dCode, sz, md5Str);
                // A repeated path logs an error, and the later line replaces the earlier one.
                if (resultDict.ContainsKey(f))
                {
                    Util.LogError("files.txt有重复内容:" + f);
                    resultDict[f] = rd;
                }
                else
                {
                    resultDict.Add(f, rd);
                }
            }
            return resultDict;
        }

        /// <summary>
        /// After a network check, downloads the server files.txt for webVersion and builds the
        /// download list by comparing it with the local files.txt and badFiles. It then starts the
        /// batch, after a confirmation popup for one SDK type.
        /// </summary>
        private void OnCheckUpdate()
        {
            UpdateView.Instance.UpdateDescribe(ProjectManager.Instance.GetLanguageString(20));
            ProjectManager.Instance.CheckNetWork(() =>
            {
                Util.PostOssWeb_StartProgress(60);
                RandomCallGarbageCode();
                if (!AppConst.UpdateMode)
                {
                    OnResourceInited();
                    return;
                }
                GetWebUrlFileData(webUrl, webVersion + "/" + "files.txt", (string fileData) =>
                {
                    UpdateView.Instance.UpdateDescribe(ProjectManager.Instance.GetLanguageString(21));
                    string localfilesPath = Util.DataPath + "files.txt";
                    // A missing local list becomes null, which the parser turns into an empty
                    // dictionary, so every server entry counts as new.
                    string localFilesText = FileTool.isExistFile(localfilesPath) ? FileTool.readAllText(localfilesPath) : null;
                    if (AppConst.TestForceUpdate == true)
                    {
                        localFilesText = string.Empty;
                    }
                    var wwwFilesData = GetResourceDataByFile(fileData);
                    var localFilesData = GetResourceDataByFile(localFilesText);
                    var downList = new List<ResourceData>();
                    foreach (var rd in wwwFilesData)
                    {
                        // Entries whose path resolves outside the data directory are logged and
                        // left out of the download.
                        if (!IsInsideDataPath(rd.Value.mFileName))
                        {
                            Util.LogError("files.txt路径无效:" + rd.Value.mFileName);
                            continue;
                        }
                        // A file is queued when it has no local entry, when Equals finds no match
                        // on code or md5, or when GetLocalBadFiles flagged it.
                        string localFilePath = Util.DataPath + rd.Value.mFileName;
                        //需要重新下载的情况
                        bool hasDownReason = (!localFilesData.ContainsKey(rd.Key)) || !rd.Value.Equals(localFilesData[rd.Key]) || badFiles.Contains(rd.Key);
                        if (hasDownReason)
                        {
                            downList.Add(rd.Value);
                            downLoadTotalSize += rd.Value.mSize;
                            // The stale local copy is deleted as soon as the file is queued.
                            FileTool.deleteFile(localFilePath);
                        }
                    }

                    Util.Log("当前需要下载的资源大小==>" + Util.ConverToSizeUnit(downLoadTotalSize));

                    // For that SDK type, and only when something needs downloading, a popup shows
                    // the size: confirming starts the batch and cancelling quits. Every other case
                    // starts right away.
                    if (ProjectManager.Instance.m_PlatformBridgeManager.m_SDKType == EnSDKType.enSDKType_Funcell && downLoadTotalSize > 0)
                    {
                        Util.Log("进入资源下载1");
                        string title = ProjectManager.Instance.GetLanguageString(29);
                        //区分SDK
                        Util.Log("进入资源下载2=>" + ProjectManager.Instance.GetLanguageString(54));
                        // Regex.Unescape turns escape sequences such as \n inside the localized
                        // text into real characters.
                        string info = System.Text.RegularExpressions.Regex.Unescape(string.Format(ProjectManager.Instance.GetLanguageString(52), Util.ConverToSizeUnit(downLoadTotalSize)));
                        Util.Log("进入资源下载3=>" + string.Format(ProjectManager.Instance.GetLanguageString(52), Util.ConverToSizeUnit(downLoadTotalSize)));
                        Util.Log("进入资源下载4=>" + string.Format(ProjectManager.Instance.GetLanguageString(52), Util.ConverToSizeUnit(downLoadTotalSize)));
                        string okText = ProjectManager.Instance.GetLanguageString(7);
                        Util.Log("进入资源下载5=>" + okText);
                        string cancelText = ProjectManager.Instance.GetLanguageString(31);
                        Util.Log("进入了资源下载提示=>" + cancelText);

                        ProjectManager.Instance.ShowPopBox(title, info, false,
                            () =>
                            {
                                Util.Log("开始资源下载");
                                UpdateView.Instance.UpdateDescribe(ProjectManager.Instance.GetLanguageString(13) + "0" + "/" + Util.ConverToSizeUnit(downLoadTotalSize));
                                needDownloadFiles.Clear();
                                OnStartDownLoadFiles(downList, fileData);
                            },
                            () => { Util.QuitGame(); }, okText, cancelText);
                    }
                    else
                    {
                        // The first line shows two thirds of the total; for example, 30,000,000
                        // bytes shows as 20,000,000. Update overwrites it with the full total once
                        // the download runs.
                        UpdateView.Instance.UpdateDescribe(ProjectManager.Instance.GetLanguageString(13) + "0" + "/" + Util.ConverToSizeUnit(downLoadTotalSize * 2 / 3));
                        needDownloadFiles.Clear();
                        OnStartDownLoadFiles(downList, fileData);
                    }
                }, ProjectManager.Instance.GetLanguageString(44), false, true, false);
            });
        }

        /// <summary>
        /// Resolves the joined path and requires it to start with the data directory plus a
        /// separator. For example, with data path /data/app/, "../etc/x" resolves to /data/etc/x
        /// and is rejected. An empty path, or one that makes GetFullPath throw, returns false.
        /// </summary>
        private static bool IsInsideDataPath(string relativePath)
        {
            if (string.IsNullOrEmpty(relativePath))
                return false;
            try
            {
                string dataPath = Util.DataPath ?? string.Empty;
                // An empty data path resolves against the current directory. The trailing
                // separator stops /data/app2/x from matching the base /data/app.
                string baseDir = Path.GetFullPath(dataPath == string.Empty ? "." : dataPath)
                    .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string fullPath = Path.GetFullPath(dataPath + relativePath);
                return fullPath.StartsWith(baseDir, StringComparison.Ordinal);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Appends one line, but only to a file that already exists.
        /// </summary>
        private static void appendTextToFile(string path, string content)
        {
            if (!File.Exists(path))
                return;
            StreamWriter sr = File.AppendText(path);
            sr.WriteLine(content);
            sr.Flush();
            sr.Close();
            sr.Dispose();
        }

        private void OnStartDownLoadFiles(List<ResourceData> downList, string fileData)
        {
            // Set before the coroutine starts so that Update starts drawing speed and size right
            // away.
            isDownLoading = true;
            try
            {
                StartCoroutine(DoStartDownLoadFiles(downList, fileData));
            }
            catch
            {
                ProjectManager.Instance.ShowPopBox(ProjectManager.Instance.GetLanguageString(45)
                    , ProjectManager.Instance.GetLanguageString(46)
                    , true, () => { Util.QuitGame(); }, null, ProjectManager.Instance.GetLanguageString(31));
            }
        }

        /// <summary>
        /// Queues every listed file with the thread manager, never more than UpdateThreadNum in
        /// flight at once, then waits until all have passed their checks. After that it saves the
        /// server files.txt and either asks for a restart (when a DLL was updated) or goes on to
        /// OnResourceInited.
        /// </summary>
        private IEnumerator DoStartDownLoadFiles(List<ResourceData> downList, string fileData)
        {
            Debug.Log("====================开始下载资源=====================");
            SDKUtil.SendMsg2SDK(enSDKOperateType.enOperateType_InstallStart);
            //背包资源完好，不需要验证和重新下载
            isMatchMd5 = (GetServerConfig("NoMatchMd5") != "1");
            // Set when any queued path contains Assembly-CSharp.dll. Such a batch ends in a
            // restart popup instead of loading Lua.
            bool hasDllFile = false;
            // Names are recorded before downloading starts, so a batch that is cut off still gets
            // those files checked on the next start.
            RecordUpdateFile(downList);
            for (int i = 0; i < downList.Count; i++)
            {
                ResourceData rData = downList[i];
                if (rData.mFileName.Contains("Assembly-CSharp.dll"))
                    hasDllFile = true;
                string filePath = rData.mFileName;
                // Creates the parent folders of nested paths, such as lua/ for lua/a.bytes, before
                // the download thread writes the file.
                if (filePath.Contains("/"))
                {
                    string foldPath = filePath.Substring(0, filePath.LastIndexOf("/"));
                    FileTool.createDirectory(Util.DataPath + foldPath);
                } 
                // The main URL is used first. The backup URL, if configured, is used by some
                // retries in OnThreadCompleted.
                string url = webUrl + webVersion + "/" + rData.mFileName;    //文件下载的路径

                string url_bak = string.Empty;
                if(webUrl_Bak != string.Empty)
                {
                    url_bak = webUrl_Bak + webVersion + "/" + rData.mFileName;   //第2个下载路径配置
                }
                string ipurl = ipUrl + webVersion + "/" + rData.mFileName;  //第3个下载路径配置：本地直接IP地址

				string tofile = Util.DataPath + rData.mFileName;    //本地储存路径
                // Add throws on a duplicate key. GetResourceDataByFile keeps one entry per path,
                // so each local path is queued once per batch.
                needDownloadFiles.Add(tofile, new DownLoadInfo(url, url_bak, ipurl, tofile, rData));
                BeginDownload(url, tofile, 0);
                // Throttle: with UpdateThreadNum 4, for example, the fifth file is queued only
                // after one of the first four leaves needDownloadFiles.
                while (needDownloadFiles.Count >= AppConst.UpdateThreadNum)
                {
                    yield return new WaitForEndOfFrame();  //多线程下载是否成功，没有成功会在里面线无限次数重新下载
                }
            }
            // Failed files are queued again inside OnThreadCompleted and stay in the dictionary,
            // so this wait lasts until every file finally succeeds.
            while (needDownloadFiles.Count > 0)
            {
                yield return new WaitForEndOfFrame();
            }

            yield return new WaitForEndOfFrame();
            // The server list is written only after every file succeeded. An interrupted run keeps
            // the old list, so the next start detects the same differences again.
            if (!WriteTextFiles(Util.DataPath + "files.txt", fileData))
                yield break;

            if (hasDllFile)
            {
                // Download display stops, the bar is filled, and the popup's action restarts the
                // game through DoGameRestart(3). OnResourceInited is not called, so
                // VersionCode.txt keeps the old version until a later run.
                isDownLoading = false;
                UpdateView.Instance.UpdateDescribe(ProjectManager.Instance.GetLanguageString(13) + Util.ConverToSizeUnit(downLoadTotalSize * 2 / 3) + "/" + Util.ConverToSizeUnit(downLoadTotalSize * 2 / 3));
                UpdateView.Instance.UpdateContentAndProgress(ProjectManager.Instance.GetLanguageString(11), 1);
                ProjectManager.Instance.ShowPopBox(ProjectManager.Instance.GetLanguageString(53)
                    , ProjectManager.Instance.GetLanguageString(51)
                    , true, () => { LuaHelper.GetPlatformBridgeManager().DoGameRestart(3); }
                    , null, ProjectManager.Instance.GetLanguageString(52));
                yield break;
            }
            OnResourceInited(); //执行加载lua

            Util.Log("韩国版大资源下载事件统计触发");
            SDKUtil.SendMsg2SDK(enSDKOperateType.enOperateType_InstallFinish);
        }

        /// <summary>
        /// Sends an "UpdateDownload" event with URL, target path and error count to the thread
        /// manager. Its notifications come back through OnThreadCompleted.
        /// </summary>
        private void BeginDownload(string url, string file, int errNum)
        {
            object[] param = new object[] { url, file, errNum };
            ThreadEvent ev = new ThreadEvent();
            ev.Key = "UpdateDownload";
            ev.evParams.AddRange(param);
            ev.callBackFunc = OnThreadCompleted;
            LuaHelper.GetThreadManager().AddEvent(ev);
        }
        /// <summary>
        /// Handles notifications from the download threads, keyed by local file path. Notifications
        /// for paths no longer in needDownloadFiles are ignored.
        /// </summary>
        private void OnThreadCompleted(NotiData data)
        {
            switch (data.evName)
            {
                // Progress updates keep both the latest byte count and the highest one seen; the
                // highest feeds the display through GetDownLoadIngSize.
                case "UpdateProgress":
                    string progressFile = data.evParam[0].ToString();
                    if (needDownloadFiles.ContainsKey(progressFile))
                    {
                        DownLoadInfo downLoadInfo = needDownloadFiles[progressFile];
                        downLoadInfo.BytesReceived = (long)data.evParam[1];
                        if (downLoadInfo.BytesReceived > downLoadInfo.MaxBytesReceived)
                            downLoadInfo.MaxBytesReceived = downLoadInfo.BytesReceived;
                    }
                    break;
                // On completion the file is checked in order: transfer error or cancellation,
                // received bytes against the listed size, and received bytes against the size on
                // disk. For example, listed 1024 with 1000 received is a failure.
                case "UpdateDownload":
                    string downloadedFile = data.evParam[0].ToString();
                    System.ComponentModel.AsyncCompletedEventArgs e = (System.ComponentModel.AsyncCompletedEventArgs)data.evParam[1];
                    if (needDownloadFiles.ContainsKey(downloadedFile))
                    {
                        DownLoadInfo downLoadInfo = needDownloadFiles[downloadedFile];
                        bool isError = false;
                        if (e.Error != null || e.Cancelled || downLoadInfo.RData.mSize != downLoadInfo.BytesReceived ||     //协程失败 文件大小不符合预期
                            downLoadInfo.BytesReceived != FileTool.getFileSize(downLoadInfo.FileName))  //保存到本地的路径跟实际不一样
                        {
                            Debug.Log(string.Format("文件{0}载失败Error={1},Cancelled={2},正确的文件大小={3},实际接收的大小={4},保存的文件大小={5}",
                                downLoadInfo.Url, e.Error == null ? "null" : e.Error.Message, e.Cancelled, downLoadInfo.RData.mSize, downLoadInfo.BytesReceived, FileTool.getFileSize(downLoadInfo.FileName)));
                            isError = true;
                        }
                        else if (isMatchMd5 && downLoadInfo.Md5MatchCount == 0)
                        {
                            //复制文件完成（为了下载重要，可以开启md5匹配和更多次数的重试，防止万一）
                            string md5 = Util.md5file(downLoadInfo.FileName);
                            // The md5 check runs only when isMatchMd5 is on and this file has had
                            // no md5 mismatch yet. An empty md5 result counts as a pass. After one
                            // mismatch Md5MatchCount is 1, so later attempts skip the check.
                            if (md5 != string.Empty && !string.Equals(md5, downLoadInfo.RData.mMD5))
                            {
                                isError = true;
                                downLoadInfo.Md5MatchCount++;
                            }
                        }
                        if (isError)
                        {
                            Debug.Log("文件下载失败:" + downLoadInfo.Url);
                            // The bad file is deleted, and the download restarts with the
                            // incremented error count.
                            downLoadInfo.ErrNum++;
                            FileTool.deleteFile(downLoadInfo.FileName);
                            //应急措施，多是乘机商发布热点,建议不要
                            if (downLoadInfo.Url_bak == string.Empty || downLoadInfo.ErrNum / 5 % 2 == 0)
                            {
                                // ErrNum / 5 % 2 chooses the host: error counts 1–4 use the main
                                // URL, 5–9 the backup, 10–14 the main one again, and so on.
                                // Without a backup URL every retry uses the main URL.
                                BeginDownload(downLoadInfo.Url, downLoadInfo.FileName, downLoadInfo.ErrNum);
                            }
                            else
                            {
                                BeginDownload(downLoadInfo.Url_bak, downLoadInfo.FileName, downLoadInfo.ErrNum);
                            }
                        }
                        else
                        {
                            // The size is added to the finished total in the same step the entry
                            // is removed, so GetDownLoadIngSize never counts the file twice.
                            currentDownLoadSize += downLoadInfo.BytesReceived;
                            needDownloadFiles.Remove(downloadedFile);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Appends each queued name not already found in the current text of update_files.txt. It
        /// does nothing when that file does not exist.
        /// </summary>
        private void RecordUpdateFile(List<ResourceData> downList)
        {
            string path = Util.DataPath + updateFilesFileName;
            if (!File.Exists(path))
                return;
            string content = File.ReadAllText(path);
            StreamWriter sr = File.AppendText(path);
            foreach (var rd in downList)
            {
                if (content.Contains(rd.mFileName))
                    continue;
                sr.WriteLine(rd.mFileName);
            }
            sr.Flush();
            sr.Close();
            sr.Dispose();
        }

        /// <summary>
        /// Sums the highest byte count of each file still in flight, so the total never drops when
        /// a retry restarts a file from zero.
        /// </summary>
        private long GetDownLoadIngSize()
        {
            long downLoadSize = 0;
            foreach (var d in needDownloadFiles)
            {
                downLoadSize += d.Value.MaxBytesReceived;
            }
            return downLoadSize;
        }
        protected class DownLoadInfo
        {
            public string Url;
            public string Url_bak;
            public string Url_Ip;
            public string FileName;
            /// <summary>
            /// Latest bytes reported for the current attempt. The completion check compares it with
            /// RData.mSize.
            /// </summary>
            public long BytesReceived;
            public long MaxBytesReceived;
            /// <summary>
            /// Number of failed attempts; it decides between the main and backup URL.
            /// </summary>
            public int ErrNum;
            public ResourceData RData;
            /// <summary>
            /// Becomes 1 after the first md5 mismatch, which turns the md5 check off for this file.
            /// </summary>
            public int Md5MatchCount;
            public DownLoadInfo(string url, string url_bak, string ipUrl, string fileName, ResourceData rData)
            {
                this.Url = url;
                this.Url_bak = url_bak;
                this.Url_Ip = ipUrl;
                this.FileName = fileName;
                this.RData = rData;
            }
        }

        /// <summary>
        /// Finishes the resource stage: records the server version, stops the download display, and
        /// initializes the resource manager (except in DebugMode) before OnInitialize runs.
        /// </summary>
        public void OnResourceInited()
        {
            Util.PostOssWeb_StartProgress(70);
            RandomCallGarbageCode();
            UpdateView.Instance.SetProgressAndContentState(false);
            // The version file is written only for a real server version. If the write fails, the
            // chain stops with the quit popup from WriteTextFiles.
            if (webVersion != string.Empty && webVersion != "0")
            {
                UpdateView.Instance.UpdateDescribe(ProjectManager.Instance.GetLanguageString(22));
                UpdateView.Instance.UpdateResVersionCode(webVersion);
                string path = Util.DataPath + "VersionCode.txt";
                if (WriteTextFiles(path, webVersion) == false)
                    return;
            }
            isDownLoading = false;
            // Clears the speed samples so a later batch starts its 5-second window fresh.
            downloadStep.Clear();
            UpdateView.Instance.UpdateDescribe(ProjectManager.Instance.GetLanguageString(23));
            if (!AppConst.DebugMode)
            {
                LuaHelper.GetResManager().Initialize("StreamingAssets", delegate ()
                {
                    Debug.Log("Res Initialize OK!!!");
                    StartCoroutine(OnInitialize());
                });
            }
            else
            {
                Debug.Log("Initialize OK!!!");
                StartCoroutine(OnInitialize());
            }
        }

        public override void LaunchInitialize()
        {
        }
        private IEnumerator OnInitialize()
        {
            Util.PostOssWeb_StartProgress(80);
            RandomCallGarbageCode();
            UpdateView.Instance.UpdateDescribe(ProjectManager.Instance.GetLanguageString(2));
            UpdateView.Instance.SetProgressAndContentState(false);
            yield return new WaitForEndOfFrame();
            // ProjectManager runs its own launch step before control passes to Lua.
            ProjectManager.Instance.OnLaunchInitialize();
            OnInitOK(false);
        }
        /// <summary>
        /// Last step: sends the pre-update Lua text (if any) to Game.OnPreUpdateLua, then calls
        /// Game.OnInitOK.
        /// </summary>
        public void OnInitOK(bool isRedoLua = false)
        {
            Util.PostOssWeb_StartProgress(100);
            RandomCallGarbageCode();
            bool isExtractResource = false; //是否解压拷贝新首包中的资源
            bool isMatchVersion = false;    //是否匹倨服务器的版本 没用的命名
            bool isUpdateApp = false;
            // Each call ends with isExtractResource and isUpdateApp true and isMatchVersion false,
            // whatever happened earlier.
            isExtractResource = true;
            isUpdateApp = true;
            if (CallLuaString != string.Empty)
            {
                // Sent at most once: the string is emptied right after the call.
                Util.CallMethod("Game", "OnPreUpdateLua", CallLuaString);
                CallLuaString = string.Empty;
            }
            Util.CallMethod("Game", "OnInitOK", isExtractResource, isMatchVersion, isUpdateApp, isRedoLua);
        }
        /// <summary>
        /// Logs as an error only when AppConst.TestLog is on.
        /// </summary>
        private void Test_LogError(System.Object message)
        {
            if (AppConst.TestLog == false)
                return;
            Debug.LogError(message);
        }
        /// <summary>
        /// Logs as a warning only when AppConst.TestLog is on.
        /// </summary>
        private void Test_LogWarning(System.Object message)
        {
            if (AppConst.TestLog == false)
                return;
            Debug.LogWarning(message);
        }

		//协议相关
        public string GetServerData(int index, string key)
        {
			// Forwards index and key to ProjectManager.
			return ProjectManager.Instance.GetServerData(index, key);
        }
		//获取本地服务器作用的文件的网址
		public string GetWebUrl()
		{
			// Forwards to ProjectManager's GetWebUrl.
			return ProjectManager.Instance.GetWebUrl ();
		}
    }
}
