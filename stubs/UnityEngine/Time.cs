// Stand-in for Unity's UnityEngine.Time (engine not available here): simulated time at the fixed frame step.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => Engine.FrameStep;
        public static float time => frameCount * Engine.FrameStep;
        public static float realtimeSinceStartup => time;
        internal static int frameCount { get; private set; }

        internal static void Advance() => frameCount++;
        internal static void Reset() => frameCount = 0;
    }
}
