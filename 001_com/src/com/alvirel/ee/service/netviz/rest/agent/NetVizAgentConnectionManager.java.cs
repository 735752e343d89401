/*
 * Reads the agent's host, port, timeouts and connection limit from service properties and builds
 * the objects used to talk to the NetViz agent: an info record, a connector holding the HTTP
 * client, and a request task runner on the service's scheduler. The constructor runs init at once,
 * so a new manager is already started. stop shuts down the connector's HTTP client, and start
 * rebuilds only when stopped. A host or port change stops and rebuilds while keeping the other
 * settings, and each rebuild replaces the connector and runner.
 */
using System;

namespace com.alvirel.ee.service.netviz.rest.agent
{
	using LogUtils = com.alvirel.ee.service.netviz.logging.LogUtils;
	using NetVizPropertyReader = com.alvirel.ee.service.netviz.config.properties.NetVizPropertyReader;
	using INetVizCollectorService = com.alvirel.ee.service.netviz.service.INetVizCollectorService;
	using INetVizServiceLifeCycleListener = com.alvirel.ee.service.netviz.service.INetVizServiceLifeCycleListener;
	using com.alvirel.ee.util.csspecific.collections;
	using SimpleHttpClientWrapper = com.alvirel.ee.util.httpclient.SimpleHttpClientWrapper;
	using IAgentScheduledExecutorService = com.alvirel.ee.util.spi.IAgentScheduledExecutorService;

	using StringOperations = com.alvirel.ee.util.stringop.StringOperations;

	using ILogger = AlviRel.Log.ILogger;
	using LazyLogger = AlviRel.Log.LazyLogger;

	public class NetVizAgentConnectionManager : INetVizServiceLifeCycleListener
	{

		// DEFAULTS
		public const string DEFAULT_REQUEST_TIMEOUT_MILLIS = "300";
		public const string DEFAULT_MAX_CONNECTIONS = "5";
		/// <summary>
		/// Passed as the fallback to safeParseLong when reading the async timeout property.
		/// </summary>
		public const long DEFAULT_ASYNC_REQUEST_TIMEOUT_MILLIS = 1000L;
		private const string DEFAULT_NETVIZ_AGENT_ADDRESS = "127.0.0.1";
		private const string DEFAULT_NETVIZ_AGENT_PORT = "3892";

		// VALUE CONFIGS
		public const string PROP_NETVIZ_AGENT_REQUEST_TIMEOUT_MILLIS = "netviz.agent.rest.request.timeout.millis";
		public const string PROP_NETVIZ_AGENT_ASYNCREQUEST_TIMEOUT_MILLIS = "netviz.agent.api.asyncrequest.timeout.millis";
		public const string PROP_NETVIZ_AGENT_MAX_CONNECTIONS = "netviz.agent.max.connections";

		/// <summary>
		/// Logging Context
		/// </summary>
		private static readonly ILogger log = new LazyLogger(LogUtils.LOG_CONTEXT + "NetVizAgentConnectionManager");

		private bool started;
		protected internal readonly INetVizCollectorService netVizService;
		private NetVizPropertyReader propertyReader;
		private NetVizAgentInfo agentInfo;
		private NetVizAgentConnector agentConnector;
		protected internal INetVizAgentRequest agentRequestTaskRunner;
		private IAgentScheduledExecutorService agentRequestExecutor;

		/// <summary>
		/// Margin added to the request timeout when the async timeout has to be raised above it.
		/// </summary>
		private const long DEFAULT_TIMEOUT_INCREMENT_VALUE = 100L;

		/// <summary>
		/// propertyReader must be set before init, which reads every setting through it.
		/// </summary>
		public NetVizAgentConnectionManager(INetVizCollectorService netVizService, ADMap<string, string> serviceProperties)
		{
			this.netVizService = netVizService;
			this.propertyReader = netVizService.getNetVizPropertyReader();

			init(serviceProperties);

			log.Info("NetViz: Initialized agent request manager");
		}

