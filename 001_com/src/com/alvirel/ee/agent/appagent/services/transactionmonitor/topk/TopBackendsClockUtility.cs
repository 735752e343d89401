/*
 * Works out the next five-minute reporting boundary, optionally after correcting the clock for
 * controller time skew, and picks a random start delay. A timestamp is rounded down to its last
 * five-minute mark, and adding one interval gives the wait to the next mark.
 */
using System;
using com.alvirel.ee.agent.commonservices.timeskewhandling.spi;
using com.alvirel.ee.util.clock;
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.topk
{
    /// <summary>
    /// Utility methods which will be used to arrive at 
    /// 5 minute boundary after consulting the time-skew
    /// </summary>
    public class TopBackendsClockUtility
    {
        private const int FIVE_MINUTES = 5;

        /// <summary>
        /// 5 × 1000 × 60 = 300000 ms.
        /// </summary>
        private const long NUMBER_OF_MILLIS_IN_FIVE_MIN = FIVE_MINUTES*1000*60;

        private static readonly Random random = new Random();

        protected internal static long roundDownTimestampToLastFiveMinute(long timestamp)
        {
            var min = ClockUtilsHelper.getMinute(timestamp);
            // Minute 17 gives a remainder of 2 and a rounded minute of 15, which is handed with
            // the timestamp to ClockUtilsHelper.
            var rem = min%FIVE_MINUTES;
            var minRounded = min - rem;

            return ClockUtilsHelper.getTimeInMillisMinuteRounded(timestamp, minRounded);
        }

        protected internal static long timeToNextFiveMinuteBoundary(long currentTime, bool useSkew, ControllerTimeSkewSnapshot snapshot)
        {
            // The skew correction is applied before rounding, so the boundary is measured in
            // controller time.
            currentTime = (useSkew) ? snapshot.adjustForSkew(currentTime) : currentTime;
            // If the rounded value is the 12:15:00 mark and the time is 12:17:00, the wait is
            // 300000 − 120000 = 180000 ms.
            return (roundDownTimestampToLastFiveMinute(currentTime) + NUMBER_OF_MILLIS_IN_FIVE_MIN) - currentTime;
        }

        internal static int randomDelay(int minDelay, int maxDelay)
        {
            if (minDelay == maxDelay)
            {
                return minDelay;
            }

            // Random.Next(n) returns 0..n−1, so the result lies in [minDelay, maxDelay) and never
            // equals maxDelay.
            return minDelay + random.Next(maxDelay - minDelay);
        }
    }
}
