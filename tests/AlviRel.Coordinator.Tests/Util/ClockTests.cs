/*
 * Checks that ClockUtils always rounds up to the next minute boundary, even from an exact one, and
 * that a UTC DateTime and its local equivalent give the same millisecond timestamp.
 */
using System;
using com.alvirel.ee.util.clock;
using Xunit;

namespace AlviRel.Coordinator.Tests.Util
{
    public class ClockTests
    {
        [Fact]
        public void RoundUpGoesToTheNextWholeMinute()
        {
            // 0 and 60000 are already on a minute boundary yet still move up a full minute; 119999
            // moves up by one millisecond to 120000.
            Assert.Equal(60000L, ClockUtils.roundUpTimestampToNextMinute(0));
            Assert.Equal(120000L, ClockUtils.roundUpTimestampToNextMinute(60000));
            Assert.Equal(120000L, ClockUtils.roundUpTimestampToNextMinute(119999));
        }

        [Fact]
        public void DatesAndTimestampsAgreeInUtc()
        {
            DateTime utc = new DateTime(2024, 3, 1, 10, 15, 30, 250, DateTimeKind.Utc);
            long ms = ClockUtils.getTime(utc);
            Assert.Equal(1709288130250L, ms);
            Assert.Equal(ms, ClockUtils.getTime(utc.ToLocalTime()));
            // Rounding to the minute drops the seconds and milliseconds of the timestamp and
            // returns a UTC DateTime.
            Assert.Equal(new DateTime(2024, 3, 1, 10, 15, 0, DateTimeKind.Utc), ClockUtilsHelper.getDateRoundedToMinute(ms));
        }
    }
}
