// Stand-in of Unity (UnityEngine): Debug and LogType. Not Unity's code; written from the game's calls.
using System;
using System.Reflection;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    /// <summary>Writes to Host.Log ("Log: ", "Warning: ", "Error: ") and raises Application.logMessageReceived.</summary>
    public static class Debug
    {
        public static bool isDebugBuild => true;
        public static void Log(object message) => Write(LogType.Log, message);
        public static void Log(object message, Object context) => Write(LogType.Log, message);
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
        public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, string.Format(format, args));
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
        public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
        public static void LogException(Exception exception, Object context) => LogException(exception);
        public static void LogException(Exception exception)
        {
            while (exception is TargetInvocationException { InnerException: not null } t) exception = t.InnerException;
            string message = exception.GetType().Name + ": " + exception.Message;
            Host.Log.Add("Error: " + message + Environment.NewLine + exception.StackTrace);
            Application.RaiseLog(message, exception.StackTrace ?? "", LogType.Exception);
        }
        public static void Assert(bool condition, object message = null) { if (!condition) Write(LogType.Assert, message ?? "Assertion failed"); }

        static void Write(LogType type, object message)
        {
            string text = message?.ToString() ?? "Null";
            string prefix = type == LogType.Log ? "Log: " : type == LogType.Warning ? "Warning: " : "Error: ";
            Host.Log.Add(prefix + text);
            Application.RaiseLog(text, type == LogType.Error || type == LogType.Assert ? Environment.StackTrace : "", type);
        }
    }
}
