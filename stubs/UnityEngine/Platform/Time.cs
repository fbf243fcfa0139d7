// Stand-in for the Unity engine: UnityEngine.Time. EngineLoop.Step advances it (the frame count at the
// step's end); a host or test may also set the values directly.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; set; }

        public static float deltaTime { get; set; }

        public static float unscaledTime { get; set; }

        public static float unscaledDeltaTime { get; set; }

        public static int frameCount { get; set; }

        internal static void Advance(float unscaledDelta)
        {
            unscaledDeltaTime = unscaledDelta;
            unscaledTime += unscaledDelta;
            deltaTime = unscaledDelta;
            time += deltaTime;
        }
    }
}
