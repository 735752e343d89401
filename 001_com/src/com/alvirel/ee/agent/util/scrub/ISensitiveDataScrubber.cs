using com.alvirel.org.w3c.dom;

namespace com.alvirel.ee.agent.util.scrub
{
    /// <summary>
    /// Masks sensitive values (system properties, environment, URLs, messages) before the agent
    /// logs or reports them.
    /// </summary>
    public interface ISensitiveDataScrubber
    {
        string scrubURL(string url);

        string scrubURI(string url, string uri);

        string scrubQueryParamsWithoutUrl(string url, string queryString);

        void parseAndSetFiltersFromXml(Element rootNode);
    }
}
