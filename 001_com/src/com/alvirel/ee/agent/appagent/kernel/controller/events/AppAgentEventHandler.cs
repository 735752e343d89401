/*
 * Turns agent notifications at info, warn and error severity into AgentEventData stamped with the
 * current clock time, then sends each one down one of two paths. Ignorable events go to the static
 * AgentEventChannel, while non-ignorable ones go to the event generation service taken from the
 * injected handler, through its limit-ignoring add method. Warn and agent-error events are always
 * sent as ignorable, while the info and onErrorEvent paths let the caller choose.
 */
using System;
using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.configuration.spi;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.events;
using com.alvirel.ee.agent.appagent.kernel.controller.events;
using com.alvirel.ee.util.csspecific.collections;
using AlviRel.Log;
using com.alvirel.ee.agent.commonservices.eventgeneration;

namespace com.alvirel.ee.agent.appagent.kernel.controller.events
{
    public class AppAgentEventHandler : IAgentEventDataHandler
    {
        private readonly IAgentSchedulerManager agentSchedulerManager;
        private readonly IEventGenerationService eventService;

        public AppAgentEventHandler(IAgentSchedulerManager agentSchedulerManager, IEventHandler eventHandler)
        {
            this.agentSchedulerManager = agentSchedulerManager;
            // Captured once at construction. If the handler returns null, non-ignorable events are
            // later dropped without any error.
            this.eventService = eventHandler.getEventService();
        }

        public virtual void onInfoAgentEvent(string eventSubType, ADMap<string, string> eventDetails, string message, bool ignorable)
        {
            sendAgentEvent(EventType.AGENT_EVENT, eventSubType, NotificationSeverity.INFO, eventDetails, message, ignorable);
        }

        public virtual void onErrorAgentEvent(string eventSubType, ADMap<string, string> eventDetails, string message)
        {
            sendAgentEvent(EventType.AGENT_EVENT, eventSubType, NotificationSeverity.ERROR, eventDetails, message, true);
        }

        public virtual void onErrorEvent(
            com.alvirel.ee.util.dtobootimpl.EventTypeBoot? eventTypeBoot, string eventSubType, com.alvirel.ee.util.csspecific.collections.ADMap<string, string> eventDetails, string message, bool ignorable)
        {
            // Maps the boot enum onto EventType by name: the name of the boot value is looked up
            // among the EventType members. Reading Value throws InvalidOperationException when
            // eventTypeBoot is null.
            EventType? eventType = com.alvirel.ee.util.enums.EnumHelper.getEnum<EventType>(typeof(EventType),
                com.alvirel.ee.util.enums.EnumHelper.getName<com.alvirel.ee.util.dtobootimpl.EventTypeBoot>((int) eventTypeBoot.Value, eventTypeBoot));
            // A boot type whose name has no EventType counterpart is rejected with
            // ArgumentException before anything is sent.
            if (!eventType.HasValue)
            {
                throw new System.ArgumentException(
                    com.alvirel.ee.util.enums.EnumHelper.getName<com.alvirel.ee.util.dtobootimpl.EventTypeBoot>((int) eventTypeBoot.Value,
                        eventTypeBoot) + " event type specified is not supported");
            }

            sendAgentEvent(eventType, eventSubType, NotificationSeverity.ERROR, eventDetails, message, ignorable);
        }

        public virtual void onWarnAgentEvent(string eventSubType, ADMap<string, string> eventDetails, string message)
        {
            sendAgentEvent(EventType.AGENT_EVENT, eventSubType, NotificationSeverity.WARN, eventDetails, message, true);
        }

        private void sendAgentEvent(EventType? eventType, string eventSubType, NotificationSeverity? notificationSeverity, ADMap<string, string> eventDetails, string message, bool ignorable)
        {
            AgentEventData agentEventData = getAgentEventData(eventType, notificationSeverity, eventDetails, message);
            // The subtype is not a constructor argument, so it is set on the built object before
            // dispatch.
            agentEventData.setSubType(eventSubType);
            if (ignorable)
            {
                sendIgnorableEvent(agentEventData);
            }
            else
            {
                sendNonIgnorableEvent(agentEventData);
            }
        }

        private AgentEventData getAgentEventData(EventType? eventType, NotificationSeverity? notificationSeverity, ADMap<string, string> eventDetails, string message)
        {
            // The timestamp is taken here, when the event object is built, not when the caller
            // observed the condition.
            return new AgentEventData(ClockUtils.getCurrentTime(), notificationSeverity, eventType, eventDetails, message, 0);
        }

        private void sendNonIgnorableEvent(AgentEventData agentEventData)
        {
            if (eventService != null)
            {
                eventService.addApplicationEventIgnoreLimits(agentEventData);
            }
        }

        private void sendIgnorableEvent(AgentEventData agentEventData)
        {
            // Unlike the non-ignorable path, this goes through a static channel and does not
            // depend on eventService being set.
            AgentEventChannel.sendAgentEvent(agentEventData);
        }
    }
}
