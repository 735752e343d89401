/*
 * Operation service that also captures thread dumps; it takes the sample count and the sampling
 * interval in milliseconds, both as strings.
 */
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.constants;


namespace com.alvirel.ee.agent.appagent.services.objectmonitor.operations
{
        public interface IAgentThreadDumpService : IAgentOperationService
        {
                void handleCaptureThreadDumps(string numOfThreadDumpSamples, string threadDumpSamplingIntervalInMs);
        }
}
