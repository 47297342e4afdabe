using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

namespace LuaFramework
{
    public class Util
    {
        /// <summary>
        /// Writable folder of the downloaded and unpacked resources, ending with "/".
        /// </summary>
        public static string DataPath
        {
            get { return Application.persistentDataPath + "/game/"; }
        }

        /// <summary>
        /// URL (for WWW) of the files shipped inside the app package, ending with "/".
        /// </summary>
        public static string AppContentPath()
        {
            return "file://" + Application.streamingAssetsPath + "/";
        }

        public static bool NetAvailable
        {
            get { return Application.internetReachability != NetworkReachability.NotReachable; }
        }

        public static void QuitGame()
        {
            Log("QuitGame");
            Application.Quit();
        }

        /// <summary>
        /// Calls the Lua function module.func; null when Lua is not up.
        /// </summary>
        public static object[] CallMethod(string module, string func, params object[] args)
        {
            LuaManager luaMgr = ProjectManager.Instance == null ? null : ProjectManager.Instance.m_LuaManager;
            if (luaMgr == null)
            {
                return null;
            }
            return luaMgr.CallFunction(module + "." + func, args);
        }

        public static void SaveStrInLocal(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
            PlayerPrefs.Save();
        }

        public static string LoadStrInLocal(string key, string defaultValue)
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }

        public static bool LoadBoolLocal(string key, bool defaultValue)
        {
            string value = PlayerPrefs.GetString(key, string.Empty);
            if (value == string.Empty)
            {
                return defaultValue;
            }
            return value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        public static string md5(string source)
        {
            return ToHex(MD5.HashData(Encoding.UTF8.GetBytes(source)));
        }

        /// <summary>
        /// md5 of a file's bytes; empty when it cannot be read.
        /// </summary>
        public static string md5file(string file)
        {
            try
            {
                using (FileStream fs = File.OpenRead(file))
                {
                    return ToHex(MD5.HashData(fs));
                }
            }
            catch (Exception e)
            {
                LogError("md5file() fail: " + e.Message);
                return string.Empty;
            }
        }

        private static string ToHex(byte[] hash)
        {
            return Convert.ToHexString(hash).ToLowerInvariant();
        }

        /// <summary>
        /// Bytes as B, KB, MB or GB (two decimals above B).
        /// </summary>
        public static string ConverToSizeUnit(long size)
        {
            string[] units = { "KB", "MB", "GB" };
            if (size < 1024)
            {
                return size + "B";
            }
            double value = size;
            int unit = -1;
            while (value >= 1024 && unit < units.Length - 1)
            {
                value /= 1024;
                unit++;
            }
            return value.ToString("0.00") + units[unit];
        }

        public static void SetParentAndToLocal(Transform child, Transform parent)
        {
            child.SetParent(parent, false);
            child.localPosition = Vector3.zero;
            child.localRotation = Quaternion.identity;
            child.localScale = Vector3.one;
        }

        public static Material CreateMaterial(string shaderName)
        {
            return new Material(Shader.Find(shaderName));
        }

        public static void Log(string str)
        {
            Debug.Log(str);
        }

        public static void LogError(string str)
        {
            Debug.LogError(str);
        }

        /// <summary>
        /// Time-stamped log lines, used where the order in time matters (messages, unpacking).
        /// </summary>
        public static void TLog(string str)
        {
            Debug.Log(DateTime.Now.ToString("HH:mm:ss.fff ") + str);
        }

        public static void TLogWarning(string str)
        {
            Debug.LogWarning(DateTime.Now.ToString("HH:mm:ss.fff ") + str);
        }

        /// <summary>
        /// Start-up progress report; there is no report server here, so it goes to the log.
        /// </summary>
        public static void PostOssWeb_StartProgress(int step)
        {
            Debug.Log("[OssWeb] StartProgress " + step);
        }

        public static void PostOssWeb(string title, string[] items)
        {
            Debug.Log("[OssWeb] " + title + " " + string.Join(" ", items));
        }
    }
}
