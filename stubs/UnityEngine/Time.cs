// Stand-in for the Unity engine's Time, advanced by Host.Step.
namespace UnityEngine
{
    public static class Time
    {
        internal static double t, u;
        public static float time { get { return (float)t; } }
        // Physics steps once a frame while time runs, at the frame's time.
        public static float fixedTime { get { return (float)t; } }
        public static float unscaledTime { get { return (float)u; } }
        public static float realtimeSinceStartup { get { return (float)u; } }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1;

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            t += deltaTime;
            u += dt;
        }

        internal static void Reset() { t = u = 0; deltaTime = unscaledDeltaTime = 0; timeScale = 1; }
    }
}
