// Stand-in for the Unity engine: UnityEngine.Time. EngineLoop.Step advances it; a host or test may also
// set the values directly.
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time
    {
        private static readonly Stopwatch Clock = Stopwatch.StartNew();
        private static float _timeScale = 1f;

        public static float time { get; set; }

        public static float deltaTime { get; set; }

        public static float unscaledTime { get; set; }

        public static float unscaledDeltaTime { get; set; }

        public static float timeSinceLevelLoad { get; set; }

        public static int frameCount { get; set; }

        public static float realtimeSinceStartup => (float)Clock.Elapsed.TotalSeconds;

        public static float timeScale
        {
            get => _timeScale;
            set => _timeScale = value < 0f ? 0f : value;
        }

        internal static void Advance(float unscaledDelta)
        {
            frameCount++;
            unscaledDeltaTime = unscaledDelta;
            unscaledTime += unscaledDelta;
            deltaTime = unscaledDelta * _timeScale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
        }
    }
}
