/*
 * Supplies one shared thread CPU-time provider, built once in the static constructor, which reads
 * the calling thread's CPU time through the managed agent API. Block and wait times and contention
 * monitoring are not gathered: their getters return null, an empty array or false, and their
 * setters do nothing.
 */
using AlviRel.Log;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.spi;
using System.Threading;
using Thread = System.Threading.Thread;

namespace com.alvirel.ee.agent.util.resource
{
	/// <summary>
	/// This is the factory to return the IThreadManagementBeanProvider object used by the Thread manager.
	/// </summary>
	public class ThreadManagementBeanProviderFactory
	{

		/// <summary>
		/// One shared zero-length result, so no new array is made on each call.
		/// </summary>
		private static readonly long[] EMPTY_LONG_ARRAY = new long[0];

		public static IThreadManagementBeanProvider getThreadManagementBeanProvider()
		{
			return calc;
		}

		static readonly IThreadManagementBeanProvider calc;
		static ThreadManagementBeanProviderFactory()
		{
			calc = new ThreadCPUTimeCalculator();
		}


		internal class ThreadCPUTimeCalculator : IThreadManagementBeanProvider
		{

			static readonly private LazyLogger Log = new LazyLogger("com.alvirel.snapshot.ThreadCPUTimeCalculator");

			/// <summary>
			/// Three untimed calls warm up the path first. Then 1000 calls are timed, and a total
			/// equal to the threshold still keeps monitoring on.
			/// </summary>
			public virtual bool measureCPUTimeCaptureOverHeadAndDetermineIfToEnable(int threadCPUTimeTakenThresholdInMillis)
			{

				getThreadManagementBeanProvider().getCpuTime();
				getThreadManagementBeanProvider().getCpuTime();
				getThreadManagementBeanProvider().getCpuTime();

				long startTimeStamp = ClockUtils.getCurrentTime();
				for (int i = 0; i < 1000; i++)
				{
					getThreadManagementBeanProvider().getCpuTime();
				}
				long timeTaken = ClockUtils.getCurrentTime() - startTimeStamp;
				if (timeTaken > (long)threadCPUTimeTakenThresholdInMillis)
				{
					Log.Info($"Disabling BT CPU Monitoring ... Time taken to calculate Thread CPU Time for [{1000}] iteration  [{timeTaken}] > [{threadCPUTimeTakenThresholdInMillis}]");
					return false;
				}

				Log.Info($"BT CPU Monitoring will stay enabled ... Time taken to calculate Thread CPU Time for [{1000}] iteration  [{timeTaken}] < [{threadCPUTimeTakenThresholdInMillis}] ");
				return true;
			}

			public long getCpuTime()
			{
				// Scales milliseconds to nanoseconds, so 1.5 ms becomes 1,500,000.
				return (long)(AlviRel.Agent.ManagedAPI.ManagedAgentApi.Instance.GetThreadCpuTime().TotalMilliseconds * 1000000);
			}

			/// <summary>
			/// Returns null, while the overload that takes a thread returns an empty array, so
			/// callers must handle both.
			/// </summary>
			public long[] getBlockAndWaitTime()
			{
				return null;

			}
			public long[] getBlockAndWaitTime(Thread ownerThread)
			{
				return EMPTY_LONG_ARRAY;
			}

			public void setBlockAndWaitTime(BlockAndWaitTimeSettable receiver)
			{
			}

			public void setBlockAndWaitTime(Thread ownerThread, BlockAndWaitTimeSettable receiver)
			{
			}

			public void setBlockWaitAndCpuTime(Thread ownerThread, BlockAndWaitTimeSettable receiver)
			{
			}

			/// <summary>
			/// Always false, and enableThreadContentionMonitoring below ignores its argument.
			/// </summary>
			public bool isThreadContentionMonitoringEnabled()
			{
				return false;
			}

			public void enableThreadContentionMonitoring(bool value)
			{
			}
		}
	}

}
