/*
 * Answers an AgentDebugTransientOperationEvent with a list of TransactionMatchPointConfig, the
 * same config type ITransientBTSessionListener receives.
 */
using com.alvirel.ee.agent.debug.events;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using System.Collections.Generic;
namespace com.alvirel.ee.agent.debug.api
{
    public interface TransientChannelListener
    {
        IList<TransactionMatchPointConfig> onTransientBTConfigResponse(AgentDebugTransientOperationEvent adtoEvent);
    }
}
