/*
 * Returns the current time in milliseconds from ClockUtils.getCurrentTime.
 */
namespace com.alvirel.ee.util.clock
{
    public static class SystemClock
    {
        public static long currentTimeMillis()
        {
            return ClockUtils.getCurrentTime();
        }
    }
}
