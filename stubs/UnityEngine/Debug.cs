// Stand-in for Unity's UnityEngine.Debug: log lines go to standard error.
using System;

namespace UnityEngine
{
    public class Debug
    {
        public static void Log(object message) => Write("Log", message);
        public static void LogWarning(object message) => Write("Warning", message);
        public static void LogError(object message) => Write("Error", message);
        public static void LogException(Exception exception) => Write("Exception", exception);
        public static void Assert(bool condition) { if (!condition) Write("Assert", "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Write("Assert", message); }

        /// <summary>
        /// One line per message, kind in brackets; Unity also logs a stack trace.
        /// </summary>
        static void Write(string kind, object message) => Console.Error.WriteLine("[" + kind + "] " + (message ?? "Null"));
    }
}
