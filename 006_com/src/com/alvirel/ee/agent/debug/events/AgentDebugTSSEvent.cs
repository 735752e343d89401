/*
 * A debug event that only adds the EVENTS_SENT type string and passes type and payload to
 * AgentDebugEventBase.
 */
namespace com.alvirel.ee.agent.debug.events
{
	
	
	public class AgentDebugTSSEvent:AgentDebugEventBase
	{
		public static readonly string EVENTS_SENT = "EVENTS_SENT.";
		
		public AgentDebugTSSEvent(string type, object eventObject):base(type, eventObject)
		{
		}
	}
}
