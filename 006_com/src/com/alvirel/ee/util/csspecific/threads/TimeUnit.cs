using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.util.csspecific.threads
{
    /// <summary>
    /// Java's TimeUnit constants as the agent's own AgentTimeUnit values, which the schedulers take.
    /// </summary>
    public static class TimeUnit
    {
        public const AgentTimeUnit SECONDS = AgentTimeUnit.SECONDS;

        public const AgentTimeUnit MILLISECONDS = AgentTimeUnit.MILLISECONDS;
    }
}
