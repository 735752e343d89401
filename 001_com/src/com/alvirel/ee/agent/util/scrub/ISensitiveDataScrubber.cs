namespace com.alvirel.ee.agent.util.scrub
{
    /// <summary>
    /// Masks sensitive values (URLs, query parameters, messages, environment values) before the
    /// agent reports or logs them.
    /// </summary>
    public interface ISensitiveDataScrubber
    {
    }
}
