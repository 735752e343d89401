using System;
using com.alvirel.util.org.apache.log4j;
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet
{
    /// <summary>
    /// Defines contracts for servlet environments to extract URI requests from an arbitrary HTTP message
    /// </summary>
    public interface URIExtractor
    {
        /// <param name="request"> an arbitrary HTTP message </param>
        /// <returns> the URI for the given HTTP message or an empty {@code String} if the URI could not be extracted </returns>
        System.String getUri(AlviRel.Log.ILogger logger, System.Object request);
    }
}
