namespace com.alvirel.ee.agent.appagent.services.objectmonitor.spi
{
	/// <summary>
	/// The object monitoring service's operations: activity tracing and object content summaries
	/// of the monitored collections.
	/// </summary>
	public interface IObjectMonitoringService
	{
		void handleActivityTraceOperations(string traceOps);

		void handleContentSummaryOperations(string contentSummaryOps);
	}
}
