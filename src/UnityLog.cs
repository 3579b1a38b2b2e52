/*
 * Thin logging front end. Each overload turns its input into one string, and WriteLog stamps it
 * with the local time and routes it to the Unity console method for its LogType.
 */
using UnityEngine;
using System;

internal class LogInfo
{
    public string logString;
    public string stackTrace;
    public LogType logType;
    public float height = 0;
}

internal class UnityLog
{
    public static void Info(params string[] msg)
    {
        // Several parts are joined with "|", so Info("load", "ok") logs "load|ok".
        WriteLog(LogType.Log, string.Join("|", msg));
    }

    public static void Info(object msg)
    {
        WriteLog(LogType.Log, msg != null ? msg.ToString() : "null");
    }

    public static void Warn(params string[] msg)
    {
        WriteLog(LogType.Warning, string.Join("|", msg));
    }

    public static void Warn(object msg)
    {
        WriteLog(LogType.Warning, msg != null ? msg.ToString() : "null");
    }

    public static void Error(params string[] msg)
    {
        WriteLog(LogType.Error, string.Join("|", msg));
    }
    public static void Error(object msg)
    {
        WriteLog(LogType.Error, msg != null ? msg.ToString() : "null");
    }

    private static void WriteLog(LogType type, string msg)
    {
        // With H:mm:ss the hour has no leading zero, e.g. "[9:05:07] load|ok".
        msg = string.Format("[{0:H:mm:ss}] {1}", DateTime.Now, msg);
        switch (type)
        {
            case LogType.Log:
                Debug.Log(msg);
                break;
            case LogType.Warning:
                Debug.LogWarning(msg);
                break;
            case LogType.Error:
            // Exception shares the error channel; the callers in this class only pass Log, Warning
            // or Error.
            case LogType.Exception:
                Debug.LogError(msg);
                break;

        }
    }
}
