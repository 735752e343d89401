/*
 * Debug event with one type constant, passing its type and object straight to the base.
 */
namespace com.alvirel.ee.agent.debug.events
{
	public class AgentDebugTSSEvent : AgentDebugEventBase
	{
		public const string EVENTS_SENT = "tss_events_sent";

		public AgentDebugTSSEvent(string type, object eventObject) : base(type, eventObject)
		{
		}
	}

}
