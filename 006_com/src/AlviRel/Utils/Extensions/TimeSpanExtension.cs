/*
 * Helpers that pick the larger or smaller of two TimeSpans, returning the first on a tie, and
 * scale one by a double, rounding to whole ticks.
 */
using System;
using System.Diagnostics.Eventing.Reader;

namespace AlviRel.Utils.Extensions
{
    internal static class TimeSpanExtension
    {
        private static TimeSpan IntervalFromDoubleTicks(double ticks)
        {
            // The double nearest long.MaxValue maps to TimeSpan.MaxValue instead of being cast.
            if (ticks != 9.223372036854776E+18)
            {
                return new TimeSpan((long)ticks);
            }
            return TimeSpan.MaxValue;
        }

        public static TimeSpan Max(TimeSpan timeSpan1, TimeSpan timeSpan2)
        {
            if (timeSpan1 >= timeSpan2)
            {
                return timeSpan1;
            }
            return timeSpan2;
        }

        public static TimeSpan Min(TimeSpan timeSpan1, TimeSpan timeSpan2)
        {
            if (timeSpan1 <= timeSpan2)
            {
                return timeSpan1;
            }
            return timeSpan2;
        }

        public static TimeSpan Multiply(this TimeSpan timeSpan, double multiplier)
        {
            // Math.Round rounds halves to even, so 10 ticks × 1.25 = 12.5 gives 12 ticks.
            return IntervalFromDoubleTicks(Math.Round((double)timeSpan.Ticks * multiplier));
        }
    }
}
