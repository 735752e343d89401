/*
 * Debug event for the events of one timeslice. It stores a new EventsForTimeslice that holds new
 * list copies of the application, BT and machine events, not the caller's instance.
 */
namespace com.alvirel.ee.agent.debug.events
{
	using System.Collections.Generic;
	using EventsForTimeslice = com.alvirel.ee.agent.commonservices.eventgeneration.events.EventsForTimeslice;
	using AgentEventData = com.alvirel.ee.events.AgentEventData;
	using BTEventData = com.alvirel.ee.events.BTEventData;
	using MachineEventData = com.alvirel.ee.events.MachineEventData;

	public class AgentDebugEventsEvent : AgentDebugEventBase
	{
		public const string TYPE_EVENTS_SEND = "events_send";

		public AgentDebugEventsEvent(string type, EventsForTimeslice eventObject) : base(type, convert(eventObject))
		{
		}

		/// <summary>
		/// Copying the lists means later changes to the source lists leave the event unchanged. The
		/// copy is shallow, so the event data objects themselves are shared. A null eventObject or
		/// a null list makes this throw.
		/// </summary>
		private static object convert(EventsForTimeslice eventObject)
		{
			EventsForTimeslice e = new EventsForTimeslice(eventObject.getTimesliceEndTimestamp());
			e.setApplicationEvents(new List<AgentEventData>(eventObject.getApplicationEvents()));
			e.setBtEvents(new List<BTEventData>(eventObject.getBtEvents()));
			e.setMachineEvents(new List<MachineEventData>(eventObject.getMachineEvents()));
			return e;
		}
	}

}
