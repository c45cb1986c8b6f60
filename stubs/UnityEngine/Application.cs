// Stand-in for UnityEngine's Application (no engine on these machines): LoadLevel swaps scenes at the end of the
// frame through the host's loaders; persistentDataPath is the host's per-run folder; OpenURL is only logged.
namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath { get; internal set; }
        public static string loadedLevelName { get; internal set; } = "Main";
        public static int loadedLevel { get; internal set; }
        public static int targetFrameRate { get; set; } = -1;

        public static void LoadLevel(string name) => Engine.levelToLoad = name;

        public static void OpenURL(string url) => Engine.Log("OpenURL: " + url);
    }
}
