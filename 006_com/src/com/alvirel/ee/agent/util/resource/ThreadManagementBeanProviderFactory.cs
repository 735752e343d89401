using System;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.agent.util.resource {

    using NLog;
    using System.Runtime.InteropServices;
    using com.alvirel.ee.agent.util.log4j;

    public class ThreadManagementBeanProviderFactory {

        private static readonly long[] ZERO_ARRAY = new long[0];
        /// <summary>
        /// A single shared provider is created when the type initialises and is returned by the
        /// getter below.
        /// </summary>
        private static IThreadManagementBeanProvider threadManagementBeanProvider = new ThreadManagementBeanProviderImpl();

        internal class ThreadManagementBeanProviderImpl : IThreadManagementBeanProvider {

            private static Logger _logger;
            /// <summary>
            /// Lazy creation without a lock. Racing threads may each create a logger, and either
            /// result is usable.
            /// </summary>
            private static Logger logger {
                get {
                    if (ReferenceEquals(_logger, null)) {
                        _logger = LogManager.GetLogger(LogContext.SNAPSHOT_SERVICE + ".threadmanagementbeanprovider");
                    }
                    return _logger;
                }
            }


            [DllImport("kernel32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
            private static extern IntPtr GetCurrentThread();

            [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
            private static extern bool GetThreadTimes(IntPtr hThread,out long lpCreationTime,out long lpExitTime, out long lpKernelTime,out long lpUserTime);
            
            [DllImport("kernel32.dll")]
            private static extern uint GetCurrentThreadId();

            /// <summary>
            /// Primes getCpuTime with three calls, then times 1000 calls. Returns true when the
            /// per-call average is at or below the budget for 1000 calls, which in milliseconds
            /// equals the per-call budget in microseconds. For example, 1000 calls taking 800000
            /// ns in total (800 ns each) against a budget of 10 ms (10000 ns each) returns true.
            /// </summary>
            public virtual bool measureCPUTimeCaptureOverHeadAndDetermineIfToEnable(int budgetInMillisFor1000Calls) {
                getCpuTime(); //first invocation is always 0, based on that we want to do it once to avoid the first time it starts up
                getCpuTime(); //we want to hit CPU part code more than once to prime it
                getCpuTime(); //we want to hit CPU part code more than once to prime it

                long startTimeNanos = com.alvirel.ee.util.clock.Clock.nanoTime();

                for (int i = 0; i<1000; i++) {
                    getCpuTime();
                }
                // This value is the average elapsed time per call over the 1000 calls.
                long overHead = (com.alvirel.ee.util.clock.Clock.nanoTime() - startTimeNanos) / 1000;
                if (overHead <= budgetInMillisFor1000Calls * 1000L) {
                    logger.Info("CPU Timing overhead is <= " + budgetInMillisFor1000Calls * 1000L + " nanos, average:" + overHead
                            + " nanos, enabling CPU data, if required, current config is:" + budgetInMillisFor1000Calls);

                    return true;
                } else {
                    //disable
                    logger.Info("CPU Timing overhead is > " + budgetInMillisFor1000Calls * 1000L + " nanos, average:" + overHead
                            + " nanos, disabling CPU data, current config is:" + budgetInMillisFor1000Calls);


                    return false;
                }
            }

            /// <summary>
            /// Returns the current thread's kernel plus user time, in the 100-ns units
            /// GetThreadTimes reports. Returns 0 when an exception is thrown.
            /// </summary>
            public long getCpuTime() {
                try {
                    // GetCurrentThread returns a pseudo-handle that needs no closing.
                    IntPtr threadHandle = GetCurrentThread();
                    long kernelTime, userTime, lpCreationTime, lpExitTime;
                    // The Boolean result is not checked. If the call fails, the out values are
                    // summed as they are.
                    GetThreadTimes(threadHandle, out lpCreationTime,out lpExitTime,out kernelTime,out userTime);
                    return kernelTime+userTime;
                } catch (System.Exception e) {
                    logger.Warn("Cannot Compute CPU Times for thread " + System.Reflection.MethodBase.GetCurrentMethod());
                }
                return 0;
            }

            /// <summary>
            /// Always returns null, while getThreadInfo always returns the shared empty array.
            /// Callers must handle both shapes.
            /// </summary>
            public long[] getCurrentThreadCpuTime() {
                return null;
            }

            public long[] getThreadInfo(System.Threading.Thread thread) {
                return ZERO_ARRAY;
            }

            public void setBlockAndWaitTime(BlockAndWaitTimeSettable mteMetricPart) {
            }

            public void setBlockAndWaitTime(System.Threading.Thread thread, BlockAndWaitTimeSettable mteMetricPart) {
            }

            public void setBlockWaitAndCpuTime(System.Threading.Thread thread, BlockAndWaitTimeSettable mteMetricPart) {
            }

            /// <summary>
            /// Contention monitoring is always reported as off, and enabling it has no effect.
            /// </summary>
            public bool isThreadContentionMonitoringEnabled() {
                return false;
            }

            public void enableThreadContentionMonitoring(bool enable) {
                //do nothing
            }

        }

        public static IThreadManagementBeanProvider getThreadManagementBeanProvider() {
            return threadManagementBeanProvider;
        }

    }

}
