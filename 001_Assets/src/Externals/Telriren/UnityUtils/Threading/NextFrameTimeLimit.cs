using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace Externals.Telriren.UnityUtils.Threading
{
    // Splits a long job on the main thread over frames: CheckTimeLimit waits for the next frame once the
    // job has used up its time in this one.
    public class NextFrameTimeLimit
    {
        private static readonly TimeSpan DefaultFrameTime = TimeSpan.FromSeconds(1f / 30);

        private readonly TimeSpan _frameTime;
        private readonly Stopwatch _stopwatch = Stopwatch.StartNew();

        public NextFrameTimeLimit() : this(DefaultFrameTime)
        {
        }

        public NextFrameTimeLimit(TimeSpan frameTime)
        {
            _frameTime = frameTime;
        }

        public async Task CheckTimeLimit()
        {
            if (_stopwatch.Elapsed > _frameTime)
            {
                await Task.Yield();
                _stopwatch.Restart();
            }
        }
    }
}
