/*
 * Operation service that also starts agent log capture for a logger name and level over a number
 * of minutes.
 */
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.constants;

namespace com.alvirel.ee.agent.appagent.services.objectmonitor.operations
{
        public interface IAgentLogCaptureService : IAgentOperationService
        {
                void handleCaptureAgentLogs(string loggerName, string level, int durationInMins);
        }
}
