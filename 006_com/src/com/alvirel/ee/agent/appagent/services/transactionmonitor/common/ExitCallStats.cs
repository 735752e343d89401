/*
 * Holds counters for exit calls: call count, total time in milliseconds, error count and an
 * exit-call counter. Each is a plain int with a getter and a setter, and the call and error counts
 * also have increment methods.
 */
using com.alvirel.ee.controller.api.dto.transactionmonitor;
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	public class ExitCallStats
	{
		/// <summary>
		/// These are unsynchronized ints, and ++ is not atomic, so concurrent callers need outside
		/// locking. totalTimeMs exceeds int.MaxValue after 2,147,483,647 ms, about 24.8 days.
		/// </summary>
		private int callCount;
		private int totalTimeMs;
		private int errorCount;
		private int exitCallCounter;
		public ExitCallStats()
		{
		}
		internal virtual void incrementCallCount()
		{
			this.callCount++;
		}
		public virtual int getCallCount
		(
		)
		{
			return this.callCount;
		}
		public virtual void setCallCount
		(
			int callCount
		)
		{
			this.callCount = callCount;
		}
		public virtual int getTotalTimeMs
		(
		)
		{
			return this.totalTimeMs;
		}
		public virtual void setTotalTimeMs
		(
			int totalTimeMs
		)
		{
			this.totalTimeMs = totalTimeMs;
		}
		public virtual void incrementErrorCount
		(
		)
		{
			this.errorCount++;
		}
		public virtual int getErrorCount
		(
		)
		{
			return this.errorCount;
		}
		public virtual void setErrorCount
		(
			int errorCount
		)
		{
			this.errorCount = errorCount;
		}
		public virtual int getExitCallCounter
		(
		)
		{
			return this.exitCallCounter;
		}
		public virtual void setExitCallCounter
		(
			int exitCallCounter
		)
		{
			this.exitCallCounter = exitCallCounter;
		}
	}
}
