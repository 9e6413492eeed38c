// Stand-in for UnityEngine.Debug: log messages go to the console and to the Logged event.
using System;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static event Action<string, LogType> Logged;

        static void Write(LogType type, string message)
        {
            if (type == LogType.Log) Console.WriteLine(message);
            else Console.Error.WriteLine(type + ": " + message);
            Logged?.Invoke(message, type);
        }

        public static void Log(object message) { Write(LogType.Log, message?.ToString() ?? "Null"); }
        /// <summary>
        /// The context object is dropped here and in the other context overloads, while Unity uses
        /// it to link the message to that object.
        /// </summary>
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message?.ToString() ?? "Null"); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Write(LogType.Error, message?.ToString() ?? "Null"); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception.ToString()); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
    }
}
