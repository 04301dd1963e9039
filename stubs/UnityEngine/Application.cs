// Stand-in for the Unity engine (UnityEngine): Application, level loads with no scenes behind them.
namespace UnityEngine
{
    public sealed class Application
    {
        public static bool isPlaying => true;

        public static string loadedLevelName { get; private set; } = "";

        // Engine scenes are not shipped: a load destroys the old scene (every root object not kept by
        // DontDestroyOnLoad) at the end of the frame and instantiates nothing.
        public static void LoadLevel(string name)
        {
            Debug.Log("Loading level " + name);
            UnloadScene();
            loadedLevelName = name;
        }

        public static void LoadLevelAdditive(string name)
        {
            Debug.Log("Loading level " + name + " (additive)");
            loadedLevelName = name;
        }

        // Done by the next frame, when the old scene goes.
        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            Debug.Log("Loading level " + levelName + " (async)");
            return EngineLoop.NewAsyncOperation(() =>
            {
                UnloadScene();
                loadedLevelName = levelName;
            });
        }

        static void UnloadScene()
        {
            foreach (GameObject go in EngineLoop.gameObjects.ToArray())
                if (go.transform.parent == null && !go.keepOnLoad) Object.Destroy(go);
        }
    }
}
