/*
 * Turns a NetVizAgentInfo into HTTP client settings and owns the one client used to reach the
 * agent, while the base URLs and async timeout are read through to the info. The properties are
 * built first and the client is created once in the constructor, then exposed for requests and
 * shutdown.
 */
namespace com.alvirel.ee.service.netviz.rest.agent
{
	using LogUtils = com.alvirel.ee.service.netviz.logging.LogUtils;
	using SimpleHttpClientWrapper = com.alvirel.ee.util.httpclient.SimpleHttpClientWrapper;

	using ILogger = AlviRel.Log.ILogger;
	using LazyLogger = AlviRel.Log.LazyLogger;

	/// <summary>
	/// Provides configurations required for connecting to NetViz Agent
	/// </summary>
	public class NetVizAgentConnector
	{

		/// <summary>
		/// Logging Context
		/// </summary>
		private static readonly ILogger logger = new LazyLogger(LogUtils.LOG_CONTEXT + "NetVizAgentConnector");

		private readonly SimpleHttpClientWrapper httpClient;

		private AlviRel.Agent.java.util.Properties connectionProperties;

		private readonly NetVizAgentInfo agent;

		public NetVizAgentConnector(NetVizAgentInfo agent)
		{
			this.agent = agent;
			initConnectorProperties();
			// Must follow initConnectorProperties, since connectionProperties is passed in here.
			httpClient = new SimpleHttpClientWrapper(logger, false, null, null, false, null, null, connectionProperties, null, null);
		}

		/// <summary>
		/// Both connection limits take the same max connections value, and both connect and read
		/// timeouts take the request timeout string; calling this again later replaces
		/// connectionProperties but not the readonly client already built.
		/// </summary>
		public virtual void initConnectorProperties()
		{
			AlviRel.Agent.java.util.Properties properties = new AlviRel.Agent.java.util.Properties();
			properties.setProperty("com.alvirel.httpclientwrapper.maxConnectionsPerHost", agent.getMaxConnections());
			properties.setProperty("com.alvirel.httpclientwrapper.maxTotalConnections", agent.getMaxConnections());
			properties.setProperty("com.alvirel.httpclientwrapper.connectionTimeout", agent.getRequestTimeoutMillis());
			properties.setProperty("com.alvirel.httpclientwrapper.readTimeout", agent.getRequestTimeoutMillis());
			connectionProperties = properties;
			logger.Debug(string.Format("NetViz-Rest-001 : REST HTTP client connection properties = {0} to NetViz Agent", properties));
		}

		public virtual string getUrl()
		{
			return agent.getBaseUrl();
		}

		public virtual string getVersionedBaseUrl()
		{
			return agent.getVersionBaseUrl();
		}

		public virtual SimpleHttpClientWrapper getHttpClient()
		{
			return httpClient;
		}

		public virtual long getAsyncRequestTimeout()
		{
			return agent.getAsyncRequestTimeoutMillis();
		}
	}
}
