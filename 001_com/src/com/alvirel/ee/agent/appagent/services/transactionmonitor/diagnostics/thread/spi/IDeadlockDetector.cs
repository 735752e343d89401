namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.diagnostics.thread.spi {

	/// <summary>
	/// The interface for deadlock detector
	/// </summary>
	public interface IDeadlockDetector {
		/// <summary>
		/// Schedules deadlock detection
		/// </summary>
		/// <param name="newDeadlockDetectionIntervalInSeconds">
		/// schedule deadlockdetection with new interval
		/// </param>
		void schedule(int newDeadlockDetectionIntervalInSeconds);
	}
}
