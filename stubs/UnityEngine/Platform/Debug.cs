// Stand-in for the Unity engine: UnityEngine.Debug. Messages go to Console.Error and to
// Application.logMessageReceived. Drawing calls draw nothing.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool isDebugBuild { get; set; } = true;

        private static void Write(LogType type, object message, Object context)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.Error.WriteLine("[" + type + "] " + text);
            Application.ReceiveLog(text, string.Empty, type);
        }

        public static void Log(object message) => Write(LogType.Log, message, null);

        public static void LogWarning(object message) => Write(LogType.Warning, message, null);

        public static void LogError(object message) => Write(LogType.Error, message, null);

        public static void LogException(Exception exception) => LogException(exception, null);

        /// <summary>
        /// Unity also raises Application.logMessageReceived with LogType.Exception for this call;
        /// this stub only writes to Console.Error and ignores the context.
        /// </summary>
        public static void LogException(Exception exception, Object context)
        {
            Console.Error.WriteLine("[" + LogType.Exception + "] " + exception);
        }

        public static void Assert(bool condition)
        {
            if (!condition)
            {
                Write(LogType.Assert, "Assertion failed", null);
            }
        }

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
