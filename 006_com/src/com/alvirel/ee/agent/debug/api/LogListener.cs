/*
 * Debug callback receiving log events along with their source node.
 */
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.debug.nonboot.events;

namespace com.alvirel.ee.agent.debug.api
{
	public interface LogListener
	{
		void onLog(Node node, AgentDebugLogEvent ev);
	}
}
