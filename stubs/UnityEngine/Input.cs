// Stand-in for the Unity engine (UnityEngine): Input. Nothing is pressed and nothing touches the screen,
// unless a test fills SimulatedTouches or SimulatedKeysUp (stand-in only).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Escape = 27 }

    public struct Touch
    {
        public Vector2 position { get; }
    }

    public sealed class Input
    {
        // Stand-in only: the touches Input reports, until a test changes them.
        public static readonly List<Touch> SimulatedTouches = new List<Touch>();
        // Stand-in only: keys released this frame; emptied at the end of the next frame's updates.
        public static readonly HashSet<KeyCode> SimulatedKeysUp = new HashSet<KeyCode>();

        static Input() { EngineLoop.FrameTicked += dt => SimulatedKeysUp.Clear(); }

        public static int touchCount => SimulatedTouches.Count;
        public static Touch GetTouch(int index) => SimulatedTouches[index];

        public static bool GetKeyUp(KeyCode key) => SimulatedKeysUp.Contains(key);
    }
}
