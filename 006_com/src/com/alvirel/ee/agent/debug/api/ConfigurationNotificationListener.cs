/*
 * Debug callback invoked with the node and config event when a configuration notification arrives.
 */
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.debug.nonboot.events;

namespace com.alvirel.ee.agent.debug.api
{
	public interface ConfigurationNotificationListener : DoNotObfuscate
	{
		void onNotification(Node node, AgentDebugConfigEvent ev);
	}
}
