// Stand-in for the voice chat SDK's context (TencentMobileGaming): keeps init/room state, completions are raised on Poll().
using System;
using System.Collections.Generic;
using System.Text;

namespace TencentMobileGaming
{
    public delegate void QAVEnterRoomComplete(int result, string error_info);
    public delegate void QAVExitRoomComplete();
    public delegate void QAVRoomDisconnect(int result, string error_info);
    public delegate void QAVEndpointsUpdateInfo(int eventID, int count, string[] openIdList);
    public delegate void QAVOnRoomTypeChangedEvent(int roomtype);
    public delegate void QAVAudioRouteChangeCallback(int code);

    public enum ITMGRoomType
    {
        Fluency = 1,
        Standard = 2,
        HighQuality = 3,
    }

    /// <summary>
    /// These room and audio control classes are empty in this stub, so they offer no room or audio
    /// methods.
    /// </summary>
    public abstract class ITMGRoom { }
    public abstract class ITMGAudioCtrl { }
    public abstract class ITMGAudioEffectCtrl { }
    public class QAVRoom : ITMGRoom { }
    public class QAVAudioCtrl : ITMGAudioCtrl { }
    public class QAVAudioEffectCtrl : ITMGAudioEffectCtrl { }

    public abstract class ITMGContext
    {
        public static int LOG_LEVEL_NONE = 0;
        public static int LOG_LEVEL_ERROR = 1;
        public static int LOG_LEVEL_INFO = 2;
        public static int LOG_LEVEL_DEBUG = 3;
        public static int LOG_LEVEL_VERBOSE = 4;
        public static int EVENT_ID_ENDPOINT_ENTER = 1;
        public static int EVENT_ID_ENDPOINT_EXIT = 2;
        public static int EVENT_ID_ENDPOINT_HAS_CAMERA_VIDEO = 3;
        public static int EVENT_ID_ENDPOINT_NO_CAMERA_VIDEO = 4;
        public static int EVENT_ID_ENDPOINT_HAS_AUDIO = 5;
        public static int EVENT_ID_ENDPOINT_NO_AUDIO = 6;

        public static ITMGContext GetInstance()
        {
            return QAVContext.GetInstance();
        }

        public abstract event QAVEnterRoomComplete OnEnterRoomCompleteEvent;
        public abstract event QAVExitRoomComplete OnExitRoomCompleteEvent;
        public abstract event QAVRoomDisconnect OnRoomDisconnectEvent;
        public abstract event QAVEndpointsUpdateInfo OnEndpointsUpdateInfoEvent;
        public abstract event QAVOnRoomTypeChangedEvent OnRoomTypeChangedEvent;

        public abstract int Poll();
        public abstract int Pause();
        public abstract int Resume();
        public abstract string GetSDKVersion();
        public abstract void SetAppVersion(string appVersion);
        public abstract void SetLogLevel(int logLevel, bool bEncrypt, bool bDiagnoseLog);
        public abstract void SetLogPath(string logPath);
        public abstract int Init(string appId, string openId);
        public abstract int Uninit();
        public abstract bool IsRoomEntered();
        public abstract int EnterRoom(string roomId, ITMGRoomType roomType, byte[] authBuffer);
        public abstract int EnterTeamRoom(string roomId, ITMGRoomType roomType, byte[] authBuffer, int relation, int appId);
        public abstract int ExitRoom();
        public abstract ITMGRoom GetRoom();
        public abstract ITMGAudioCtrl GetAudioCtrl();
        public abstract ITMGAudioEffectCtrl GetAudioEffectCtrl();
        public abstract ITMGPTT GetPttCtrl();
        public abstract int SetTestEnv(bool env);
        public abstract int SetRecvMixStreamCount(int count);
    }

    public class QAVContext : ITMGContext
    {
        public const int OK = 0;
        public const int ErrState = 1003;
        public const int ErrParam = 1004;
        public const int ErrAuth = 7015;

        static QAVContext instance;
        readonly Queue<Action> pending = new Queue<Action>();
        readonly QAVRoom room = new QAVRoom();
        readonly QAVAudioCtrl audioCtrl = new QAVAudioCtrl();
        readonly QAVAudioEffectCtrl effectCtrl = new QAVAudioEffectCtrl();
        bool inited, paused, entering, inRoom;
        string appId, appVersion, logPath, roomId;
        int logLevel, recvMixStreamCount = 6;
        bool testEnv;
        ITMGRoomType roomType;

        public string mOpenID;

        public override event QAVEnterRoomComplete OnEnterRoomCompleteEvent;
        public override event QAVExitRoomComplete OnExitRoomCompleteEvent;
        public override event QAVRoomDisconnect OnRoomDisconnectEvent;
        public override event QAVEndpointsUpdateInfo OnEndpointsUpdateInfoEvent;
        public override event QAVOnRoomTypeChangedEvent OnRoomTypeChangedEvent;

