/*
 * Fetches NetViz configuration from the controller and turns the collector service's monitoring on
 * or off based on the result. refreshConfiguration first checks the controller version for .NET
 * agents, then calls sendRequest and processResponse. sendRequest builds a request through the
 * factory and lets each registered listener fill it in before sending. processResponse reads the
 * reply and passes it to the same listeners. These steps share two consecutive-failure counters,
 * one for controller replies and one for listener connection errors, and once either reaches the
 * limit refreshConfiguration disables monitoring.
 */
using System;
using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.rest;
using com.alvirel.ee.rest.controller.request.spi.controller;
using com.alvirel.ee.service.netviz.logging;
using com.alvirel.ee.service.netviz.rest.agent;
using com.alvirel.ee.service.netviz.rest.controller;
using com.alvirel.ee.service.netviz.service;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.version;
using AlviRel.Log;

namespace com.alvirel.ee.service.netviz.config.channel
{

	public class NetVizConfigurationChannel
	{
		private static readonly ILogger log = new LazyLogger(LogUtils.LOG_CONTEXT + "NetVizConfigurationChannel");

		// Setup a rate-limited log to avoid repeated logs.
		// Log at most 3 times every 30 mins
		private static readonly ILogger rateLimitLogger = LogManager.CreateRateLimitLogger(log, LOGS_PER_INTERVAL, LOG_LIMIT_INTERVAL_MILLIS);


		private const int LOG_LIMIT_INTERVAL_MILLIS = 30 * 60 * 1000; //30 mins

		private const int LOGS_PER_INTERVAL = 3;

		private readonly INetVizCollectorService netvizService;
		private INetVizRESTRequestFactory restRequestFactory;

		/// <summary>
		/// Listeners run in the order they were added, in both sendRequest and processResponse; a
		/// listener added twice is called twice.
		/// </summary>
		private IList<INetVizConfigRefreshListener> configRefreshListeners;

		/// <summary>
		/// Only processResponse changes this: it is incremented for each failed or non-OK reply and
		/// reset to zero by any other reply.
		/// </summary>
		private int consecutiveConfigChannelFailureCount = 0;
		/// <summary>
		/// Counts connection errors thrown by listeners while they fill in the request; it is reset
		/// only when every listener finishes without throwing.
		/// </summary>
		private int consecutiveAgentConnectionFailureCount = 0;

		/// <summary>
		/// One limit serves both counters; with 3, the third consecutive failure of either kind
		/// disables monitoring.
		/// </summary>
		private int maxConfigRequestFailuresToMuteAgent = 3;

		private IConfigurationChannel agentConfigChannel;

		public NetVizConfigurationChannel(INetVizCollectorService netvizService, IConfigurationChannel agentConfigChannel, INetVizRESTRequestFactory restRequestFactory) : base()
		{
			this.netvizService = netvizService;
			this.agentConfigChannel = agentConfigChannel;
			this.restRequestFactory = restRequestFactory;
			this.configRefreshListeners = new List<INetVizConfigRefreshListener>();
		}


		public virtual void refreshConfiguration()
		{
			ControllerVersion controllerVersion = netvizService.getConfigChannel().getControllerVersion();
			ControllerVersion MIN_NETWORK_MONITORING_VERSION_FOR_DOTNET = new ControllerVersion(4, 5, 14);

			// On a .NET agent with a controller older than 4.5.14, monitoring is disabled before
			// any request is sent, so neither counter changes.
			if (AgentProperties.getInstance().isDotNet() && !controllerVersion.isGreaterThanEquals(MIN_NETWORK_MONITORING_VERSION_FOR_DOTNET))
			{
				rateLimitLogger.Warn($"NetViz: Network monitoring for dotnet Agent is not supported for controller version [{controllerVersion.ToString()}]. Version should be greater than or equal to 4.5.14");
				netvizService.disableMonitoring();
				return;
			}

			IHttpExecutionResponse response;
			bool disableMonitoring = false;

			log.Trace("NetViz: refresh configuration start");
			// The request is sent even when listeners failed to update it, and processResponse
			// then updates the controller failure counter.
			response = sendRequest();
			processResponse(response);
			log.Trace("NetViz: refresh configuration end");

			if (consecutiveConfigChannelFailureCount >= maxConfigRequestFailuresToMuteAgent)
			{
				log.Warn($"NetViz: Number of communication tries [{consecutiveConfigChannelFailureCount}] with controller exceeded maximum allowed [{maxConfigRequestFailuresToMuteAgent}]. Disabling config requests.");
				disableMonitoring = true;
			}

			if (consecutiveAgentConnectionFailureCount >= maxConfigRequestFailuresToMuteAgent)
			{
				rateLimitLogger.Warn($"NetViz: Number of communication failures with netviz agent exceeded maximum allowed [{maxConfigRequestFailuresToMuteAgent}]. Disabling config requests.");
				disableMonitoring = true;
			}

			// The counters are not reset here, so each later refresh that still fails disables
			// monitoring again; a successful reply clears the controller counter and may re-enable
			// monitoring in processResponse.
			if (disableMonitoring)
			{
				netvizService.disableMonitoring();
			}
		}

