/*
 * Provides Max, Min and a Multiply extension for TimeSpan; Multiply rounds the scaled tick count
 * to the nearest whole tick.
 */
using System;
using System.Runtime.CompilerServices;

namespace AlviRel.Utils.Extensions
{
    internal static class TimeSpanExtension
    {
        private static TimeSpan IntervalFromDoubleTicks(double ticks)
        {
            // The constant is (double)long.MaxValue, which is 2^63 and too large to cast back to
            // long, so it maps to TimeSpan.MaxValue; e.g. TimeSpan.MaxValue.Multiply(1) rounds to
            // 2^63 and lands here.
            if (ticks != 9.2233720368547758E+18) return new TimeSpan((long)ticks);
            return TimeSpan.MaxValue;
        }

        public static TimeSpan Max(TimeSpan timeSpan1, TimeSpan timeSpan2)
        {
            // When both are equal the first argument is returned; Min behaves the same way.
            if (timeSpan1 < timeSpan2) return timeSpan2;
            return timeSpan1;
        }

        public static TimeSpan Min(TimeSpan timeSpan1, TimeSpan timeSpan2)
        {
            if (timeSpan1 > timeSpan2) return timeSpan2;
            return timeSpan1;
        }

        public static TimeSpan Multiply(this TimeSpan timeSpan, double multiplier) => TimeSpanExtension.IntervalFromDoubleTicks(Math.Round((double)timeSpan.Ticks * multiplier));
    }
}
