/*
 * Holds the agent's host, port, timeouts and connection limit, builds the base URL from host and
 * port, and publishes the resource path segments through static getters. Host and port are
 * readonly, so the lazily cached base URL stays valid for the life of the object, and a host or
 * port change needs a new instance.
 */
using System;

namespace com.alvirel.ee.service.netviz.rest.agent
{


	using LogUtils = com.alvirel.ee.service.netviz.logging.LogUtils;

	using ILogger = AlviRel.Log.ILogger;
	using LazyLogger = AlviRel.Log.LazyLogger;


	/// <summary>
	/// This class is holding all information about network agent, including host,
	/// port and timeout.
	/// 
	/// </summary>
	public class NetVizAgentInfo
	{

		/// <summary>
		/// Logging Context
		/// </summary>
		private static readonly ILogger log = new LazyLogger(LogUtils.LOG_CONTEXT + "NetVizAgentInfo");

		protected internal readonly string host;
		protected internal readonly int port;

		public NetVizAgentInfo(string host, int port, long asyncRequestTimeOutMillis, string requestTimeOutMillis, string maxConnections)
		{
			this.host = host;
			this.port = port;
			this.asyncRequestTimeOutMillis = asyncRequestTimeOutMillis;
			this.requestTimeOutMillis = requestTimeOutMillis;
			this.maxConnections = maxConnections;
		}

		/// <summary>
		/// Null until the first getBaseUrl call fills it.
		/// </summary>
		protected internal string baseUrl;
		/// <summary>
		/// Kept as text because the connector copies it straight into HTTP client properties.
		/// </summary>
		protected internal string requestTimeOutMillis;
		protected internal long asyncRequestTimeOutMillis;
		protected internal string maxConnections;

		protected internal readonly string BASE_PATH = "/api";
		protected internal readonly string VERSION = "/v1";
		protected internal readonly string protocol = "http://";
		protected internal const string FG_RESOURCE_PATH = "/flowgroup";
		protected internal const string HOST_RESOURCE_PATH = "/host";
		protected internal const string AI_RESOURCE_PATH = "/agentinfo";
		protected internal const string METADATA_RESOURCE_PATH = "/metadata";
		protected internal const string METRICS_RESOURCE_PATH = "/metrics";
		protected internal const string EVENTS_RESOURCE_PATH = "/events";
		protected internal const string CONFIG_RESOURCE_PATH = "/configuration";
		protected internal const string CONFIG_STATUS_RESOURCE_PATH = "/configstatus";

		public virtual long getAsyncRequestTimeoutMillis()
		{
			return asyncRequestTimeOutMillis;
		}

		public virtual string getRequestTimeoutMillis()
		{
			return requestTimeOutMillis;
		}

		public virtual string getMaxConnections()
		{
			return maxConnections;
		}

		/// <summary>
		/// Built once from protocol, host, a colon, port and "/api", then cached; for port 3892 the
		/// result ends in ":3892/api".
		/// </summary>
		public virtual string getBaseUrl()
		{
			if (baseUrl == null)
			{
				baseUrl = protocol + host + ":" + Convert.ToString(port) + BASE_PATH;
				log.Debug(string.Format("NetViz-Rest-002 : NetworkAgentInfo BaseUrl={0}", baseUrl));
			}
			return baseUrl;
		}

		/// <summary>
		/// Appends "/v1" to the cached base URL, so for port 3892 the result ends in
		/// ":3892/api/v1".
		/// </summary>
		public virtual string getVersionBaseUrl()
		{
			return getBaseUrl() + VERSION;
		}

		/// <summary>
		/// The path getters are static and carry no host or port; they return only the segment to
		/// add after a base URL.
		/// </summary>
		public static string getFlowGroupPath()
		{
			return FG_RESOURCE_PATH;
		}

		public static string getHostResourcePath()
		{
			return HOST_RESOURCE_PATH;
		}

		public static string getAiResourcePath()
		{
			return AI_RESOURCE_PATH;
		}

		public static string getMetadataResourcePath()
		{
			return METADATA_RESOURCE_PATH;
		}

		public static string getEventsResourcePath()
		{
			return EVENTS_RESOURCE_PATH;
		}

		public static string getMetricsPath()
		{
			return METRICS_RESOURCE_PATH;
		}

		public static string getConfigResourcePath()
		{
			return CONFIG_RESOURCE_PATH;
		}

		public static string getConfigStatusResourcePath()
		{
			return CONFIG_STATUS_RESOURCE_PATH;
		}

		public virtual int getPort()
		{
			return port;
		}

		public virtual string getHost()
		{
			return host;
		}
	}

}