        public static new QAVContext GetInstance()
        {
            if (instance == null)
            {
                instance = new QAVContext();
            }
            return instance;
        }

        internal void Post(Action a)
        {
            lock (pending)
            {
                pending.Enqueue(a);
            }
        }

        public override int Poll()
        {
            if (paused)
            {
                return OK;
            }
            List<Action> run;
            lock (pending)
            {
                run = new List<Action>(pending);
                pending.Clear();
            }
            foreach (Action a in run)
            {
                a();
            }
            return OK;
        }

        public override int Pause()
        {
            paused = true;
            return OK;
        }

        public override int Resume()
        {
            paused = false;
            return OK;
        }

        public override string GetSDKVersion()
        {
            // Returns a fixed string, not the version reported by the real SDK.
            return "GME stand-in 1.0";
        }

        public override void SetAppVersion(string appVersion)
        {
            this.appVersion = appVersion;
        }

        /// <summary>
        /// Only the level is kept; the encryption and diagnostic log flags are ignored in this
        /// stub.
        /// </summary>
        public override void SetLogLevel(int logLevel, bool bEncrypt, bool bDiagnoseLog)
        {
            this.logLevel = logLevel;
        }

        public override void SetLogPath(string logPath)
        {
            this.logPath = logPath;
        }

        public override int Init(string appId, string openId)
        {
            if (string.IsNullOrEmpty(appId) || string.IsNullOrEmpty(openId))
            {
                return ErrParam;
            }
            this.appId = appId;
            mOpenID = openId;
            inited = true;
            return OK;
        }

        public override int Uninit()
        {
            if (inRoom)
            {
                QAVRoomDisconnect d = OnRoomDisconnectEvent;
                Post(() => d?.Invoke(ErrState, "context uninitialised"));
            }
            inited = inRoom = entering = false;
            return OK;
        }

        public override bool IsRoomEntered()
        {
            return inRoom;
        }

        /// <summary>
        /// No server is contacted. The buffer is accepted only if it splits on ':' into four parts
        /// whose first three equal the app ID from Init, this room ID and the open ID, as
        /// QAVAuthBuffer.GenAuthBuffer lays them out. The signature part is never checked. The
        /// result and the local user's enter event arrive on the next Poll.
        /// </summary>
        public override int EnterRoom(string roomId, ITMGRoomType roomType, byte[] authBuffer)
        {
            if (!inited || inRoom || entering)
            {
                return ErrState;
            }
            if (string.IsNullOrEmpty(roomId) || authBuffer == null || authBuffer.Length == 0)
            {
                return ErrParam;
            }
            entering = true;
            string[] auth = Encoding.UTF8.GetString(authBuffer).Split(':');
            bool ok = auth.Length == 4 && auth[0] == appId && auth[1] == roomId && auth[2] == mOpenID;
            Post(() =>
            {
                entering = false;
                inRoom = ok;
                if (ok)
                {
                    this.roomId = roomId;
                    this.roomType = roomType;
                }
                OnEnterRoomCompleteEvent?.Invoke(ok ? OK : ErrAuth, ok ? "" : "auth buffer does not match app, room or user");
                if (ok)
                {
                    OnEndpointsUpdateInfoEvent?.Invoke(EVENT_ID_ENDPOINT_ENTER, 1, new string[] { mOpenID });
                }
            });
            return OK;
        }

        /// <summary>
        /// relation and appId are ignored, so a team room is entered exactly like a normal one.
        /// </summary>
        public override int EnterTeamRoom(string roomId, ITMGRoomType roomType, byte[] authBuffer, int relation, int appId)
        {
            return EnterRoom(roomId, roomType, authBuffer);
        }

        public override int ExitRoom()
        {
            if (!inRoom)
            {
                return ErrState;
            }
            inRoom = false;
            roomId = null;
            Post(() => OnExitRoomCompleteEvent?.Invoke());
            return OK;
        }

        public override ITMGRoom GetRoom()
        {
            return room;
        }

        public QAVRoom GetRoomInner()
        {
            return room;
        }

        public override ITMGAudioCtrl GetAudioCtrl()
        {
            return audioCtrl;
        }

        public QAVAudioCtrl GetAudioCtrlInner()
        {
            return audioCtrl;
        }

        public override ITMGAudioEffectCtrl GetAudioEffectCtrl()
        {
            return effectCtrl;
        }

        public QAVAudioEffectCtrl GetAudioEffectCtrlInner()
        {
            return effectCtrl;
        }

        public override ITMGPTT GetPttCtrl()
        {
            return ITMGPTT.GetInstance();
        }

        /// <summary>
        /// The flag is only stored and changes nothing else in this stub.
        /// </summary>
        public override int SetTestEnv(bool env)
        {
            testEnv = env;
            return OK;
        }

        public override int SetRecvMixStreamCount(int count)
        {
            if (count < 1)
            {
                return ErrParam;
            }
            recvMixStreamCount = count;
            return OK;
        }
    }
}
