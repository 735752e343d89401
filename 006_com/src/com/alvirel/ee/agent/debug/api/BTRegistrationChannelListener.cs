/*
 * Debug callbacks seeing each BT registration request and its response, each paired with the node
 * and the registration event.
 */
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.debug.api
{
	public interface BTRegistrationChannelListener
	{
		void onBTRegistrationRequest(Node node, com.alvirel.ee.agent.debug.events.AgentDebugBTRegistrationEvent ev);

		void onBTRegistrationResponse(Node node, com.alvirel.ee.agent.debug.events.AgentDebugBTRegistrationEvent ev);
	}
}
