// Stand-in for UnityEngine.Debug: writes "[Log] msg", "[Warning] msg", "[Error] msg", "[Exception] ..." to standard output and feeds Application's log callbacks; drawing calls do nothing.
using System;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static partial class Debug
    {
        static readonly object s_lock = new object();
        [ThreadStatic] static bool t_inCallback;

        /// <summary>
        /// Settable here; in Unity this property is read-only.
        /// </summary>
        public static bool isDebugBuild { get; set; }

        public static void Log(object message) { Write(LogType.Log, Str(message), null); }
        /// <summary>
        /// The context object is ignored, as in every overload here; Unity uses it to select that
        /// object in the Editor.
        /// </summary>
        public static void Log(object message, Object context) { Write(LogType.Log, Str(message), null); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args), null); }
        public static void LogFormat(Object context, string format, params object[] args) { Write(LogType.Log, string.Format(format, args), null); }
        public static void LogWarning(object message) { Write(LogType.Warning, Str(message), null); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, Str(message), null); }
        public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args), null); }
        public static void LogWarningFormat(Object context, string format, params object[] args) { Write(LogType.Warning, string.Format(format, args), null); }
        public static void LogError(object message) { Write(LogType.Error, Str(message), null); }
        public static void LogError(object message, Object context) { Write(LogType.Error, Str(message), null); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args), null); }
        public static void LogErrorFormat(Object context, string format, params object[] args) { Write(LogType.Error, string.Format(format, args), null); }
        public static void LogException(Exception exception) { LogException(exception, null); }
        public static void LogException(Exception exception, Object context)
        {
            if (exception == null) { Write(LogType.Exception, "null exception", null); return; }
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.ToString());
        }

        /// <summary>
        /// Always checked here; Unity compiles its Assert calls out unless UNITY_ASSERTIONS is
        /// defined.
        /// </summary>
        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed", null); }
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, Str(message), null); }
        public static void Assert(bool condition, object message, Object context) { Assert(condition, message); }
        public static void AssertFormat(bool condition, string format, params object[] args) { if (!condition) Write(LogType.Assert, string.Format(format, args), null); }

        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f, bool depthTest = true) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f, bool depthTest = true) { }
        /// <summary>
        /// Does nothing; Unity pauses the Editor.
        /// </summary>
        public static void Break() { }

        static string Str(object message) { return message == null ? "Null" : message.ToString(); }

        static void Write(LogType type, string condition, string details)
        {
            string stack = details ?? "";
            lock (s_lock)
            {
                Console.Out.WriteLine("[" + type + "] " + (details ?? condition));
                Console.Out.Flush();
            }
            if (t_inCallback) return;
            t_inCallback = true;
            try { Application.RaiseLog(condition, stack, type); }
            finally { t_inCallback = false; }
        }
    }
}
