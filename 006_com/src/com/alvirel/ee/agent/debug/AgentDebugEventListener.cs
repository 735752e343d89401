/*
 * Receives debug events of the single AgentDebugEvent subtype chosen by E.
 */
namespace com.alvirel.ee.agent.debug
{
	public interface AgentDebugEventListener<E> where E : com.alvirel.ee.agent.debug.events.AgentDebugEvent
	{
		void onEvent(E ev);
	}
}
