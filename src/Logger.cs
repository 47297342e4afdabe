/*
 * Static logging helpers that write to the Unity console only while IsOpenLog is true; Log and
 * LogWarn wrap the text in green or yellow rich-text color tags, and LogError logs it unchanged as
 * an error.
 */
using UnityEngine;
public class Logger
{
    public static bool IsOpenLog = true;

    public Logger()
    {
    }


    public static void Log(string log)
    {

        if (!IsOpenLog)
        {
            return;
        }
        Debug.Log("<color=green>" + log + "</color>");
    }

    public static void LogWarn(string log)
    {
        if (!IsOpenLog)
        {
            return;
        }
        Debug.Log("<color=yellow>" + log + "</color>");
    }

    public static void LogError(string log)
    {
        if (!IsOpenLog)
        {
            return;
        }
        Debug.LogError(log);
    }
}
