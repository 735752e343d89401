/*
 * Gives Java-style clock calls: wall time comes from ClockUtils, and nano time comes from the
 * Stopwatch tick counter.
 */
using System.Diagnostics;

namespace com.alvirel.ee.util.clock
{
    /// <summary>
    /// Java's System.currentTimeMillis and System.nanoTime; nano time only measures intervals.
    /// </summary>
    public static class Clock
    {
        public static long currentTimeMillis()
        {
            return ClockUtils.getCurrentTime();
        }

        public static long nanoTime()
        {
            long ticks = Stopwatch.GetTimestamp();
            // This converts ticks through a double. With a Frequency of 10,000,000, each tick is
            // 100 ns.
            return (long)(ticks * (1000000000.0 / Stopwatch.Frequency));
        }

        public static long NanosToMillis(long nanos)
        {
            // Integer division truncates, so 1,999,999 ns gives 1 ms.
            return nanos / 1000000L;
        }
    }
}
