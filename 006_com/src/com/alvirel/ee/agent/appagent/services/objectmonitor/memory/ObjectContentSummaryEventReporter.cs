/*
 * Turns an object content summary, held as an ObjectHistogram, into an INFO event of type
 * OBJECT_CONTENT_SUMMARY and hands it to the event generation service. The translator obtained
 * once in the constructor converts the built details into a string map, which becomes the event's
 * detail payload.
 */
using System;
using com.alvirel.ee.agent.commonservices.eventgeneration;
using com.alvirel.ee.agent.util.log4j;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.events;
using com.alvirel.ee.events.translate;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.memory;
using com.alvirel.util.org.apache.log4j;

namespace com.alvirel.ee.agent.appagent.services.objectmonitor.memory
{
    public class ObjectContentSummaryEventReporter : IObjectSummaryLogger
    {
        private static readonly dd log = dd.rr(LogContext.OBJECT_MONITOR_SERVICE + typeof(ObjectContentSummaryEventReporter).Name);

        private vt eventTranslator;
        private IEventGenerationService eventService;

        public ObjectContentSummaryEventReporter(IEventGenerationService eventService)
        {
            this.eventTranslator = vb.hq().hd();
            this.eventService = eventService;
        }

        public virtual void logObjectSummary(ObjectHistogram objectContentSummary)
        {
            // Size, contained-object counts and any error message are copied from the summary; the
            // summary's own ToString text is also passed to the event below.
            ObjectContentSummaryEventDetails details = new ObjectContentSummaryEventDetails();
            details.setTotalSize(objectContentSummary.getSize());
            details.setContainedObjectCount(NameValuePair.convertMap(objectContentSummary.getContainedObjectDetailAsMap()));
            details.setErrorMessage(objectContentSummary.getErrorMessage());
            ns<string, string> eventDetailsMap = eventTranslator.ju(details);

            // The summary's id is passed here and again below as an ADD_ID correlation, which ties
            // the event to that id.
            tg eventPropertiesMap = new tg(vv.mv(), NotificationSeverity.INFO, EventType.OBJECT_CONTENT_SUMMARY, eventDetailsMap, objectContentSummary.ToString(),objectContentSummary.getId());
            eventPropertiesMap.m(Convert.ToString(objectContentSummary.getId()), EventCorrelationType.ADD_ID);

            eventService.addApplicationEventIgnoreLimits(eventPropertiesMap);
            
        }

    }
}
