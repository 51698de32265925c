// Stand-in for Unity's engine (UnityEngine.Random), not the engine rebuilt: seeded pseudo-random numbers.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random random = new System.Random();

        /// <summary>A float between min and max, both inclusive.</summary>
        public static float Range(float min, float max) => min + (max - min) * (float)(random.Next(0, int.MaxValue) / (double)(int.MaxValue - 1));

        /// <summary>An int from min (inclusive) to max (exclusive).</summary>
        public static int Range(int min, int max) => max > min ? random.Next(min, max) : min;
    }
}
