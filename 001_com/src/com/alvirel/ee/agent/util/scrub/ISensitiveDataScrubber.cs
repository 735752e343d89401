namespace com.alvirel.ee.agent.util.scrub
{
    /// <summary>
    /// Masks sensitive values (system properties, environment, URLs, messages) before the agent
    /// logs or reports them.
    /// </summary>
    public interface ISensitiveDataScrubber
    {
    }
}
