namespace com.alvirel.ee.util.httpclient
{
    /// <summary>
    /// An HTTP client with the agent's connection settings.
    /// </summary>
    public interface ISimpleHttpClientWrapper
    {
        /// <summary>
        /// Closes the client's connections; the wrapper is not used afterwards.
        /// </summary>
        void shutdown();
    }
}
