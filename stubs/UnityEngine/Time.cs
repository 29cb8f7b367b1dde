// Stand-in for the Unity engine (UnityEngine.Time): each host frame is 1/60 s of unscaled time, times timeScale.
namespace UnityEngine
{
    public static class Time
    {
        internal static double t, ut, ft;
        internal static float dt, udt;
        internal static bool inFixed;

        // Inside FixedUpdate and physics callbacks: the fixed step and its time, as in Unity.
        public static float deltaTime => inFixed ? fixedDeltaTime : dt;
        public static float time => (float)(inFixed ? ft : t);
        public static float unscaledDeltaTime => udt;
        public static float unscaledTime => (float)ut;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1;

        internal static void Advance()
        {
            udt = 1 / 60f;
            dt = udt * timeScale;
            ut += udt;
            t += dt;
        }

        internal static void Reset()
        {
            t = ut = ft = 0;
            dt = udt = 0;
            inFixed = false;
            fixedDeltaTime = 0.02f;
            timeScale = 1;
        }
    }
}
