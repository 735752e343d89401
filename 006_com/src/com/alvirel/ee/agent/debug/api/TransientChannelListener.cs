/*
 * Debug hook given a transient operation event for a transient BT config response; it returns a
 * list of match point configs.
 */
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.agent.debug.events;

using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.debug.api
{
	public interface TransientChannelListener
	{
		System.Collections.Generic.IList<TransactionMatchPointConfig> onTransientBTConfigResponse(AgentDebugTransientOperationEvent adtoEvent);
	}
}
