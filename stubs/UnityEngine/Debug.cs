// Stand-in for the Unity engine (UnityEngine): Debug (log lines go to Engine.Output; drawing is inert) and
// the engine's exception types.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Sends log text to Engine.Print with a Warning, Error or Exception prefix, ignoring the
    /// context object.
    /// </summary>
    public static class Debug
    {
        public static bool isDebugBuild { get { return true; } }

        public static void Log(object message) { Engine.Print(Str(message)); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Engine.Print("Warning: " + Str(message)); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Engine.Print("Error: " + Str(message)); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { Engine.Print("Exception: " + exception); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }

        /// <summary>
        /// Draw calls and Break do nothing here.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void Break() { }

        static string Str(object message) { return message == null ? "Null" : message.ToString(); }
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException() { }
        public MissingReferenceException(string message) : base(message) { }
    }
}
