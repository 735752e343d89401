/*
 * Returns the current time in milliseconds from ClockUtils.getCurrentTime.
 */
namespace com.alvirel.ee.util.clock
{
    public static class ClockHelper
    {
        public static long getCurrentTimeMillis()
        {
            return ClockUtils.getCurrentTime();
        }
    }
}
