/*
 * Operation service for thread dumps. The sample count and sampling interval arrive as strings,
 * not numbers.
 */
namespace com.alvirel.ee.agent.appagent.services.objectmonitor.operations
{
    public interface IAgentThreadDumpService : IAgentOperationService
    {
        void handleCaptureThreadDumps(string numOfThreadDumpSamples, string threadDumpSamplingIntervalInMs);
    }
}
