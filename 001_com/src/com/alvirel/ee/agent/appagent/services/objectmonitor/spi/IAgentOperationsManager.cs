/*
 * Front for agent operations. It accepts new operations and cancellations by ID, returns status
 * updates as an ID-to-status map, passes hot enable and disable through, and exposes the leak
 * detection, log capture and thread dump services. Unlike IAgentOperationService, its
 * addOperations returns nothing.
 */
using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.services.objectmonitor.operations;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.objectmonitor.spi
{
    public interface IAgentOperationsManager
    {
        void addOperations(ICollection<AppAgentOperation> newOperations);

        void cancelOperations(ICollection<long?> cancelOperationForAddIds);

        ADMap<long?, AppAgentOperationStatus?> getOperationsStatusUpdate();

        void hotEnable();

        void hotDisable();

        IMemoryLeakDetectionService getLeakDetectionService();

        IAgentLogCaptureService getAgentLogCaptureService();

        IAgentThreadDumpService getAgentThreadDumpService();
    }
}
