/*
 * Exchanges transient operation data with the controller for the agent's transient event channel.
 * The base class receives the logger, time skew handler, per-session-type handlers and scheduler;
 * this subclass adds the configuration channel. It overrides two REST calls: one fetches pending
 * operations and one posts operation results. Both build a transient event data request for the
 * channel's controller host, port and machine id, stamped with the skew-corrected current time and
 * the node id as text. Logged failures and read errors end in an empty list.
 */
using System;
using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.kernel.config;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.commonservices.timeskewhandling.spi;
using com.alvirel.ee.agent.commonservices.transientoperations;
using com.alvirel.ee.agent.util.collection;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.events;
using com.alvirel.ee.rest;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.spi;
namespace com.alvirel.ee.agent.appagent.kernel.controller.events
{
    public class TransientEventChannel : ATransientEventChannel, ITransientEventChannel, ITransientEventChannelLanguageSpecific
    {
        /// <summary>
        /// Everything except the configuration channel is handed to the base class; the channel is
        /// kept here for both REST calls.
        /// </summary>
        protected internal TransientEventChannel(AlviRel.Log.ILogger logger, IControllerTimeSkewHandler timeSkewHandler, ADMap<TransientOperationConstants.SESSION_TYPE?, ITransientSessionOperationsHandler> handlers, IConfigurationChannel configChannel, IAgentScheduledExecutorService scheduler) : base(logger, timeSkewHandler, handlers, scheduler)
        {
            this.configChannel = configChannel;
        }

        protected internal override IList<ITransientOperationInfo> getOperationsFromController(AlviRel.Log.ILogger logger)
        {
            // Nothing is requested until the configuration channel reports itself initialized;
            // until then an empty list is returned.
            if (!configChannel.isInitialized())
            {
                return AgentCollectionHelper.emptyList<ITransientOperationInfo>();
            }
            ITransientEventDataRequest request = AgentRestRequestFactory.getAgentRESTRequestFactory().getTransientEventDataRequest(configChannel.getControllerHost(), configChannel.getControllerPort(), configChannel.getMachineID(), logger);
            // The local clock reading is corrected by the current skew snapshot and then converted
            // to a DateTime for the request.
            long timestamp = timeSkewHandler.getTimeSkewSnapshot().adjustForSkew(ClockUtils.getCurrentTime());
            request.setTimestamp(ClockUtilsHelper.getDateFromLong(timestamp));
            request.setComponentNodeId(Convert.ToString(configChannel.getNodeID()));
            IHttpExecutionResponse response = request.sendRequest();
            if (response.isExceptionHappened())
            {
                // The warning is skipped while a connection limit is active; the result is still
                // an empty list.
                if (!response.isConnectionLimitActive())
                {
                    logger.Warn($"Error sending event data to controller: {response.getExceptionMessage()}");
                }
                return AgentCollectionHelper.emptyList<ITransientOperationInfo>();
            }
            try
            {
                ITransientEventDataRequest result = AgentRestRequestFactory.getAgentRESTRequestFactory().getTransientEventDataResponse(response, logger);
                if (result.isContextualLoggingEnabled())
                {
                    AgentRequestLogger.log("TransientEventChannel", request, result);
                }
                // A failed controller status is only logged and falls through to the empty list at
                // the end.
                if (!result.isStatusSuccess())
                {
                    logger.Warn($"Error in controller while processing event request {result.getStatusMessage()}");
                }
                else
                {
                    // A null or empty event list is treated the same as receiving no operations.
                    if (result.getEvents() != null && result.getEvents().Count > 0)
                    {
                        if (logger.IsTraceEnabled)
                        {
                            logger.Trace($"Received [{result.getEvents().Count}] operations from controller.");
                        }
                        // Returns the received TransientEventData items as a list of
                        // ITransientOperationInfo for the base class to process.
                        return CollectionHelper.getNewList<ITransientOperationInfo, TransientEventData>(result.getEvents());
                    }
                    if (logger.IsTraceEnabled)
                    {
                        logger.Trace("No operations received from controller.");
                    }
                }
            }
            catch (ResponseReadException e)
            {
                logger.Warn((System.Exception)e, "Error in reading event data response");
            }
            // Reached after a failed status, a reply with no events, or a read error.
            return AgentCollectionHelper.emptyList<ITransientOperationInfo>();
        }