		protected internal virtual void init(ADMap<string, string> serviceProperties)
		{
			// This property set only feeds the debug log below; the values passed on come from the
			// local variables.
			AlviRel.Agent.java.util.Properties networkAgentInfoProps = new AlviRel.Agent.java.util.Properties();

			string host = propertyReader.readDSProperty("netviz.agent.host.address", DEFAULT_NETVIZ_AGENT_ADDRESS, serviceProperties);

			networkAgentInfoProps.setProperty("netviz.agent.host.address", host);

			int port = StringOperations.safeParseInteger(propertyReader.readDSProperty("netviz.agent.api.service.port", DEFAULT_NETVIZ_AGENT_PORT, serviceProperties));

			networkAgentInfoProps.setProperty("netviz.agent.api.service.port", Convert.ToString(port));

			// The request timeout stays a string because NetVizAgentInfo and the HTTP client
			// properties take it as text.
			string requestTimeoutMillis = propertyReader.readProperty(PROP_NETVIZ_AGENT_REQUEST_TIMEOUT_MILLIS, DEFAULT_REQUEST_TIMEOUT_MILLIS, serviceProperties);

			networkAgentInfoProps.setProperty(PROP_NETVIZ_AGENT_REQUEST_TIMEOUT_MILLIS, requestTimeoutMillis);

			long asyncRequestTimeoutMillis = StringOperations.safeParseLong(propertyReader.readProperty(PROP_NETVIZ_AGENT_ASYNCREQUEST_TIMEOUT_MILLIS, serviceProperties), DEFAULT_ASYNC_REQUEST_TIMEOUT_MILLIS);
			networkAgentInfoProps.setProperty(PROP_NETVIZ_AGENT_ASYNCREQUEST_TIMEOUT_MILLIS, Convert.ToString(asyncRequestTimeoutMillis));

			string maxConnections = propertyReader.readProperty(PROP_NETVIZ_AGENT_MAX_CONNECTIONS, DEFAULT_MAX_CONNECTIONS, serviceProperties);

			networkAgentInfoProps.setProperty(PROP_NETVIZ_AGENT_MAX_CONNECTIONS, maxConnections);

			// Parsed only to compare against the async timeout; the string form is what gets
			// stored.
			long timeoutMillis = StringOperations.safeParseLong(requestTimeoutMillis);

			networkAgentInfoProps.setProperty(PROP_NETVIZ_AGENT_REQUEST_TIMEOUT_MILLIS, Convert.ToString(timeoutMillis));

			log.Debug(string.Format("NetViz-Rest-003: NetVizAgentInfo Properties={0}", networkAgentInfoProps.ToString()));
			// The async timeout must exceed the request timeout: a request timeout of 1500 with
			// async 1000 raises async to 1600, while the defaults 300 and 1000, or equal values,
			// pass unchanged.
			if (timeoutMillis > asyncRequestTimeoutMillis)
			{
				log.Warn(string.Format("NetViz-Socket-008 : Value for {0} cannot be more than value for {1}", PROP_NETVIZ_AGENT_REQUEST_TIMEOUT_MILLIS, PROP_NETVIZ_AGENT_ASYNCREQUEST_TIMEOUT_MILLIS));
				asyncRequestTimeoutMillis = timeoutMillis + DEFAULT_TIMEOUT_INCREMENT_VALUE;
				log.Warn(string.Format("NetViz-Socket-009 : using {0} as new value for {1}", asyncRequestTimeoutMillis, PROP_NETVIZ_AGENT_ASYNCREQUEST_TIMEOUT_MILLIS));
			}

			initNetVizAgentConnectionManager(host, port, asyncRequestTimeoutMillis, requestTimeoutMillis, maxConnections);
		}

		/// <summary>
		/// Order matters: the connector needs agentInfo, and the runner needs both the scheduler
		/// and the connector; started is set last, so an exception while building leaves it false.
		/// </summary>
		private void initNetVizAgentConnectionManager(string host, int port, long asyncRequestTimeOutMillis, string requestTimeOutMillis, string maxConnections)
		{
			agentInfo = new NetVizAgentInfo(host, port, asyncRequestTimeOutMillis, requestTimeOutMillis, maxConnections);
			this.agentConnector = new NetVizAgentConnector(agentInfo);
			agentRequestExecutor = netVizService.getAgentServiceContext().getAgentScheduler();
			agentRequestTaskRunner = new NetVizAgentRequestTaskRunner(agentRequestExecutor, agentConnector, netVizService);
			started = true;
			log.Info(string.Format("NetViz-Socket-011 : NetVizAgentInfo initialized with {0}:{1}", host, port));
		}

		/// <summary>
		/// Relies on a connector existing, which holds after construction; clearing started makes
		/// the next start reread the properties.
		/// </summary>
		public virtual void stop()
		{
			agentConnector.getHttpClient().shutdown();
			started = false;
			log.Info("NetViz: stopped config manager");
		}

		/// <summary>
		/// When already started, the given properties are ignored and nothing is rebuilt; only the
		/// log line runs.
		/// </summary>
		public virtual void start(ADMap<string, string> serviceProperties)
		{
			if (!started)
			{
				init(serviceProperties);
			}
			log.Info("NetViz: started agent connection manager");
		}

		/// <summary>
		/// Forces a rebuild with the new properties, because stop clears started before start
		/// checks it.
		/// </summary>
		public virtual void restart(ADMap<string, string> serviceProperties)
		{
			stop();
			start(serviceProperties);
		}

		/// <summary>
		/// The host comparison is case-sensitive; on a change the port, timeouts and connection
		/// limit are carried over from the current info, not reread from properties.
		/// </summary>
		public virtual void changeNetworkAgentHostAddress(string hostName)
		{
			if (agentInfo.getHost().Equals(hostName))
			{
				return;
			}
			stop();
			initNetVizAgentConnectionManager(hostName, agentInfo.getPort(), agentInfo.getAsyncRequestTimeoutMillis(), agentInfo.getRequestTimeoutMillis(), agentInfo.getMaxConnections());
		}

		public virtual void changeNetworkAgentPort(string port)
		{
			int previousPort = agentInfo.getPort();
			// The current port is the fallback value, and an unchanged port returns early; "3893"
			// over a current 3892 stops and rebuilds.
			int portNo = StringOperations.safeParseInteger(port, previousPort);
			if (previousPort == portNo)
			{
				return;
			}
			stop();
			initNetVizAgentConnectionManager(agentInfo.getHost(), portNo, agentInfo.getAsyncRequestTimeoutMillis(), agentInfo.getRequestTimeoutMillis(), agentInfo.getMaxConnections());
		}

		/// <summary>
		/// Returns the runner from the latest rebuild; a reference fetched before a host or port
		/// change still points at the old connector, whose client stop shut down.
		/// </summary>
		public virtual INetVizAgentRequest getNetVizAgentRequestTaskRunner()
		{
			return agentRequestTaskRunner;
		}

		public virtual NetVizAgentConnector getNetVizAgentConnector()
		{
			return agentConnector;
		}

		public virtual bool isStarted()
		{
			return started;
		}

		public virtual INetVizCollectorService getNetVizService()
		{
			return netVizService;
		}

		public virtual NetVizPropertyReader getPropertyReader()
		{
			return propertyReader;
		}

		public virtual NetVizAgentInfo getAgentInfo()
		{
			return agentInfo;
		}

		public virtual IAgentScheduledExecutorService getAgentRequestExecutor()
		{
			return agentRequestExecutor;
		}
	}

}
