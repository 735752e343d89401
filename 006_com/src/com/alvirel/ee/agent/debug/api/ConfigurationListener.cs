/*
 * Debug hooks for configuration requests and responses. Each call gets the node and the config
 * event and returns a map from string keys to object values.
 */
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.debug.nonboot.events;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.mutable;

namespace com.alvirel.ee.agent.debug.api
{
	public interface ConfigurationListener : DoNotObfuscate
	{
		HashMap<string, object> onConfigRequest(Node node, AgentDebugConfigEvent configEvent);

		HashMap<string, object> onConfigResponse(Node node, AgentDebugConfigEvent configEvent);
	}
}
