/*
 * Returns Clock.nanoTime values, which are meant for measuring intervals.
 */
namespace com.alvirel.ee.util.clock
{
    public static class AdClock
    {
        public static long TimeInNanos()
        {
            return Clock.nanoTime();
        }
    }
}
