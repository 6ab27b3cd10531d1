// Stand-in for UnityEngine's Time: simulated time, a fixed 1/30 s frame scaled by timeScale.
namespace UnityEngine
{
    public class Time
    {
        internal static double s_Time, s_Unscaled;
        internal static float s_Delta, s_UnscaledDelta, s_Scale = 1f;
        /// <summary>
        /// Unity's public Time.frameCount has no counterpart here.
        /// </summary>
        internal static int s_FrameCount;

        public static float time => (float)s_Time;
        public static float deltaTime => s_Delta;
        public static float unscaledTime => (float)s_Unscaled;
        public static float unscaledDeltaTime => s_UnscaledDelta;
        /// <summary>
        /// Equals the simulated unscaledTime here, not wall-clock time as in Unity.
        /// </summary>
        public static float realtimeSinceStartup => (float)s_Unscaled;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale
        {
            get => s_Scale;
            set => s_Scale = value < 0 ? 0 : value;
        }

        internal static void Advance()
        {
            s_FrameCount++;
            s_UnscaledDelta = Engine.FrameStep;
            s_Delta = Engine.FrameStep * s_Scale;
            s_Time += s_Delta;
            s_Unscaled += Engine.FrameStep;
        }

        internal static void Reset()
        {
            s_Time = s_Unscaled = 0;
            s_Delta = s_UnscaledDelta = 0;
            s_Scale = 1f;
            s_FrameCount = 0;
            fixedDeltaTime = 0.02f;
        }
    }
}
