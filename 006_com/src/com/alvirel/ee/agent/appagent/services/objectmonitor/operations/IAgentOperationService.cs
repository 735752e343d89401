/*
 * Base contract for agent operations. Incoming AppAgentOperation collections are filtered or
 * added, and each call returns a collection. Cancellations arrive as nullable add ids. Status
 * changes come back as ns<long?, AppAgentOperationStatus?>. hotEnable and hotDisable switch the
 * service on and off.
 */
using System.Collections.Generic;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.objectmonitor.operations
{
        public interface IAgentOperationService
        {
                ICollection<AppAgentOperation> filter(ICollection<AppAgentOperation> list);

                void hotEnable();

                void hotDisable();

                ICollection<AppAgentOperation> addOperations(ICollection<AppAgentOperation> operations);

                void cancelOperations(ICollection<long?> cancelOperationForAddIds);

                ns<long?, AppAgentOperationStatus?> getOperationStatusUpdates();
        }
}
