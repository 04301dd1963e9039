// Stand-in for the Unity engine (UnityEngine): Debug, writing to the console so a run shows what happened.
using System;

namespace UnityEngine
{
    public sealed class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message);
        public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Out.WriteLine("Error: " + message);

        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }
}
