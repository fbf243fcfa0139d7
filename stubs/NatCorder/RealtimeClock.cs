/*
 * Stand-in for NatCorder's RealtimeClock (the recorder's clock): the time in nanoseconds since the
 * clock was made.
 */
using System.Diagnostics;

namespace NatCorder.Clocks
{
    public class RealtimeClock
    {
        private const double NanosecondsPerSecond = 1e9;

        private readonly Stopwatch _stopwatch = Stopwatch.StartNew();

        public long Timestamp => (long) (_stopwatch.ElapsedTicks * NanosecondsPerSecond / Stopwatch.Frequency);
    }
}
