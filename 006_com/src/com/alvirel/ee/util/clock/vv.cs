namespace com.alvirel.ee.util.clock
{
    /// <summary>
    /// Obfuscated name of the current-time call (milliseconds).
    /// </summary>
    public static class vv
    {
        public static long mv()
        {
            return ClockUtils.getCurrentTime();
        }
    }
}
