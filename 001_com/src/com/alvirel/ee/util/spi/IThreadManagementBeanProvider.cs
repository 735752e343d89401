/*
 * Contract for a source of thread timing data: CPU time, block and wait times written into a
 * BlockAndWaitTimeSettable receiver, and a contention-monitoring switch.
 */
using System.Runtime.CompilerServices;
using System.Threading;

namespace com.alvirel.ee.util.spi
{
    public interface IThreadManagementBeanProvider
    {
        bool measureCPUTimeCaptureOverHeadAndDetermineIfToEnable(int budgetInMillisFor1000Calls);
        long getCpuTime();
        void setBlockAndWaitTime(BlockAndWaitTimeSettable receiver);
        /// <summary>
        /// Unlike the overload above, these take the thread whose times are written explicitly.
        /// </summary>
        void setBlockAndWaitTime(Thread ownerThread, BlockAndWaitTimeSettable receiver);
        void setBlockWaitAndCpuTime(Thread ownerThread, BlockAndWaitTimeSettable receiver);
        bool isThreadContentionMonitoringEnabled();
        void enableThreadContentionMonitoring(bool value);
    }
}
