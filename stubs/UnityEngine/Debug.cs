// Stands in for Unity's engine (UnityEngine): Debug, its log going to stderr and to Application's log callbacks.
using System;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        [ThreadStatic] static bool t_InCallback;
        static readonly object s_Lock = new object();


        public static void Log(object message) { Write(message, LogType.Log, ""); }
        /// <summary>
        /// The context argument is ignored by every overload here. Unity uses it only to tie the
        /// message to an object in the Editor, so the logged text is the same.
        /// </summary>
        public static void Log(object message, Object context) { Write(message, LogType.Log, ""); }
        public static void LogWarning(object message) { Write(message, LogType.Warning, ""); }
        public static void LogWarning(object message, Object context) { Write(message, LogType.Warning, ""); }
        public static void LogError(object message) { Write(message, LogType.Error, Environment.StackTrace); }
        public static void LogError(object message, Object context) { Write(message, LogType.Error, Environment.StackTrace); }
        public static void LogException(Exception exception) { LogException(exception, null); }
        public static void LogException(Exception exception, Object context)
        {
            if (exception == null) { Write("null exception", LogType.Exception, ""); return; }
            Write(exception.GetType().Name + ": " + exception.Message, LogType.Exception, exception.StackTrace ?? "");
        }

        static void Write(object message, LogType type, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            lock (s_Lock)
            {
                string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "Warning: " : type == LogType.Exception ? "Exception: " : "Error: ";
                Console.Error.WriteLine(prefix + text);
                if (type == LogType.Exception && stackTrace.Length > 0) Console.Error.WriteLine(stackTrace);
            }
            if (t_InCallback) return;
            t_InCallback = true;
            try { Application.RaiseLog(text, stackTrace, type); }
            catch (Exception e) { Console.Error.WriteLine("Exception in a log callback: " + e); }
            finally { t_InCallback = false; }
        }
    }
}
