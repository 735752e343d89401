namespace com.alvirel.ee.util.spi
{
	using IAgentRunnable = alvirel.ee.util.csspecific.threads.IAgentRunnable;

	/// <summary>
	/// An executor must cater to services needing specific thread group,
	/// thread, which owns a specific configuration (eg. stack size, whether it
	/// is a daemon thread, thread group etc).
	/// </summary>
	public interface IAgentThreadPoolExecutor
	{
		/// <summary>
		/// Removes the specified task from the internal cache of tasks, meaning that it never executes --
		/// e.g., you call threadPoolExecutor.execute(task), believing that it will be executed -- before
		/// the executor has assigned it to a thread -- but then you decide later to cancel, and you call
		/// remove to take it off the list of tasks. In other words, using remove enables objects that have
		/// been submitted to the executor to fail to execute if they have been removed -- for their daemon
		/// to decide to cancel them.
		/// </summary>
		/// <param name="task"> Specified Task </param>
		/// <returns> Returns true if the task was successfully removed. </returns>
		bool remove(IAgentRunnable task);
	}
}
