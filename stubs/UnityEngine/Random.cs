// Stand-in for UnityEngine's Random (no engine on these machines): System.Random underneath.
namespace UnityEngine
{
    public static class Random
    {
        const int Steps = 1 << 24;
        static readonly System.Random rng = new System.Random();

        // 0..1 with both bounds reachable, as Unity's float range.
        public static float value => rng.Next(Steps + 1) / (float)Steps;

        public static float Range(float min, float max) => min + (max - min) * value;

        public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;
    }
}
