using System;
using com.alvirel.ee.util.csspecific.threads;

namespace com.alvirel.ee.util.spi
{
	public interface IThreadManagementBeanProvider
	{
		/// <summary>
		/// Should this snapshot IRequestThread have cpuTime, blocked and wait times sensing done.
		/// If the time taken to do the measurement is low enough and the overhead of getting 
		/// these times are low, can this snapshot do these kinds of measurements.
		/// If the overhead is more than the budget, this may need to be shut off.
		/// 
		/// WARN: be sure to call isThreadContentionMonitoringEnabled
		/// </summary>
		/// <param name="budgetInMillisFor1000Calls"> </param>
		/// <returns> true if measurement can be enabled </returns>
		bool measureCPUTimeCaptureOverHeadAndDetermineIfToEnable(System.Int32 budgetInMillisFor1000Calls);

		/// <returns> The amount of CPU time used by the current thread in nanoseconds. </returns>
		long getCpuTime();

		/// <summary>
		/// Records block and wait times into the receiver.
		/// </summary>
		void setBlockAndWaitTime(BlockAndWaitTimeSettable receiver);

		/// <summary>
		/// Same, but for the given owner thread instead of the current one.
		/// </summary>
		void setBlockAndWaitTime(System.Threading.Thread ownerThread, BlockAndWaitTimeSettable receiver);

		/// <summary>
		/// Adds the CPU timestamp to the block and wait times.
		/// </summary>
		void setBlockWaitAndCpuTime(System.Threading.Thread ownerThread, BlockAndWaitTimeSettable receiver);

        /// <summary>
        /// Check this before enabling CPU-time measurement.
        /// </summary>
        bool isThreadContentionMonitoringEnabled();

		/// <summary>
		/// Turns thread contention monitoring on or off.
		/// </summary>
		void enableThreadContentionMonitoring(bool value);
	}
}
