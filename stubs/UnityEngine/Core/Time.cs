// Stand-in for UnityEngine.Time (the Unity engine): advanced by the host's frame loop.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime { get; private set; }
        public static float fixedUnscaledDeltaTime { get { return fixedDeltaTime; } }
        public static float timeSinceLevelLoad { get; private set; }
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static float captureFramerate { get; set; }

        public static float realtimeSinceStartup
        {
            get { return unscaledTime; }
        }

        public static float smoothDeltaTime
        {
            // Unsmoothed here; Unity smooths deltaTime over frames.
            get { return deltaTime; }
        }

        public static double timeAsDouble
        {
            get { return time; }
        }

        internal static void Advance(float seconds)
        {
            frameCount++;
            unscaledDeltaTime = seconds;
            unscaledTime += seconds;
            // maximumDeltaTime does not cap deltaTime here, as it does in Unity.
            deltaTime = seconds * timeScale;
            time += deltaTime;
            fixedTime = time;
            timeSinceLevelLoad += deltaTime;
        }

        internal static void LevelLoaded()
        {
            timeSinceLevelLoad = 0f;
        }

        internal static void ResetTime()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = fixedTime = timeSinceLevelLoad = 0f;
            timeScale = 1f;
            frameCount = 0;
            fixedDeltaTime = 0.02f;
        }
    }
}
