// Stand-in for the app's Android activity (UnityPlayer.currentActivity): answers from this machine, records every call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class AndroidActivityStandIn
    {
        public const string ActivityClass = "com.unity3d.player.UnityPlayerActivity";
        const string PackageManagerClass = "android.content.pm.PackageManager";

        /// <summary>Every method called on the activity and the objects it hands out, as "name(arg, arg)".</summary>
        public static readonly List<string> Calls = new List<string>();

        /// <summary>Answer by method name, used before the built-in one (e.g. Answers["GetUrlParam"]).</summary>
        public static readonly Dictionary<string, string> Answers = new Dictionary<string, string>();

        /// <summary>Text copied through copyText2Clipboard, kept in memory.</summary>
        public static string Clipboard;

        /// <summary>The object name given by InitPlatformBridge: where the activity's messages go.</summary>
        public static string CallbackObject;

        /// <summary>
        /// What the activity sends back: calls the method by name on the object InitPlatformBridge named.
        /// </summary>
        public static bool UnitySendMessage(string methodName, string message)
        {
            GameObject target = GameObject.Find(CallbackObject);
            if (target == null)
            {
                return false;
            }
            target.SendMessage(methodName, message);
            return true;
        }

        internal static object GetStatic(string className, string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
            {
                return new AndroidJavaObject(ActivityClass);
            }
            return null;
        }

        internal static object Invoke(string className, string methodName, object[] args)
        {
            lock (Calls)
            {
                Calls.Add(methodName + "(" + string.Join(", ", args) + ")");
                string answer;
                if (Answers.TryGetValue(methodName, out answer))
                {
                    return answer;
                }
            }
            switch (methodName)
            {
                case "InitPlatformBridge":
                    CallbackObject = (string)args[0];
                    return null;
                case "OSVersion":
                    return RuntimeInformation.OSDescription;
                case "GetDeviceUniqueId":
                    return ReadLine("/etc/machine-id") ?? Environment.MachineName;
                case "getDeviceBrand":
                    return ReadLine("/sys/devices/virtual/dmi/id/sys_vendor") ?? "unknown";
                case "copyText2Clipboard":
                    Clipboard = (string)args[0];
                    return null;
                case "getPackageManager":
                    return new AndroidJavaObject(PackageManagerClass);
                case "isNotchScreen":
                case "SendEmail":
                    // A desktop screen has no notch, and no mail app is here to take the mail.
                    return false;
                case "Adjust_ID":
                case "IDfa":
                case "getDeeplinkUrl":
                case "GetUrlParam":
                    // No tracker, advertising service or launching link on this machine.
                    return string.Empty;
            }
            // getLaunchIntentForPackage: no app is installed; the rest only get recorded.
            return null;
        }

        static string ReadLine(string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }
            string text = File.ReadAllText(path).Trim();
            return text.Length > 0 ? text : null;
        }
    }
}
