// Stand-in for Unity's UnityEngine.Time: game time driven by the stand-in's frame loop (UnityEngine.StandIn.Engine).
namespace UnityEngine
{
    public static class Time
    {
        // Sums are kept in double, as Unity does, so that long runs keep their precision.
        internal static double s_Time, s_UnscaledTime, s_FixedTime, s_Realtime;
        internal static float s_DeltaTime, s_UnscaledDeltaTime;
        internal static int s_FrameCount;
        internal static bool s_InFixedStep;

        // During FixedUpdate, time and deltaTime report the fixed step, as in Unity.
        public static float time => (float)(s_InFixedStep ? s_FixedTime : s_Time);
        public static float deltaTime => s_InFixedStep ? fixedDeltaTime : s_DeltaTime;
        public static float smoothDeltaTime => s_DeltaTime;
        public static float unscaledTime => (float)s_UnscaledTime;
        public static float unscaledDeltaTime => s_UnscaledDeltaTime;
        public static float fixedTime => (float)s_FixedTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount => s_FrameCount;

        // Driven by the loop as well (the sum of unscaled frame times), so that runs are repeatable.
        public static float realtimeSinceStartup => (float)s_Realtime;

        internal static void Reset()
        {
            s_Time = s_UnscaledTime = s_FixedTime = s_Realtime = 0;
            s_DeltaTime = s_UnscaledDeltaTime = 0f;
            s_FrameCount = 0;
            s_InFixedStep = false;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
        }
    }
}
