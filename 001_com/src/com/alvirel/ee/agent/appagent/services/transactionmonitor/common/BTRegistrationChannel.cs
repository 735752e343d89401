/*
 * Builds one BT registration request per call, carrying the transactions to register, backend and
 * optional federation metadata updates, and EUM bt ids. It sends the request to the controller and
 * wraps a readable reply in a BTRegistrationResponseObject, or returns null when sending, reading
 * or parsing fails. Each successful round trip's duration is reported to an averaged "BT
 * Registration" metric under the Agent, Agent Channels category. hotDisable drops that aggregator
 * and hotEnable rebuilds it. When debug listeners exist, a helper turns the request and response
 * into debug events carrying their payloads.
 */
using System;
using System.Collections.Generic;


namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	using ILogger = AlviRel.Log.ILogger;
	using LazyLogger = AlviRel.Log.LazyLogger;
	using ChattyLogger = AlviRel.Log.ChattyLogger;

	using AgentDebugEventSender = com.alvirel.ee.agent.debug.AgentDebugEventSender;
	using AgentDebugBTRegistrationEvent = com.alvirel.ee.agent.debug.events.AgentDebugBTRegistrationEvent;
	using BackendRegistrationDelegate = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.BackendRegistrationDelegate;
	using MetricAggregatorType = com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.MetricAggregatorType;
	using AgentRawMetricIdentifier = com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.AgentRawMetricIdentifier;
	using IMetricAggregator = com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot.IMetricAggregator;
	using IMetricReporterFactory = com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.IMetricReporterFactory;
	using IConfigManager = com.alvirel.ee.agent.appagent.kernel.spi.IConfigManager;
	using IConfigurationChannel = com.alvirel.ee.agent.appagent.kernel.spi.IConfigurationChannel;
	using IMetricHandler = com.alvirel.ee.agent.appagent.kernel.nonboot.spi.IMetricHandler;
	using AgentRequestLogger = com.alvirel.ee.agent.appagent.kernel.config.AgentRequestLogger;
	using AgentRestRequestFactory = com.alvirel.ee.agent.appagent.kernel.AgentRestRequestFactory;
	using CategoryNav = com.alvirel.ee.metrics.boot.CategoryNav;
	using PerformanceCounter = com.alvirel.ee.metrics.boot.PerformanceCounter;
	using FederationMetadataRegistrationDelegate = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.federation.FederationMetadataRegistrationDelegate;
	using MetricClusterRollupType = com.alvirel.ee.controller.api.constants.MetricClusterRollupType;
	using MetricHoleHandlingType = com.alvirel.ee.controller.api.constants.MetricHoleHandlingType;
	using MetricTimeRollupType = com.alvirel.ee.controller.api.constants.MetricTimeRollupType;
	using UnresolvedBackendCallInfo = com.alvirel.ee.controller.api.dto.UnresolvedBackendCallInfo;
	using BusinessTransaction = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.BusinessTransaction;
	using RegisteredMetadata = com.alvirel.ee.controller.api.dto.federation.RegisteredMetadata;
	using IBTRegistrationRequest = com.alvirel.ee.rest.controller.request.spi.IBTRegistrationRequest;
	using IHttpExecutionResponse = com.alvirel.ee.util.spi.IHttpExecutionResponse;
	using ClockUtils = com.alvirel.ee.util.clock.ClockUtils;
	using CollectionHelper = com.alvirel.ee.util.collections.CollectionHelper;
	using StringOperations = com.alvirel.ee.util.stringop.StringOperations;

	/// <summary>
	/// Talks with the controller to register the transactions and receives data back from the controller
	/// based upon the transactions registered.
	/// </summary>
	public class BTRegistrationChannel
	{

		private static readonly ILogger logger = new LazyLogger("com.alvirel.BT.BTRegistrationChannel");

		/// <summary>
		/// How many consecutive bad BT registration responses should we let warn?
		/// </summary>
		private const int BAD_RESPONSE_MAX_WARNINGS = 5;

		private readonly IConfigurationChannel configChannel;
		/// <summary>
		/// Wraps the channel logger and is handed both to the request factory and to the response
		/// parser.
		/// </summary>
		private readonly ILogger btRESTRequestLogger;

		private readonly BTRegistrationChannelDebugHelper btRegistrationChannelDebugHelper;
		private readonly BackendRegistrationDelegate backendRegistrationDelegate;
		private readonly FederationMetadataRegistrationDelegate metadataRegistrationDelegate;

		private readonly IMetricReporterFactory metricReporterFactory;
		/// <summary>
		/// Not readonly because hotDisable and hotEnable replace it; null means round-trip times
		/// are not reported.
		/// </summary>
		private IMetricAggregator artMetricAggregator;

		/// <summary>
		/// Counts consecutive null replies. It is checked before incrementing against a limit of 5,
		/// so replies 1 to 5 warn and later ones stay silent until a parsed reply resets it to 0.
		/// </summary>
		private int numBadResponseWarningsIssued;

		internal BTRegistrationChannel(IConfigManager configManager, IMetricHandler metricHandler, BTRegistrationChannelDebugHelper btRegistrationChannelDebugHelper, BackendRegistrationDelegate backendRegistrationDelegate, FederationMetadataRegistrationDelegate metadataRegistrationDelegate)
		{
			this.backendRegistrationDelegate = backendRegistrationDelegate;
			this.metadataRegistrationDelegate = metadataRegistrationDelegate;
			configChannel = configManager.getIConfigChannel();
			btRESTRequestLogger = new ChattyLogger(logger);
			metricReporterFactory = metricHandler.getAggregatorFactory();
			this.btRegistrationChannelDebugHelper = btRegistrationChannelDebugHelper;
			// May end up null if the factory throws; registration still works, just without
			// timing.
			artMetricAggregator = getARTMetricAggregator(metricReporterFactory);
		}

		/// <summary>
		/// Identifies an average metric that also averages over time and stays per node in cluster
		/// rollup. Any exception from the factory is logged as a warning and yields null.
		/// </summary>
		private IMetricAggregator getARTMetricAggregator(IMetricReporterFactory metricAggregatorFactory)
		{
			CategoryNav agentChannels = new CategoryNav("Agent");
			agentChannels.addMetricLink("Agent Channels");
			AgentRawMetricIdentifier metricIdentifier = new AgentRawMetricIdentifier((new PerformanceCounter(agentChannels, "BT Registration")).getStringRepresentation(), MetricAggregatorType.AVERAGE, MetricTimeRollupType.AVERAGE, MetricClusterRollupType.INDIVIDUAL, MetricHoleHandlingType.REGULAR_COUNTER);
			try
			{
				return metricAggregatorFactory.safeGetAggregator(metricIdentifier);
			}
			catch (Exception t)
			{
				logger.Warn(t, "Failed to create metric aggregator for BT Registration");
			}
			return null;
		}

		/// <summary>
		/// Registers the transactions with the controller. </summary>
		/// <param name="transactionsToRegister"> List of transactions to be registered </param>
		/// <param name="eumCanEnableArray"> the eum bt ids to be registered w/controller for enablement </param>
		/// <returns> Result of the registration containing the status of the transaction ids </returns>
		internal virtual BTRegistrationResponseObject registerWithController(IList<BusinessTransaction> transactionsToRegister, long[] eumCanEnableArray)
		{
			// Taken before the request is built, so the reported time covers building, sending and
			// parsing.
			long startTime = ClockUtils.getCurrentTime();
			IBTRegistrationRequest registrationRequest = AgentRestRequestFactory.getAgentRESTRequestFactory().getBTRegistrationRequest(configChannel.getControllerHost(), configChannel.getControllerPort(), configChannel.getMachineID(), btRESTRequestLogger);
			registrationRequest.setComponentNodeId(configChannel.getNodeIDString());
			// A null list would throw here. An empty one skips setTransactions, but the request is
			// still sent, so backend, federation and EUM data still go out.
			if (transactionsToRegister.Count != 0)
			{
				registrationRequest.setTransactions(transactionsToRegister);
				logger.Info($"Sending transactions to register {CollectionHelper.collectionToString(transactionsToRegister)}");
			}

			// Called without a null check, unlike the metadata delegate below, which is optional.
			backendRegistrationDelegate.updateRequest(registrationRequest);

			if (metadataRegistrationDelegate != null)
			{
				metadataRegistrationDelegate.updateRequest(registrationRequest);
			}

			// A null or empty array leaves the EUM field unset on the request.
			if (eumCanEnableArray != null && eumCanEnableArray.Length != 0)
			{
				logger.Info($"Sending eum transactions to register {StringOperations.convertToCommaSeparateString(eumCanEnableArray)}");
				registrationRequest.setEumAutoEnablePossibleBtIds(eumCanEnableArray);
			}

			// Fired before sending, so listeners see the request even when the send fails.
			if (AgentDebugEventSender.hasBTChannelListeners)
			{
				btRegistrationChannelDebugHelper.handleBTRegsitrationRequest(registrationRequest);
			}
			IHttpExecutionResponse httpResponse = registrationRequest.sendRequest();
			// A transport exception or a non-OK status returns null without touching the bad-reply
			// counter.
			if (httpResponse.isExceptionHappened() || httpResponse.isStatusNotOk())
			{
				logger.Error($"Could not register Business Transactions{httpResponse.getExceptionMessage()}");
				return null;
			}
			// Declared outside the try so it can be checked once parsing is done.
			IBTRegistrationRequest btRegistrationResponse;
			try
			{
				// Returns null when the reply cannot be turned into a response; a
				// ResponseReadException instead logs a warning and returns null.
				btRegistrationResponse = AgentRestRequestFactory.getAgentRESTRequestFactory().getBTRegistrationResponse(httpResponse, btRESTRequestLogger);
				if (btRegistrationResponse != null)
				{
					// Any parsed reply ends the run of bad replies, so warnings can fire again
					// after the next five failures.
					numBadResponseWarningsIssued = 0;
					if (btRegistrationResponse.isContextualLoggingEnabled())
					{
						// The response itself decides whether the request and response pair is
						// logged.
						AgentRequestLogger.log("BTRegistration", registrationRequest, btRegistrationResponse);
					}
				}
				else if (numBadResponseWarningsIssued++ < BAD_RESPONSE_MAX_WARNINGS)
				{
					logger.Warn("Unable to get BTRegistrationResponse from controller");
				}
			}
			catch (com.alvirel.ee.rest.ResponseReadException rre)
			{
				logger.Warn($"Error in BT registration {rre}");
				return null;
			}
			// A null reply returns null even after the warnings have stopped.
			if (btRegistrationResponse == null)
			{
				return null;
			}
			if (AgentDebugEventSender.hasBTChannelListeners)
			{
				// No diagnostic data is attached on this path.
				btRegistrationChannelDebugHelper.handleBTRegistrationResponse(registrationRequest, btRegistrationResponse, null);
			}
			if (artMetricAggregator != null)
			{
				// Only successful round trips reach here, so failures never lower or raise the
				// average.
				artMetricAggregator.report(ClockUtils.getCurrentTime() - startTime);
			}

			return new BTRegistrationResponseObject(btRegistrationResponse);
		}

		public virtual void hotDisable()
		{
			// Later registrations skip timing until hotEnable is called.
			artMetricAggregator = null;
		}

		public virtual void hotEnable()
		{
			// Rebuilds only when absent, so repeated enables keep the existing aggregator.
			if (artMetricAggregator == null)
			{
				artMetricAggregator = getARTMetricAggregator(metricReporterFactory);
			}
		}
	}

	/// <summary>
	/// Turns registration requests and responses into AgentDebugBTRegistrationEvent objects and
	/// hands them to the AgentDebugEventSender instance.
	/// </summary>
	public class BTRegistrationChannelDebugHelper
	{

		private static readonly ILogger logger = new LazyLogger("com.alvirel.BTRegistrationChannelDebugHelper");

		public BTRegistrationChannelDebugHelper()
		{
		}

		public virtual void handleBTRegsitrationRequest(IBTRegistrationRequest request)
		{
			sendEvent(request, null, "agent_bt_regisration_request", null);
		}

		/// <summary>
		/// The response's payload becomes the event payload and the request's payload is attached
		/// as the request payload.
		/// </summary>
		public virtual void handleBTRegistrationResponse(IBTRegistrationRequest request, IBTRegistrationRequest response, IList<com.alvirel.ee.controller.api.dto.ApplicationDiagnosticData> adds)
		{
			sendEvent(response, request, "agent_bt_registration_response", adds);
		}

		private void sendEvent(IBTRegistrationRequest requestOrResponse, IBTRegistrationRequest requestOnResponse, string type, IList<com.alvirel.ee.controller.api.dto.ApplicationDiagnosticData> adds)
		{
			// Checking the level first avoids building the message when debug logging is off.
			if (logger.IsDebugEnabled)
			{
				logger.Debug($"Firing BT registration channel {requestOrResponse} event");
			}

			AgentDebugBTRegistrationEvent agentDebugBTRegistrationEvent = new AgentDebugBTRegistrationEvent(type, requestOrResponse.getPayload());

			if (requestOnResponse != null)
			{
				agentDebugBTRegistrationEvent.setRequestPayload(requestOnResponse.getPayload());
			}
			if (adds != null)
			{
				// The entries are copied into a new list, so the event holds its own list rather
				// than the caller's.
				List<com.alvirel.ee.controller.api.dto.ApplicationDiagnosticData> applicationDiagnosticData = new List<com.alvirel.ee.controller.api.dto.ApplicationDiagnosticData>();
				CollectionHelper.addAll(applicationDiagnosticData, adds);
				agentDebugBTRegistrationEvent.setApplicationDiagnosticDatas(applicationDiagnosticData);
			}
			AgentDebugEventSender.getInstance().onEvent(agentDebugBTRegistrationEvent);
		}

	}

}
