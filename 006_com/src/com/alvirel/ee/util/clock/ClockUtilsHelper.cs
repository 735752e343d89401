using System;

namespace com.alvirel.ee.util.clock
{
    public static class ClockUtilsHelper
    {
        public static long convertNanoSecstoMilliSecs(long nanos)
        {
            return nanos / 1000000L;
        }

        /// <summary>
        /// The UTC date of a Java millisecond timestamp.
        /// </summary>
        public static DateTime getDateFromLong(long timestamp)
        {
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(timestamp);
        }

        /// <summary>
        /// Drops the seconds and milliseconds of the timestamp.
        /// </summary>
        public static DateTime getDateRoundedToMinute(long timestamp)
        {
            return getDateFromLong(timestamp - timestamp % ClockUtils.MINUTE_IN_MILLIS);
        }

        /// <summary>
        /// The display name of the machine's local time zone.
        /// </summary>
        public static string getTimeZoneDisplayName()
        {
            return TimeZoneInfo.Local.DisplayName;
        }

        /// <summary>
        /// A Java millisecond timestamp as the machine's local date and time.
        /// </summary>
        public static string getTimestampStringInCurrentTimeZone(long timestamp)
        {
            return getDateFromLong(timestamp).ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
        }

        public static string millisToDefaultLocaleString(long timestamp)
        {
            return getDateFromLong(timestamp).ToLocalTime().ToString();
        }

        /// <summary>
        /// The minute of the hour (UTC) of a Java millisecond timestamp.
        /// </summary>
        public static int getMinute(long timestamp)
        {
            return getDateFromLong(timestamp).Minute;
        }

        /// <summary>
        /// The timestamp's hour with the minute set to the one given and no seconds.
        /// </summary>
        public static long getTimeInMillisMinuteRounded(long timestamp, int minute)
        {
            long hourStart = timestamp - timestamp % (60 * ClockUtils.MINUTE_IN_MILLIS);
            return hourStart + minute * ClockUtils.MINUTE_IN_MILLIS;
        }
    }
}
