using System;

namespace com.alvirel.ee.util.clock
{
    /// <summary>
    /// Wall-clock time as Java milliseconds since 1970-01-01 UTC.
    /// </summary>
    public static class ClockUtils
    {
        internal const long MINUTE_IN_MILLIS = 60 * 1000L;

        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static long getCurrentTime()
        {
            return getTime(DateTime.UtcNow);
        }

        public static long getTime(DateTime date)
        {
            if (date.Kind == DateTimeKind.Local)
            {
                date = date.ToUniversalTime();
            }
            return (date.Ticks - Epoch.Ticks) / TimeSpan.TicksPerMillisecond;
        }

        /// <summary>
        /// Java's System.nanoTime: a monotonic count of nanoseconds, for measuring durations only.
        /// </summary>
        public static long getNanoTime()
        {
            long ticks = System.Diagnostics.Stopwatch.GetTimestamp();
            return (long)(ticks * (1000000000.0 / System.Diagnostics.Stopwatch.Frequency));
        }

        /// <summary>
        /// Milliseconds from now to the next start of a run of the given length counted from the
        /// hour (a 15-minute run starts at :00, :15, :30, :45); never beyond the next hour.
        /// </summary>
        public static long getTimeUntilNextHourlySyncedDurationStart(long now, long duration)
        {
            long hour = 60 * MINUTE_IN_MILLIS;
            long intoHour = now % hour;
            long next = duration > 0 ? Math.Min((intoHour / duration + 1) * duration, hour) : hour;
            return next - intoHour;
        }

        public static string getFormattedTime()
        {
            return ClockUtilsHelper.getDateFromLong(getCurrentTime()).ToString("yyyy-MM-dd HH:mm:ss.fff");
        }

        /// <summary>
        /// The next whole minute strictly after the timestamp: 60,000 gives 120,000.
        /// </summary>
        public static long roundUpTimestampToNextMinute(long timestamp)
        {
            return (timestamp / MINUTE_IN_MILLIS + 1) * MINUTE_IN_MILLIS;
        }
    }
}
