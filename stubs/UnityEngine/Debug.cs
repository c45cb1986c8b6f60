// Stand-in for UnityEngine's Debug (no engine on these machines): log lines go to EngineHost.LogSink or the console.
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);

        static void Write(string prefix, object message) => Engine.Log(prefix + (message == null ? "Null" : message.ToString()));
    }
}
