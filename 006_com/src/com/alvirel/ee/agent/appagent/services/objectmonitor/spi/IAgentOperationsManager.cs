/*
 * Manager contract that mirrors IAgentOperationService's add, cancel, status and hot
 * enable/disable calls, though addOperations here returns nothing. It also exposes the leak
 * detection, log capture and thread dump services, each of which extends IAgentOperationService.
 */
using System.Collections.Generic;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.agent.appagent.services.objectmonitor.operations;

namespace com.alvirel.ee.agent.appagent.services.objectmonitor.spi
{
        public interface IAgentOperationsManager
        {
                void addOperations(ICollection<AppAgentOperation> newOperations);

                void cancelOperations(ICollection<long?> cancelOperationForAddIds);

                ns<long?, AppAgentOperationStatus?> getOperationsStatusUpdate();

                void hotEnable();

                void hotDisable();

                IMemoryLeakDetectionService getLeakDetectionService();

                IAgentLogCaptureService getAgentLogCaptureService();

                IAgentThreadDumpService getAgentThreadDumpService();
        }
}
