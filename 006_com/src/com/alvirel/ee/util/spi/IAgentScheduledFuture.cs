namespace com.alvirel.ee.util.spi
{
	public interface IAgentScheduledFuture : IFuture
	{
		/// <summary>
		/// Delay in milliseconds.
		/// </summary>
		bool cancel(bool mayInterruptIfRunning);
		/// <summary>
		/// Blocks until this task is done, till specified timeout (waitIfRunningTimeout), or this
		/// task is cancelled.
		/// </summary>
		/// <param name="waitIfRunningTimeout"> in millis </param>
		/// <returns> see Java futures cancel </returns>
		bool cancel(int waitIfRunningTimeout);
		bool isCancelled();
		bool isDone();
		/// <summary>
		/// Timeout in milliseconds.
		/// </summary>
		object get(long timeoutInMs);
	}
}
