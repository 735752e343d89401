/*
 * Exchanges transient operation data with the controller over REST: one method fetches pending
 * operations for this node, the other pushes result data back. Both build the same request from
 * the configuration channel's host, port, machine ID and node ID, and stamp it with the current
 * time corrected by the time-skew snapshot. They then parse the response, log problems, and catch
 * RESTException instead of letting it escape. Fetching returns nothing until the configuration
 * channel is initialized, and sending always returns an empty list whatever the controller
 * answers.
 */
using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.kernel.config;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.commonservices.timeskewhandling.spi;
using com.alvirel.ee.agent.commonservices.transientoperations;
using com.alvirel.ee.agent.util.collection;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto.transientoperations;
using com.alvirel.ee.events;
using com.alvirel.ee.rest;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.logging;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.agent.appagent.kernel.controller.events
{
	public class TransientEventChannel : ATransientEventChannel, ITransientEventChannel, ITransientEventChannelLanguageSpecific
	{
		private readonly IConfigurationChannel configChannel;

		protected internal TransientEventChannel(ILogger logger, IControllerTimeSkewHandler timeSkewHandler, IMap<TransientOperationConstants.SESSION_TYPE?, ITransientSessionOperationsHandler> handlers, IConfigurationChannel configChannel, IScheduler scheduler) : base(logger, timeSkewHandler, handlers, scheduler)
		{
			this.configChannel = configChannel;
		}

		protected internal override IList<ITransientEvent> getOperationsFromController(ILogger logger)
		{
			// Until the configuration channel reports itself initialized, no request is made and
			// an empty list is returned.
			if (!configChannel.isInitialized())
			{
				return AgentCollectionHelper.emptyList<ITransientEvent>();
			}

			IAgentRestRequest request = AgentRestRequestFactory.getAgentRESTRequestFactory().getTransientEventDataRequest(configChannel.getControllerHost(), configChannel.getControllerPort(), configChannel.getMachineID(), logger);
			// compute the time of this request, accounting for agent's/controllers' known clock skew
			ControllerTimeSkewSnapshot snapshot = (ControllerTimeSkewSnapshot) timeSkewHandler.getTimeSkewSnapshot();
            long now = ClockHelper.getCurrentTimeMillis();
			// Correction only applies when a skew is flagged: a lagging agent adds the skew,
			// otherwise it is subtracted. For example, a local time of 1,000,000 ms with a 300 ms
			// skew becomes 1,000,300 when the agent lags and 999,700 when it does not.
			if (snapshot.isTimeSkewed)
			{
                if (snapshot.isAgentLagging)
				{
					now += snapshot.skew;
				}
				else
				{
					now -= snapshot.skew;
				}
			}
			request.setLastServerTime(TimestampConverter.convertUtcToTimelineFormat(now));
			request.setNodeId(System.Convert.ToString(configChannel.getNodeID()));

			ICancellable resp = request.request();
			// A cancelled request yields an empty list, and the warning is left out when the
			// cancellation is marked suppressed.
			if (resp.isCancelled())
			{
				if (!resp.isSuppressed())
				{
					logger.warn("Failure to retrieve operational data from controller because the REST communication was interrupted. Message from controller: " + resp.getCancellationMessage());
				}
				return AgentCollectionHelper.emptyList<ITransientEvent>();
			}
			try
			{
				IAgentRestResponse response = AgentRestRequestFactory.getAgentRESTRequestFactory().getTransientEventDataResponse(resp, logger);
				// The error check and the correctness check are independent, so one response can
				// log twice, and its data is still read even when it is not correct.
				if (response.hasErrors())
				{
					AgentRequestLogger.log("Server operational data retrieval", request, response);
				}
				if (!response.isCorrect())
				{
					logger.warn("Failure to send operational data; message from controller :" + response.getErrorMessage());
				}
				// Null or empty transient data falls through to the trace below and the empty list
				// at the end.
				if (response.getTransientData() != null && response.getTransientData().Count > 0)
				{
					if (logger.isTraceEnabled())
					{
						logger.trace("Received " + response.getTransientData().Count + " messages from controller to process");
					}
					// Converts the received ITransientEventData list into the ITransientEvent list
					// that callers expect.
					return CollectionHelper.toTStreamGenericList<ITransientEvent, ITransientEventData>(response.getTransientData());
				}
				if (logger.isTraceEnabled())
				{
					logger.trace("Received no messages from controller to process");
				}
			}
			catch (RESTException t)
			{
				logger.warn("Unable to get operational data", t);
			}
			return AgentCollectionHelper.emptyList<ITransientEvent>();
		}

		protected internal override IList<ITransientEvent> sendEventsToController(IList<ITransientEventData> events, ILogger logger)
		{
			// This loop only runs with debug enabled and casts each element to ITransientEvent, so
			// in that mode every element must also implement that interface.
			if (logger.isDebugEnabled())
			{
				foreach (ITransientEventData @event in events)
				{
					System.Array results = ((ITransientEvent) @event).getResults();
					if (results is ITransientOperationResult[])
					{
						ITransientOperationResult[] resultsArray = (ITransientOperationResult[]) results;
						for (int i = 0; i < resultsArray.Length; i++)
						{
							ITransientOperationResult result = resultsArray[i];
							logger.debug("Sending response " + result + " corresponding to operation ");
						}
					}
					else
					{
						logger.debug("No results found in events");
					}
				}
			}
			
			IAgentRestRequest request = AgentRestRequestFactory.getAgentRESTRequestFactory().getTransientEventDataRequest(configChannel.getControllerHost(), configChannel.getControllerPort(), configChannel.getMachineID(), logger);
			// compute the time of this request, accounting for agent's/controllers' known clock skew
			ControllerTimeSkewSnapshot snapshot = (ControllerTimeSkewSnapshot) timeSkewHandler.getTimeSkewSnapshot();
            long now = ClockHelper.getCurrentTimeMillis();
			if (snapshot.isTimeSkewed)
			{
                if (snapshot.isAgentLagging)
				{
					now += snapshot.skew;
				}
				else
				{
					now -= snapshot.skew;
				}
			}
			// The request carries the skew-corrected time in timeline format, while each event
			// below gets the same value as raw milliseconds.
			System.DateTime convertedNow = TimestampConverter.convertUtcToTimelineFormat(now);
            request.setLastServerTime(convertedNow);
			request.setNodeId(System.Convert.ToString(configChannel.getNodeID()));
			// map all responses to the request time
			foreach (ITransientEventData @event in events)
			{
				@event.setNodeId(configChannel.getNodeID());
                // Every outgoing event gets this node's ID and the one shared transmission time,
                // which ties them all to this request.
                @event.setTransmissionTime(now);
			}

			request.setTransientData(events);
			ICancellable resp = request.request();
			// Unlike fetching, a cancellation here only warns, ignores suppression, and still goes
			// on to parse the response.
			if (resp.isCancelled())
			{
				logger.warn("Failure to transmit operational data to controller because the REST communication was interrupted. Message from controller: " + resp.getCancellationMessage());
			}
			try
			{
				IAgentRestResponse response = AgentRestRequestFactory.getAgentRESTRequestFactory().getTransientEventDataResponse(resp, logger);
				if (response.hasErrors())
				{
					AgentRequestLogger.log("Server operational data retrieval", request, response);
				}
				if (!response.isCorrect())
				{
					logger.warn("Failure to transmit operational data to controller; message from controller :" + response.getErrorMessage());
				}
			}
			catch (RESTException t)
			{
				logger.warn("Failure to transmit operational data to controller", t);
			}
			// The result is empty whether or not the transmission succeeded, so callers get no
			// events back from a send.
			return AgentCollectionHelper.emptyList<ITransientEvent>();
		}
	}
}
