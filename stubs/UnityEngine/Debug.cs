// Stand-in for Unity's Debug: every log line goes to standard error.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Messages get no stack trace here, unlike Unity's log, which adds one by default.
        /// </summary>
        static void _Write(string level, object message)
        {
            Console.Error.WriteLine(level + (message == null ? "Null" : message.ToString()));
        }
        public static void Log(object message) { _Write("", message); }
        public static void LogWarning(object message) { _Write("Warning: ", message); }
        public static void LogError(object message) { _Write("Error: ", message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception exception) { _Write("Exception: ", exception); }
    }
}
