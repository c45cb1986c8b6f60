// Stand-in for UnityEngine's Screen and SleepTimeout (no engine on these machines): a fixed 2048x1536 screen.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width => 2048;
        public static int height => 1536;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
