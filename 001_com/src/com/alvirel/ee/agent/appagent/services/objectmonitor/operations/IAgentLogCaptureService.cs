/*
 * Operation service that captures logs for a named logger and level over a number of minutes.
 */
namespace com.alvirel.ee.agent.appagent.services.objectmonitor.operations
{
    public interface IAgentLogCaptureService : IAgentOperationService
    {
	    void handleCaptureAgentLogs(string loggerName, string level, int durationInMins);
    }
}
