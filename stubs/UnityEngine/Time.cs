// Stand-in for Unity's UnityEngine.Time: game time advanced by the host loop in fixed 1/60 s frames (never the wall clock).
namespace UnityEngine
{
    public class Time
    {
        internal static int s_frameCount;
        internal static double s_time;
        internal static double s_unscaledTime;
        internal static float s_deltaTime = Engine.FrameDuration;
        static float s_timeScale = 1f;

        public static float deltaTime => s_deltaTime;
        public static float unscaledDeltaTime => Engine.FrameDuration;
        public static float time => (float)s_time;
        public static float unscaledTime => (float)s_unscaledTime;
        /// <summary>
        /// Unlike Unity, where this reads the real clock, it equals unscaled game time here and
        /// advances only by one fixed frame per BeginFrame.
        /// </summary>
        public static float realtimeSinceStartup => (float)s_unscaledTime;
        public static int frameCount => s_frameCount;
        public static float timeScale { get => s_timeScale; set => s_timeScale = value < 0f ? 0f : value; }

        internal static void BeginFrame()
        {
            s_frameCount++;
            s_deltaTime = Engine.FrameDuration * s_timeScale;
            s_time += s_deltaTime;
            s_unscaledTime += Engine.FrameDuration;
        }

        internal static void Reset()
        {
            s_frameCount = 0;
            s_time = 0;
            s_unscaledTime = 0;
            s_timeScale = 1f;
            s_deltaTime = Engine.FrameDuration;
        }
    }
}
