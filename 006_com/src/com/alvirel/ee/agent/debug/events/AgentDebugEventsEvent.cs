/*
 * Wraps an EventsForTimeslice in a debug event and stores a copy whose three event lists are new
 * List instances, so later changes to the caller's lists do not show up in the event.
 */
namespace com.alvirel.ee.agent.debug.events
{
	using System.Collections.Generic;
	using EventsForTimeslice = com.alvirel.ee.agent.commonservices.eventgeneration.events.EventsForTimeslice;

	public class AgentDebugEventsEvent : AgentDebugEventBase
	{
		public static readonly string TYPE_EVENTS_SEND = "EVENTS_SEND";

		public AgentDebugEventsEvent(string type, EventsForTimeslice eventObject) : base(type, makeCopyOfEventsSentInTimeslice(eventObject))
		{
		}

		private static object makeCopyOfEventsSentInTimeslice(EventsForTimeslice original)
		{
			EventsForTimeslice copy;
			// Copy the events sent for this timeslice
			copy = new EventsForTimeslice(original.getTimesliceEndTimestamp());
			// The new List copies only the references; the event objects themselves stay shared
			// with the original.
			copy.setApplicationEvents(new List<com.alvirel.ee.events.AgentEventData>(original.getApplicationEvents()));
			copy.setBtEvents(new List<com.alvirel.ee.events.BTEventData>(original.getBtEvents()));
			copy.setMachineEvents(new List<com.alvirel.ee.events.MachineEventData>(original.getMachineEvents()));

			return copy;
		}
	}

}
