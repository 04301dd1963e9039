// Stand-in for the Unity engine (UnityEngine): Screen, a fixed portrait tablet size.
namespace UnityEngine
{
    public sealed class Screen
    {
        public static int width => 1536;
        public static int height => 2048;
    }
}
