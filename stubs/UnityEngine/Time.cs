// Stand-in for Unity's engine (UnityEngine.Time), not the engine rebuilt: the clock the host's frame loop advances.
namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Scaled seconds of the current frame.</summary>
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float seconds)
        {
            frameCount++;
            deltaTime = seconds;
            time += deltaTime;
        }

        internal static void Reset()
        {
            deltaTime = time = 0f;
            frameCount = 0;
        }
    }
}
