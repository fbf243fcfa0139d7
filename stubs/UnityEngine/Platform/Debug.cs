// Stand-in for the Unity engine: UnityEngine.Debug. Messages go to Debug.Logger (default: Console.Error)
// and to Application.logMessageReceived. Drawing calls draw nothing.
using System;
using System.Diagnostics;

namespace UnityEngine
{
    public static class Debug
    {
        // Where messages are written; a host may replace it.
        public static Action<LogType, string> Logger { get; set; } = (type, message) => Console.Error.WriteLine("[" + type + "] " + message);

        public static bool isDebugBuild { get; set; } = true;

        private static void Write(LogType type, object message, Object context)
        {
            string text = message == null ? "Null" : message.ToString();
            Logger?.Invoke(type, text);
            Application.RaiseLog(text, new StackTrace(2, true).ToString(), type);
        }

        public static void Log(object message) => Write(LogType.Log, message, null);

        public static void Log(object message, Object context) => Write(LogType.Log, message, context);

        public static void LogWarning(object message) => Write(LogType.Warning, message, null);

        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message, context);

        public static void LogError(object message) => Write(LogType.Error, message, null);

        public static void LogError(object message, Object context) => Write(LogType.Error, message, context);

        public static void LogException(Exception exception) => LogException(exception, null);

        public static void LogException(Exception exception, Object context)
        {
            string text = exception.GetType().Name + ": " + exception.Message;
            Logger?.Invoke(LogType.Exception, exception.ToString());
            Application.RaiseLog(text, exception.StackTrace ?? string.Empty, LogType.Exception);
        }

        public static void Assert(bool condition)
        {
            if (!condition)
            {
                Write(LogType.Assert, "Assertion failed", null);
            }
        }

        public static void LogAssertion(object message) => Write(LogType.Assert, message, null);

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }
    }

    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }
}
