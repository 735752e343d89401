/*
 * Supplies this agent's operation services on top of a base manager. Log capture and memory leak
 * detection come from one instance each, created with the manager. No thread dump service is
 * offered, hot enable and disable do nothing, and cancel and cleanup calls reach only the log
 * capture service.
 */
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.services.objectmonitor.operations;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.csspecific.collections;

namespace AlviRel.Agent.AgentOperations
{
    class DotNetAgentOperationsManager : BaseAgentOperationsManager
    {
        private readonly LogCaptureService.LogCaptureService _logCaptureService = new LogCaptureService.LogCaptureService();
        private readonly IMemoryLeakDetectionService _leakDetectionService = new DotNetMemoryLeakDetectionService();

        public override void hotEnable() { }

        public override void hotDisable() { }

        /// <summary>
        /// Returns null, so a caller asking this manager for a thread dump service gets none.
        /// </summary>
        public override IAgentThreadDumpService getAgentThreadDumpService()
        {
            return null;
        }

        public override IAgentLogCaptureService getAgentLogCaptureService()
        {
            return _logCaptureService;
        }

        public override IMemoryLeakDetectionService getLeakDetectionService()
        {
            return _leakDetectionService;
        }

        public void cancelAllOperations()
        {
            _logCaptureService.cancelAllOperations();
        }

        public void CleanCompletedOperations()
        {
            _logCaptureService.CleanCompletedOperations();
        }
    }
}
