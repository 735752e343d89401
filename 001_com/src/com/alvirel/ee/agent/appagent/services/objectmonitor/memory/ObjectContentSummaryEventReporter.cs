/*
 * Turns an object content histogram into an application event and hands it to the event generation
 * service. Each call copies the size, the contained-object counts and the error message into event
 * details, then encodes them into a string map. It wraps that map in an INFO-severity event,
 * stamps it with the current time and a correlation id from the histogram, and submits it.
 */
using AlviRel.Log;

using System;

using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.memory;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.events;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;

namespace com.alvirel.ee.agent.appagent.services.objectmonitor.memory
{
	using IEventDataEncoder = com.alvirel.ee.events.translate.IEventDataEncoder;
	using EventEncoderFactory = com.alvirel.ee.events.translate.EventEncoderFactory;

	using IEventGenerationService = com.alvirel.ee.agent.commonservices.eventgeneration.IEventGenerationService;

	public class ObjectContentSummaryEventReporter : IObjectSummaryLogger
	{
		private static readonly ILogger logger = new LazyLogger("com.alvirel.objectmonitor.ObjectContentSummaryEventReporter");

		private IEventGenerationService eventService;
		/// <summary>
		/// Obtained once per reporter and reused for every histogram it logs.
		/// </summary>
		private IEventDataEncoder eventEncoder = EventEncoderFactory.getEncoderFactory().getObjectContentSummaryEncoder();

		public ObjectContentSummaryEventReporter(IEventGenerationService eventService)
		{
			this.eventService = eventService;
		}

		public virtual void logObjectSummary(ObjectHistogram objectContentSummary)
		{
			ObjectContentSummaryEventDetails eventDetails = new ObjectContentSummaryEventDetails();
			eventDetails.setTotalSize(objectContentSummary.getSize());
			// The contained-object map is converted into name/value pairs before it is encoded.
			eventDetails.setContainedObjectCount(NameValuePair.convertMap(objectContentSummary.getContainedObjectDetailAsMap()));
			eventDetails.setErrorMessage(objectContentSummary.getErrorMessage());
			ADMap<string, string> props = eventEncoder.encodeEventData(eventDetails);
			// The histogram's ToString text is used as the event summary, and its id is attached
			// as well.
			ObjectContentSummaryEventData eventData = new ObjectContentSummaryEventData(ClockUtils.getCurrentTime(), NotificationSeverity.INFO, EventType.OBJECT_CONTENT_SUMMARY, props, objectContentSummary.ToString(), objectContentSummary.getId());
			// The same histogram id is also added as an ADD_ID correlation, converted to a string.
			eventData.addCorrelationID(Convert.ToString(objectContentSummary.getId()), EventCorrelationType.ADD_ID);
			// Submitted through addApplicationEventIgnoreLimits rather than a plain add call.
			eventService.addApplicationEventIgnoreLimits(eventData);
		}
	}
}
