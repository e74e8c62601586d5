using System;

namespace AlnoLor
{
    /// <summary>
    /// Log through UnityEngine.Debug. The text is formatted only when args are given, so plain
    /// text with braces passes unchanged.
    /// </summary>
    public static class LTDebug
    {
        public static void Log(string format, params object[] args)
        {
            UnityEngine.Debug.Log(_Format(format, args));
        }

        public static void LogWarning(string format, params object[] args)
        {
            UnityEngine.Debug.LogWarning(_Format(format, args));
        }

        public static void LogError(string format, params object[] args)
        {
            UnityEngine.Debug.LogError(_Format(format, args));
        }

        public static void LogException(Exception e)
        {
            UnityEngine.Debug.LogException(e);
        }

        static string _Format(string format, object[] args)
        {
            return args == null || args.Length == 0 ? format : string.Format(format, args);
        }
    }

    /// <summary>
    /// Verbosity, from quiet to talkative.
    /// </summary>
    public enum ELogLevel
    {
        NONE,
        ERROR,
        WARNING,
        INFO,
    }

    public static class ELogLevelEx
    {
        /// <summary>
        /// Errors are printed at ERROR and above.
        /// </summary>
        public static bool ERROR(this ELogLevel lv)
        {
            return lv >= ELogLevel.ERROR;
        }

        /// <summary>
        /// Info lines are printed only at INFO.
        /// </summary>
        public static bool Info(this ELogLevel lv)
        {
            return lv >= ELogLevel.INFO;
        }
    }
}
