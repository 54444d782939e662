// Stand-in for UnityEngine.Time: the clock the engine loop (EngineLoop.Tick) advances each frame.
namespace UnityEngine
{
    public static class Time
    {
        internal static bool inFixedStep;
        internal static float frameDeltaTime;
        internal static float levelLoadTime;

        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        /// <summary>
        /// Unity reads the system clock for this value; in this stub it is a stored value that
        /// changes only when something assigns it.
        /// </summary>
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;

        public static float deltaTime
        {
            get { return inFixedStep ? fixedDeltaTime : frameDeltaTime; }
        }

        public static float timeSinceLevelLoad
        {
            get { return time - levelLoadTime; }
        }

        internal static void Reset()
        {
            time = unscaledTime = fixedTime = unscaledDeltaTime = realtimeSinceStartup = 0f;
            frameDeltaTime = levelLoadTime = 0f;
            frameCount = 0;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
            inFixedStep = false;
        }
    }
}
