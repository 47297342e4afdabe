using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Captures the engine's log lines and hands them, in order, to the Lua game's OnHandleLog once
/// the Lua game has registered it (on the main thread, in Update); lines logged while Lua handles
/// one are not captured again.
/// </summary>
public class GameLogger : MonoBehaviour
{
    const int MaxKept = 200;

    struct LogLine
    {
        public string text, stack;
        public LogType type;
    }

    Queue<LogLine> m_Lines = new Queue<LogLine>();
    bool m_Handling;

    public void InitLog()
    {
        Application.logMessageReceived -= HandleLog;
        Application.logMessageReceived += HandleLog;
    }

    void HandleLog(string condition, string stackTrace, LogType type)
    {
        if (m_Handling)
        {
            return;
        }
        lock (m_Lines)
        {
            if (m_Lines.Count >= MaxKept)
            {
                m_Lines.Dequeue();
            }
            m_Lines.Enqueue(new LogLine { text = condition, stack = stackTrace, type = type });
        }
    }

    void Update()
    {
        Flush();
    }

    void Flush()
    {
        ProjectManager pm = ProjectManager.Instance;
        if (m_Handling || pm == null || pm.m_LuaGame == null || pm.m_LuaGame.OnHandleLog == null || !pm.m_LuaGame.OnHandleLog.IsAlive)
        {
            return;
        }
        m_Handling = true;
        try
        {
            while (true)
            {
                LogLine line;
                lock (m_Lines)
                {
                    if (m_Lines.Count == 0)
                    {
                        break;
                    }
                    line = m_Lines.Dequeue();
                }
                pm.m_LuaGame.OnHandleLog.Call(line.text, line.stack, line.type.ToString());
            }
        }
        finally
        {
            m_Handling = false;
        }
    }

    void OnDestroy()
    {
        Application.logMessageReceived -= HandleLog;
    }
}
