/*
 * Debug event that adds nothing to the base; it passes its type and object straight through.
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
