namespace com.alvirel.ee.util.spi
{
    /// <summary>
    /// Obfuscated name of the agent's scheduled executor service.
    /// </summary>
    public interface ci : IAgentScheduledExecutorService
    {
    }
}
