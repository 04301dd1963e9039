// Stand-in for the Unity engine (UnityEngine): Time, following the simulated frames of EngineLoop.
namespace UnityEngine
{
    public sealed class Time
    {
        internal static double now;

        public static float time => (float)now;
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime => 0.02f;
        // Simulated, like everything else: the time run by EngineLoop.
        public static float realtimeSinceStartup => (float)now;
        public static int frameCount { get; internal set; }
    }
}
