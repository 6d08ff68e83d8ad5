// Stand-in for Unity's UnityEngine.Time (engine not available here): simulated time at the fixed frame step.
namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime => Engine.FrameStep * timeScale;
        public static float unscaledDeltaTime => Engine.FrameStep;
        public static float fixedDeltaTime => Engine.FrameStep;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup => unscaledTime;
        public static int frameCount { get; private set; }

        internal static void Advance() { frameCount++; time += deltaTime; unscaledTime += Engine.FrameStep; }
        internal static void Reset() { time = unscaledTime = 0f; frameCount = 0; timeScale = 1f; }
    }
}
