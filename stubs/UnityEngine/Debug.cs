// Stand-in of Unity (UnityEngine): Debug and LogType. Not Unity's code; written from the game's calls.
using System;
using System.Reflection;

namespace UnityEngine;

public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

/// <summary>Writes to Host.Log ("Log: ", "Warning: ", "Error: ") and raises Application.logMessageReceived.</summary>
public static class Debug
{
    public static void Log(object message) => Write(LogType.Log, "Log: ", message);
    public static void LogWarning(object message) => Write(LogType.Warning, "Warning: ", message);
    public static void LogError(object message) => Write(LogType.Error, "Error: ", message);
    public static void LogException(Exception exception)
    {
        while (exception is TargetInvocationException { InnerException: not null } t) exception = t.InnerException;
        string message = exception.GetType().Name + ": " + exception.Message;
        Host.Log.Add("Error: " + message + "\n" + exception.StackTrace);
        Application.RaiseLog(message, exception.StackTrace ?? "", LogType.Exception);
    }

    static void Write(LogType type, string prefix, object message)
    {
        string text = message?.ToString() ?? "Null";
        Host.Log.Add(prefix + text);
        // Only errors carry a stack trace here; Unity by default gives logs and warnings one too.
        Application.RaiseLog(text, type == LogType.Error ? Environment.StackTrace : "", type);
    }
}
