/*
 * Turns agent-side notifications into AgentEventData records and queues them on an event
 * generation service. The constructor obtains that service from the injected factory and registers
 * the injected EventSender as its subscriber. Each publish overload stamps the record with the
 * current clock time. It sets the subtype only when StringOperations.isNotEmpty accepts it, then
 * hands the record to addApplicationEvent. The shorter overloads forward to the longer ones with a
 * null subtype.
 */
using com.alvirel.ee.agent.commonservices.eventgeneration;
using com.alvirel.ee.agent.commonservices.eventgeneration.events;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.events;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.dtoconvert;
using com.alvirel.ee.util.dtobootimpl;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.stringop;
namespace com.alvirel.ee.agent.appagent.kernel.controller.events
{
    public class EventHandler : com.alvirel.ee.agent.appagent.kernel.spi.IEventHandler
    {
        /// <summary>
        /// Order matters: the service must be fetched before the subscriber can be set on it. The
        /// same service is kept in eventService and used by every later publish call.
        /// </summary>
        public EventHandler(EventGenerationServiceFactory eventFactory, EventSender eventSender)
        {
            eventService = eventFactory.getEventGenerationService();
            eventService.setEventSubscriber(eventSender);
        }

        public virtual com.alvirel.ee.agent.commonservices.eventgeneration.IEventGenerationService getEventService()
        {
            return eventService;
        }

        public virtual void publishErrorEvent(string summaryMessage, ADMap<string, string> details, bool critical)
        {
            publishErrorEvent(summaryMessage, details, null, critical);
        }

        /// <summary>
        /// critical chooses the severity: true gives ERROR and false gives WARN. The event type is
        /// always CUSTOM.
        /// </summary>
        public virtual void publishErrorEvent(string summaryMessage, ADMap<string, string> details, string subType, bool critical)
        {
            NotificationSeverity? severity = NotificationSeverity.WARN;
            if (critical)
            {
                severity = NotificationSeverity.ERROR;
            }
            AgentEventData eventData = new AgentEventData(ClockUtils.getCurrentTime(), severity, EventType.CUSTOM, details, summaryMessage);
            if (StringOperations.isNotEmpty(subType))
            {
                eventData.setSubType(subType);
            }
            eventService.addApplicationEvent(eventData);
        }

        public virtual void publishInfoEvent(string summaryMessage, ADMap<string, string> details)
        {
            publishInfoEvent(summaryMessage, details, null);
        }

        public virtual void publishInfoEvent(string summaryMessage, ADMap<string, string> details, string subType)
        {
            // Info events always carry INFO severity and CUSTOM type; only the summary, details
            // and optional subtype vary.
            AgentEventData eventData = new AgentEventData(ClockUtils.getCurrentTime(), NotificationSeverity.INFO, EventType.CUSTOM, details, summaryMessage);
            if (StringOperations.isNotEmpty(subType))
            {
                eventData.setSubType(subType);
            }
            eventService.addApplicationEvent(eventData);
        }

        public virtual void publishEvent(string eventSummary, NotificationSeverity? severity, EventType? eventType, ADMap<string, string> details)
        {
            publishEvent(eventSummary, severity, eventType, details, null);
        }

        /// <summary>
        /// Most general form: severity and type are passed through exactly as given, including
        /// null, because both parameters are nullable.
        /// </summary>
        public virtual void publishEvent(string eventSummary, NotificationSeverity? severity, EventType? eventType, ADMap<string, string> details, string subType)
        {
            AgentEventData eventData = new AgentEventData(ClockUtils.getCurrentTime(), severity, eventType, details, eventSummary);
            if (StringOperations.isNotEmpty(subType))
            {
                eventData.setSubType(subType);
            }
            eventService.addApplicationEvent(eventData);
        }

        private static readonly AlviRel.Log.ILogger logger = new AlviRel.Log.LazyLogger("com.alvirel.event.EventHandler");
        /// <summary>
        /// Set once in the constructor. Being protected internal, derived classes and the assembly
        /// can read or replace the service that all publish methods write to.
        /// </summary>
        protected internal IEventGenerationService eventService;
    }
}
