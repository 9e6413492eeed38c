// Stand-in for UnityEngine.Time: simulated time advanced by the frame loop.
namespace UnityEngine
{
    public static class Time
    {
        internal static double now, unscaledNow;
        internal static bool inFixedStep;
        static float lastDelta;

        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameCount == 0 ? Frames.Step * timeScale : lastDelta; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static float time { get { return (float)now; } }
        public static float unscaledTime { get { return (float)unscaledNow; } }
        /// <summary>
        /// This is simulated unscaled time in this stub, whereas Unity reports real wall-clock
        /// seconds since startup.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)unscaledNow; } }
        public static int frameCount { get; private set; }

        internal static void Advance(float step)
        {
            frameCount++;
            lastDelta = step * timeScale;
            now += lastDelta;
            unscaledNow += step;
        }

        internal static void Reset()
        {
            now = unscaledNow = 0;
            frameCount = 0;
            inFixedStep = false;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }
}
