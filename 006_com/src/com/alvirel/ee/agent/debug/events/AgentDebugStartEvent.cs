/*
 * A start debug event that adds nothing to its base and forwards the type and event object
 * unchanged.
 */
namespace com.alvirel.ee.agent.debug.events
{
	public class AgentDebugStartEvent : AgentDebugEventBase
	{
		private const long serialVersionUID = -6006199440518113410L;

		public AgentDebugStartEvent(string type, object eventObject) : base(type, eventObject)
		{
		}
	}

}