        /// <summary>
        /// Logs every result, stamps all events with this node's id and one skew-corrected
        /// timestamp, and posts them in a single request. The returned list is empty whatever the
        /// controller answers.
        /// </summary>
        protected internal override IList<ITransientOperationInfo> sendEventsToController(IList<TransientEventData> events, AlviRel.Log.ILogger logger)
        {
            foreach (TransientEventData aTransientEvent in events)
            {
                com.alvirel.ee.controller.api.dto.transientoperations.ITransientOperationResult[] @operator = aTransientEvent.getData();
                // For example, an event whose getData returns three results logs "Sending
                // [3-element] result ... result [non-null]"; a null array logs NULL in both
                // places.
                logger.Info($"Sending [{(@operator == null ? "NULL" : (Convert.ToString(@operator.Length) + "-element"))}] result for operation [{aTransientEvent.getOperation()}], opId [{aTransientEvent.getOpId()}], result [{(@operator == null ? "NULL" : "non-null")}]");
                // Per-result detail is written only at debug level, one line for each array
                // element.
                if (logger.IsDebugEnabled)
                {
                    if (@operator != null)
                    {
                        for (int i = 0; i < @operator.Length; i++)
                        {
                            logger.Debug($"Result is [{@operator[i]}]");
                        }
                    }
                    else
                    {
                        logger.Debug("Result is NULL");
                    }
                }
            }
            ITransientEventDataRequest request = AgentRestRequestFactory.getAgentRESTRequestFactory().getTransientEventDataRequest(configChannel.getControllerHost(), configChannel.getControllerPort(), configChannel.getMachineID(), logger);
            long timestamp = timeSkewHandler.getTimeSkewSnapshot().adjustForSkew(ClockUtils.getCurrentTime());
            // One timestamp is computed and used both for the request, as a DateTime, and for
            // every event, as the raw long, so all share the same moment.
            DateTime dateFromLong = ClockUtilsHelper.getDateFromLong(timestamp);
            request.setTimestamp(dateFromLong);
            request.setComponentNodeId(Convert.ToString(configChannel.getNodeID()));
            // The events are changed in place, so the caller's objects keep the node id and
            // timestamp after this call.
            foreach (TransientEventData updatedEvent in events)
            {
                updatedEvent.setNodeId(configChannel.getNodeID());
                updatedEvent.setTimestamp(timestamp);
            }
            request.addEvents(events);
            IHttpExecutionResponse response = request.sendRequest();
            if (response.isExceptionHappened())
            {
                logger.Warn($"Error sending event data to controller: {response.getExceptionMessage()}");
            }
            try
            {
                ITransientEventDataRequest result = AgentRestRequestFactory.getAgentRESTRequestFactory().getTransientEventDataResponse(response, logger);
                if (result.isContextualLoggingEnabled())
                {
                    AgentRequestLogger.log("TransientEventChannel", request, result);
                }
                if (!result.isStatusSuccess())
                {
                    logger.Warn($"Error in controller while processing event request {result.getStatusMessage()}");
                }
            }
            catch (ResponseReadException e)
            {
                logger.Warn((System.Exception)e, "Error in reading event data response");
            }
            // Results are fire-and-forget: this path never returns operations, even when the
            // controller replies successfully.
            return AgentCollectionHelper.emptyList<ITransientOperationInfo>();
        }
        /// <summary>
        /// Set once by the constructor; it supplies the controller address, machine id, node id and
        /// initialization state for both requests.
        /// </summary>
        private com.alvirel.ee.agent.appagent.kernel.spi.IConfigurationChannel configChannel;
    }
}
