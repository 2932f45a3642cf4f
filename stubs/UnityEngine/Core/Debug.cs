// Stand-in for Unity's UnityEngine.Debug: log lines to the console and to Application.logMessageReceived; drawing and breaks do nothing.
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message, "");
        public static void LogWarning(object message) => Write(LogType.Warning, message, "");
        public static void LogError(object message) => Write(LogType.Error, message, Environment.StackTrace);

        public static void LogException(Exception exception) =>
            Write(LogType.Exception, exception.GetType().FullName + ": " + exception.Message, exception.ToString());

        static void Write(LogType type, object message, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            if (Engine.LogToConsole)
            {
                switch (type)
                {
                    case LogType.Log: Console.Out.WriteLine(text); break;
                    case LogType.Warning: Console.Out.WriteLine("Warning: " + text); break;
                    case LogType.Exception: Console.Error.WriteLine(stackTrace); break;
                    default: Console.Error.WriteLine("Error: " + text); break;
                }
            }
            Application.RaiseLog(text, stackTrace, type);
        }

        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }

        // Pauses the editor; a player goes on.
        public static void Break() { }
        /// <summary>
        /// Does nothing here, whereas Unity's Debug.DebugBreak breaks into an attached native
        /// debugger.
        /// </summary>
        public static void DebugBreak() { }
    }
}
