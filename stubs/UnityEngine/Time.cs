// Stand-in for UnityEngine.Time: a fixed frame time; scaled time stops while timeScale is 0, real time goes on.
namespace UnityEngine
{
    /// <summary>
    /// Advance adds the frame length to real time and length times timeScale to game time.
    /// </summary>
    public static class Time
    {
        internal static double fTime;
        static double fRealTime;
        static float fDelta;
        static float fUnscaledDelta;

        public static float timeScale = 1f;
        public static float time { get { return (float)fTime; } }
        public static float deltaTime { get { return fDelta; } }
        public static float unscaledDeltaTime { get { return fUnscaledDelta; } }
        public static float realtimeSinceStartup { get { return (float)fRealTime; } }

        internal static void Advance(float fFrame)
        {
            fUnscaledDelta = fFrame;
            fDelta = fFrame * timeScale;
            fTime += fDelta;
            fRealTime += fFrame;
        }

        internal static void Reset()
        {
            fTime = 0;
            fRealTime = 0;
            fDelta = 0;
            fUnscaledDelta = 0;
            timeScale = 1f;
        }
    }
}
