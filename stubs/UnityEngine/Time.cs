// Stand-in for UnityEngine's Time (no engine on these machines): a fixed step per frame, advanced by EngineHost only.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float deltaTime => EngineHost.FrameTime;
    }
}
