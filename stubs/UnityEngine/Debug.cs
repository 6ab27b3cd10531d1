// Stand-in for UnityEngine's Debug: the engine's log, written to Debug.logWriter (standard error unless a test sets it).
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Debug
    {
        // Where the log goes; the Player sets it, tests may too.
        public static TextWriter logWriter = Console.Error;
        /// <summary>
        /// Fixed at true; Unity gives false in a non-development player build.
        /// </summary>
        public static bool isDebugBuild => true;

        static void Write(string kind, object message)
        {
            var w = logWriter;
            if (w == null) return;
            lock (w) { w.WriteLine(kind + ": " + (message ?? "Null")); w.Flush(); }
        }

        public static void Log(object message) => Write("Log", message);
        /// <summary>
        /// Context is dropped here and below; Unity highlights that object when the Console entry
        /// is selected.
        /// </summary>
        public static void Log(object message, Object context) => Write("Log", message);
        public static void LogWarning(object message) => Write("Warning", message);
        public static void LogWarning(object message, Object context) => Write("Warning", message);
        public static void LogError(object message) => Write("Error", message);
        public static void LogError(object message, Object context) => Write("Error", message);
        // The exception with its stack, less the engine's reflection frames.
        public static void LogException(Exception exception)
            => Write("Exception", exception == null ? null : string.Join("\n", exception.ToString().Split('\n')
                .Where(l => !l.TrimStart().StartsWith("at System.Reflection.") && !l.TrimStart().StartsWith("at System.RuntimeMethodHandle.") && !l.TrimStart().StartsWith("at InvokeStub_"))));
        public static void LogException(Exception exception, Object context) => LogException(exception);
        /// <summary>
        /// These draw nothing; Unity draws in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }
}
