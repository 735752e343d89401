/*
 * Uploads one timeslice of agent events to the controller over REST. publish skips empty batches
 * and refuses to send while the configuration channel is unregistered. It then optionally mirrors
 * the batch to debug listeners, builds a request carrying application, BT and machine events, and
 * passes it to sendRequest. sendRequest returns false only for a transport error or a non-OK HTTP
 * status; once a response arrives, every path returns true. A counter limits how often the warning
 * about missing responses is logged.
 */
using com.alvirel.ee.agent.appagent.kernel.config;
using com.alvirel.ee.agent.commonservices.eventgeneration.events;
using com.alvirel.ee.agent.debug;
using com.alvirel.ee.agent.debug.events;
using com.alvirel.ee.events;
using com.alvirel.ee.rest;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.util.spi;
namespace com.alvirel.ee.agent.appagent.kernel.controller.events
{
    public class EventSender : com.alvirel.ee.agent.commonservices.eventgeneration.events.IEventSubscriber
    {
        public EventSender(com.alvirel.ee.agent.appagent.kernel.spi.IConfigurationChannel configChannel)
        {
            this.configChannel = configChannel;
        }

        public virtual bool publish(com.alvirel.ee.agent.commonservices.eventgeneration.events.EventsForTimeslice events)
        {
            // An empty batch counts as success: nothing is sent and the controller state is not
            // checked.
            if (!events.hasEventsToPublish())
            {
                return true;
            }
            // Returns false without sending while the channel is not registered.
            if (!configChannel.isRegistered())
            {
                return false;
            }
            if (logger.IsTraceEnabled)
            {
                logger.Trace($"Sending event data to controller on host-[{configChannel.getControllerHost()}] controller port [{configChannel.getControllerPort()}]");
            }
            // The debug event is raised before sending, so listeners see the batch whether or not
            // the upload succeeds.
            if (com.alvirel.ee.agent.debug.AgentDebugEventSender.hasEventListeners)
            {
                com.alvirel.ee.agent.debug.AgentDebugEventSender.getInstance().onEvent(new com.alvirel.ee.agent.debug.events.AgentDebugEventsEvent("events_send", events));
            }
            IEventDataRequest request = AgentRestRequestFactory.getAgentRESTRequestFactory().getEventDataRequest(configChannel.getControllerHost(), configChannel.getControllerPort(), configChannel.getMachineID(), logger);
            // The request timestamp is the end of the timeslice, not the time of sending.
            request.setTimestamp(events.getTimesliceEndTimestamp());
            request.setComponentNodeId(configChannel.getNodeIDString());
            // The request from the factory must also implement IEventDataRequestLanguageSpecific;
            // otherwise this cast throws InvalidCastException.
            IEventDataRequestLanguageSpecific eventRequest = (IEventDataRequestLanguageSpecific)request;
            eventRequest.addEvents<AgentEventData>(events.getApplicationEvents());
            eventRequest.addEvents<BTEventData>(events.getBtEvents());
            eventRequest.addEvents<MachineEventData>(events.getMachineEvents());
            return sendRequest(request, events);
        }

        private bool sendRequest(IEventDataRequest request, EventsForTimeslice events)
        {
            IHttpExecutionResponse response = request.sendRequest();
            // Transport exceptions and non-OK statuses are the only cases that return false.
            if (response.isExceptionHappened() || response.isStatusNotOk())
            {
                // The warning is skipped while a connection limit is active, but the result is
                // still false.
                if (!response.isConnectionLimitActive())
                {
                    logger.Warn($"Error sending event data to controller:{response.getExceptionMessage()}");
                }
                return false;
            }
            try
            {
                IEventDataRequest eventDataResponse = AgentRestRequestFactory.getAgentRESTRequestFactory().getEventDataResponse(response, logger);
                if (eventDataResponse != null)
                {
                    // Any parsed response resets the missing-response warning counter to zero.
                    numBadResponseWarningsIssued = 0;
                    if (eventDataResponse.isContextualLoggingEnabled())
                    {
                        AgentRequestLogger.log("EventSender", request, eventDataResponse);
                    }
                    if (!eventDataResponse.isStatusSuccess())
                    {
                        logger.Warn($"Error in controller while processing event request {eventDataResponse.getStatusMessage()}");
                        logger.Warn($"Failed to upload {events.ToString()}");
                        // A failure reported by the controller is logged together with the batch
                        // contents, yet the method still returns true.
                        return true;
                    }
                    if (logger.IsDebugEnabled)
                    {
                        logger.Debug($"Reported events for Timeslice Ending at[{events.getTimesliceEndTimestamp()}]");
                        return true;
                    }
                    return true;
                }
                // The post-increment compares before counting, so counts 0 to 4 each log a
                // warning. After five missing responses in a row the counter is 5, and from the
                // sixth on nothing is logged until a parsed response resets it. Both branches
                // return true.
                if (numBadResponseWarningsIssued++ < BAD_RESPONSE_MAX_WARNINGS)
                {
                    logger.Warn("Unable to get EventDataResponse from controller");
                    return true;
                }
                return true;
            }
            catch (ResponseReadException e)
            {
                // A response that cannot be read is logged along with the batch and also returns
                // true.
                logger.Warn($"Error in reading event data response{e}");
                logger.Warn($"Failed to upload {events.ToString()}");
                return true;
            }
        }

        /// <summary>
        /// Readiness depends only on whether controller communication is active, which is a
        /// separate check from the registration test in publish.
        /// </summary>
        public virtual bool isReady()
        {
            return configChannel.isControllerCommunicationActive();
        }

        private const int BAD_RESPONSE_MAX_WARNINGS = 5;
        private com.alvirel.ee.agent.appagent.kernel.spi.IConfigurationChannel configChannel;
        private int numBadResponseWarningsIssued = 0;
        private static readonly AlviRel.Log.ILogger logger = new AlviRel.Log.LazyLogger("com.alvirel.event.EventSender");
    }
}
