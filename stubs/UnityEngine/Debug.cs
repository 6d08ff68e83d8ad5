// Stand-in for Unity's UnityEngine.Debug and Gizmos (engine not available here): logs go to standard output, errors to standard error.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static string Text(object m) => m == null ? "Null" : m.ToString();
        public static void Log(object message) => Console.Out.WriteLine(Text(message));
        public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + Text(message));
        public static void LogError(object message) => Console.Error.WriteLine(Text(message));
        public static void LogException(Exception exception) => Console.Error.WriteLine(exception);
    }

    // Gizmos draw only in the editor's scene view, which the stand-in has not: the calls keep the colour and draw nothing.
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
