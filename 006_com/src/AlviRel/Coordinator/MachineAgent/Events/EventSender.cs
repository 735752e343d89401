/*
 * Sends the events gathered for one timeslice to the controller as a single event-data request on
 * behalf of the machine agent. publish returns true when sending is turned off, when there is
 * nothing to send, or once the controller has answered, even if that answer reports a failure. It
 * returns false only when the agent has no machine ID or account key, or when the send itself
 * fails. SetDisabledStatus flips a flag that publish checks before anything else, and isReady
 * reports whether the machine agent's registration channel is registered.
 */
using com.alvirel.ee.agent.systemagent;
using com.alvirel.ee.agent.commonservices.eventgeneration.events;
using com.alvirel.ee.rest;
using com.alvirel.ee.rest.controller.request;
using AlviRel.Agent.Communication;
using com.alvirel.ee.events;
using ILogger = AlviRel.Log.ILogger;

namespace AlviRel.Coordinator.MachineAgent.Events
{
    internal class EventSender : IEventSubscriber
    {
        /// <summary>
        /// The expression body builds a new LazyLogger on every access to Log.
        /// </summary>
        static ILogger Log => new AlviRel.Log.LazyLogger("com.alvirel.event.EventSender");

        private readonly IMachineAgent _machineAgent;
        private bool _disabled = false;

        public EventSender(IMachineAgent machineAgent)
        {
            _machineAgent = machineAgent;
        }

        public void SetDisabledStatus(bool value)
        {
            Log.Info($"Event publisher is : [{(value ? "disabled" : "enabled")}]");
            this._disabled = value;
        }

        public bool publish(EventsForTimeslice events)
        {
            if (_disabled)
            {
                Log.Trace("Event publishing disabled. Will not publish events.");
                // Returning true reports the timeslice as handled although nothing was sent.
                return true;
            }

            if (!events.hasEventsToPublish())
            {
                Log.Trace("No Events to report in this timeslice.");
                return true;
            }
            // Both identifiers are required because they are passed into the request below.
            if (string.IsNullOrEmpty(AgentContext.MachineID) || string.IsNullOrEmpty(AgentContext.AccountKey))
            {
                Log.Trace("Not registered");
                return false;
            }
            if (Log.IsTraceEnabled)
            {
                Log.Trace($"Sending event data to controller on host-[{Configuration.Instance.Controller.Host}] controller port [{Configuration.Instance.Controller.Port}]");
            }

            // All three event kinds go into one request, stamped with the end of the timeslice.
            EventDataRequest eventDataRequest = new EventDataRequest(Log, CoordinatorService.Instance.ContollerCommunicator, AgentContext.MachineID, AgentContext.AccountKey);
            eventDataRequest.setTimestamp(events.getTimesliceEndTimestamp());
            eventDataRequest.addEvents<AgentEventData>(events.getApplicationEvents());
            eventDataRequest.addEvents<BTEventData>(events.getBtEvents());
            eventDataRequest.addEvents<MachineEventData>(events.getMachineEvents());
            var eventsContext = eventDataRequest.sendRequest();

            // Only a transport failure or a non-OK status makes publish return false.
            if (eventsContext.isExceptionHappened() || eventsContext.isStatusNotOk())
            {
                Log.Warn("Error sending event data to controller:" + eventsContext.getExceptionMessage());
                return false;
            }

            try
            {
                // This second request object reads the controller's reply from the send context,
                // and can throw ResponseReadException.
                EventDataRequest eventReq = new EventDataRequest(eventsContext, Log);
                if (!eventReq.isStatusSuccess())
                {
                    Log.Warn("Error in controller while processing event request " + eventReq.getStatusMessage());
                    Log.Warn($"Failed to upload {events}");
                }
                else
                {
                    if (Log.IsTraceEnabled)
                    {
                        Log.Trace($"Reported events for Timeslice Ending at[{events.getTimesliceEndTimestamp()}]");
                    }
                }
            } catch (ResponseReadException e)
            {
                // A reply that cannot be read is only logged, and publish still returns true
                // below.
                Log.Warn($"Error in reading event data response{e}");
                Log.Warn($"Failed to upload {events}");
            }

            return true;
        }

        public bool isReady()
        {
            // Ready only when a machine agent exists, it has a registration channel, and that
            // channel reports it is registered.
            if (_machineAgent == null)
                return false;
            RegistrationChannel registrationChannel = _machineAgent.getRegistrationChannel();
            if (registrationChannel == null)
                return false;
            return registrationChannel.isRegistered();
        }
    }
}