		public virtual void addConfigRefreshListeners(INetVizConfigRefreshListener listener)
		{
			configRefreshListeners.Add(listener);
		}

		protected internal virtual IHttpExecutionResponse sendRequest()
		{
			INetVizControllerConfigurationRequest netVizControllerConfigurationRequest;
			netVizControllerConfigurationRequest = restRequestFactory.getNetVizConfigurationRequest(agentConfigChannel, log);

			try
			{
				foreach (INetVizConfigRefreshListener configRefreshListener in configRefreshListeners)
				{
					configRefreshListener.updateConfigRequest(netVizControllerConfigurationRequest);
				}
				consecutiveAgentConnectionFailureCount = 0;
			}
			catch (Exception e)
			{
				if (!netvizService.isMonitoringDisabled())
				{
					log.Warn($"NetViz: exception when updating config request with error {e.ToString()}");
				}
				log.Debug(e, "NetViz: request processing exception");
				// The agent error is recognised when thrown directly or wrapped one level deep as
				// the inner exception; deeper nesting is not unwrapped.
				if (e is NetVizAgentException || e.InnerException is NetVizAgentException)
				{
					NetVizAgentException netVizAgentException;
					if (e is NetVizAgentException)
					{
						netVizAgentException = (NetVizAgentException) e;
					}
					else
					{
						netVizAgentException = (NetVizAgentException) e.InnerException;
					}
					// Only connection errors are counted; other agent errors and other exceptions
					// are logged but leave the counter unchanged.
					if (netVizAgentException.isConnectionError())
					{
						consecutiveAgentConnectionFailureCount++;
						// Example: with a limit of 3, the first failure logs 2 remaining and the
						// second logs 1; the third gives 0, logs nothing, and refreshConfiguration
						// then disables monitoring.
						var attempts = maxConfigRequestFailuresToMuteAgent - consecutiveAgentConnectionFailureCount;
						if (attempts > 0)
						{
							log.Warn($"NetViz: [{attempts}] more times before disabling config refresh task");
						}
					}
				}
			}

			// These setters run after the listeners, so the node and agent ids are set last, just
			// before sending.
			netVizControllerConfigurationRequest.setComponentNodeId(agentConfigChannel.getNodeIDString());
			netVizControllerConfigurationRequest.setAgentId(netvizService.getAgentId());

			if (log.IsDebugEnabled)
			{
				log.Debug($"NetViz: sending request [{netVizControllerConfigurationRequest.toStringPayload()}] to controller");
			}

			return netVizControllerConfigurationRequest.sendRequest();
		}

		protected internal virtual void processResponse(IHttpExecutionResponse response)
		{
			// An exception during sending or a non-OK status counts as one controller failure and
			// skips parsing and listeners.
			if (response.isExceptionHappened() || response.isStatusNotOk())
			{
				log.Warn($"NetViz-ConfigChannel-039 : NetViz configuration retrieval failed with reason [{response.getExceptionMessage()}]");
				consecutiveConfigChannelFailureCount++;
			}
			else
			{
				// The counter is reset before parsing, so a reply that fails to parse still clears
				// earlier failures.
				consecutiveConfigChannelFailureCount = 0;
				INetVizControllerConfigurationRequest netVizControllerRequest = null;

				try
				{
					netVizControllerRequest = restRequestFactory.getNetVizConfigurationResponse(response, log);

					if (log.IsDebugEnabled)
					{
						log.Debug($"NetViz: got response [{netVizControllerRequest.toStringPayload()}] from controller");
					}

					// The controller's flag decides the service state: disabled turns monitoring
					// off, otherwise a previously disabled service is turned back on.
					if (netVizControllerRequest.isMonitoringDisabled())
					{
						if (!netvizService.isMonitoringDisabled())
						{
							log.Warn("NetViz: agent validation failed. Disabling Monitoring. ");
						}
						netvizService.disableMonitoring();
					}
					else
					{
						if (netvizService.isMonitoringDisabled())
						{
							log.Info("NetViz: agent validation passed. Enable Monitoring");
							netvizService.enableMonitoring();
						}
					}

					// Listeners receive the response only after the monitoring state is updated; a
					// caught exception from one listener skips the listeners after it, and other
					// exception types propagate out of refreshConfiguration.
					foreach (INetVizConfigRefreshListener configRefreshListener in configRefreshListeners)
					{
						configRefreshListener.processConfigResponse(netVizControllerRequest);
					}
				}
				catch (ResponseReadException e)
				{
					log.Warn($"NetViz: error [{e.Message}] parsing response");
				}
				catch (NetVizAgentException e)
				{
					// No rate limit for netviz agent unavailable error since they can recover over time
					if (!netvizService.isMonitoringDisabled())
					{
						log.Warn($"NetViz: exception when updating config response with error {e.Message}");
					}
					log.Debug(e, "NetViz: response processing exception");
				}
			}
		}

		/// <summary>
		/// Custom access only for unit tests.
		/// </summary>
		/// <param name="restRequestFactory"> the rest request factory </param>
		public virtual void setRestRequestFactory(INetVizRESTRequestFactory restRequestFactory)
		{
			// Replaces the factory used by later sendRequest and processResponse calls.
			this.restRequestFactory = restRequestFactory;
		}
	}

}
