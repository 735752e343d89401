namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.diagnostics.thread
{
	/// <summary>
	/// Schedule a detection of the deadlocked threads, with the given delay in milliseconds
	/// </summary>
    public interface IDeadlockDetector
    {
        /// <summary>
        /// Schedule a detection of the deadlocked threads, with the given delay in milliseconds
        /// </summary>
        /// <param name="p"> number of milliseconds to wait before executing the detection </param>
        void schedule(int p);
    }
}
