// Stand-in for Unity's Time (UnityEngine): a fixed 1/60 s frame, scaled by timeScale; fixed steps of 0.02 s.
using System;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time, s_UnscaledTime, s_FixedTime;
        internal static float s_DeltaTime, s_UnscaledDeltaTime;
        internal static float s_FixedDeltaTime = 0.02f;
        internal static float s_TimeScale = 1f;
        internal static int s_FrameCount;
        internal static bool s_InFixedStep;

        internal static void Reset()
        {
            s_Time = s_UnscaledTime = s_FixedTime = 0;
            s_DeltaTime = s_UnscaledDeltaTime = 0f;
            s_FixedDeltaTime = 0.02f;
            s_TimeScale = 1f;
            s_FrameCount = 0;
            s_InFixedStep = false;
        }

        internal static void BeginFrame(float frame)
        {
            s_FrameCount++;
            s_UnscaledDeltaTime = frame;
            s_DeltaTime = frame * s_TimeScale;
            s_Time += s_DeltaTime;
            s_UnscaledTime += frame;
        }

        public static float time { get { return (float)(s_InFixedStep ? s_FixedTime : s_Time); } }
        public static float deltaTime { get { return s_InFixedStep ? s_FixedDeltaTime : s_DeltaTime; } }
        public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
        public static float unscaledTime { get { return (float)s_UnscaledTime; } }
        /// <summary>
        /// Sums the frame lengths passed to BeginFrame, so it stays fixed within a frame, unlike
        /// Unity's, which reads the real clock and moves on every call.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)s_UnscaledTime; } }
        public static int frameCount { get { return s_FrameCount; } }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set
            {
                if (value < 0f || float.IsNaN(value))
                {
                    Debug.LogError("Time.timeScale is out of range. Needs to be between 0 and 100.");
                    return;
                }
                s_TimeScale = Math.Min(value, 100f);
            }
        }
    }
}
