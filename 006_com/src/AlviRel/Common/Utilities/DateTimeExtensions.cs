/*
 * Converts between DateTime values and TimeSpan offsets from the Unix epoch.
 */
using System;

namespace AlviRel.Common.Utilities
{
    internal static class DateTimeExtensions
    {
        /// <summary>
        /// Has unspecified kind, and DateTime subtraction ignores Kind, so a local time is not
        /// shifted to UTC first.
        /// </summary>
        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, 0);

        public static TimeSpan ToUnixEpochTimeSpan(this DateTime time)
        {
            return time - UnixEpoch;
        }

        public static DateTime ToUnixEpochDateTime(this TimeSpan timeSpan)
        {
            return UnixEpoch + timeSpan;
        }
    }
}
