// Stand-in for UnityEngine.Time: simulated clocks that Engine.Frame advances (scaled and unscaled; the "realtime" clock is simulated too, so runs are repeatable).
namespace UnityEngine
{
    public static partial class Time
    {
        internal static double s_time, s_unscaled, s_realtime, s_levelTime;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Returns the raw deltaTime here, unlike Unity, whose value is smoothed over recent
        /// frames.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float time { get { return (float)s_time; } }
        public static double timeAsDouble { get { return s_time; } }
        public static float unscaledTime { get { return (float)s_unscaled; } }
        public static float realtimeSinceStartup { get { return (float)s_realtime; } }
        public static float timeSinceLevelLoad { get { return (float)s_levelTime; } }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// Always equals time here, while Unity gives the time of the last fixed step.
        /// </summary>
        public static float fixedTime { get { return time; } }
        public static float maximumDeltaTime { get; set; } = 1f / 3f;

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            // Not clamped to maximumDeltaTime here, unlike Unity.
            deltaTime = dt * timeScale;
            s_time += deltaTime;
            s_unscaled += dt;
            s_realtime += dt;
            s_levelTime += deltaTime;
        }

        internal static void LevelLoaded() { s_levelTime = 0; }

        internal static void Reset()
        {
            s_time = s_unscaled = s_realtime = s_levelTime = 0;
            deltaTime = unscaledDeltaTime = 0f;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }
}
