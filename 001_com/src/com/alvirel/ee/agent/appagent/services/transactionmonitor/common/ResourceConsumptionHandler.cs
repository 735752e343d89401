/*
 * Measures and reports one business transaction's resource use: thread CPU time, optional block
 * and wait times, and network and disk byte totals. startResourceMonitoring records starting
 * readings, and stopResourceMonitoring turns them into differences. reportMetrics then sends the
 * CPU, block and wait figures, plus any non-zero byte totals, to the transaction metric reporter,
 * keyed by component ID and caller chain. CPU capture runs once per handler and is skipped for
 * multi-threaded transactions. Byte totals are added through the public reportX(int) methods
 * before reportMetrics runs.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.util.resource;
using com.alvirel.ee.util.logging;
using com.alvirel.ee.util.spi;
using System;
using System.Collections.Generic;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    public class ResourceConsumptionHandler
    {
        /// <summary>
        /// Logger for messages related to inconsistency checks.
        /// </summary>
        private static readonly AlviRel.Log.ILogger inconsistencyLogger = new AlviRel.Log.LazyLogger(INCONSISTENCY_LOGGER_CONTEXT);

        private static readonly AlviRel.Log.ILogger logger = new AlviRel.Log.LazyLogger("com.alvirel.ResourceConsumptionHandler");

        /// <summary>
        /// Static, so it is shared by every instance: the first case of CPU time above wall-clock
        /// time warns, and later ones log only at debug.
        /// </summary>
        private static bool loggedInconsistencyOnce = false;


        public const string INCONSISTENCY_LOGGER_CONTEXT = "com.alvirel.inconsistency.ResourceConsumptionHandler";


        private readonly ITransactionMonitor txMonitor;
        private readonly AgentBusinessTransaction transaction;
        private readonly ICurrentTransactionContext context;
        private readonly IList<ComponentLink> callerChain;
        /// <summary>
        /// Raw reading from calc.getCpuTime() at start; reportCPUMetrics divides the difference by
        /// 1,000,000 to get milliseconds.
        /// </summary>
        private long cpuStartTimeNanos;

        private long totalCpuTimeNanos;
        /// <summary>
        /// Two-slot arrays, with index 0 for block and index 1 for wait, filled through
        /// MyBlockAndWaitTimeSettable. They are null when block/wait monitoring is off or when
        /// start/stop did not take readings.
        /// </summary>
        private long[] blockAndWaitTimesStart;

        private long[] blockAndWaitTimesEnd;
        /// <summary>
        /// Summed with int addition, so a total that wraps past int.MaxValue turns negative and is
        /// then skipped by the greater-than-zero checks.
        /// </summary>
        private int networkBytesRead;
        private int networkBytesWritten;
        private int diskBytesRead;
        private int diskBytesWritten;

        /// <summary>
        /// cpuStartTimeSet blocks a second start; totalCpuTimeSet blocks a second stop and gates
        /// CPU reporting.
        /// </summary>
        private bool cpuStartTimeSet;
        private bool totalCpuTimeSet;

        private readonly IThreadManagementBeanProvider calc;

        /// <summary>
        /// Uses the provider from the factory; the protected constructor lets a caller pass its own
        /// provider.
        /// </summary>
        public ResourceConsumptionHandler(ITransactionMonitor txMonitor, AgentBusinessTransaction transaction, ICurrentTransactionContext context, IList<ComponentLink> callerChain) : this(txMonitor, transaction, context, callerChain, ThreadManagementBeanProviderFactory.getThreadManagementBeanProvider())
        {
        }


        protected internal ResourceConsumptionHandler(ITransactionMonitor txMonitor, AgentBusinessTransaction transaction, ICurrentTransactionContext context, IList<ComponentLink> callerChain, IThreadManagementBeanProvider calc)
        {
            this.txMonitor = txMonitor;
            this.transaction = transaction;
            this.context = context;
            this.callerChain = callerChain;
            this.calc = calc;
            this.cpuStartTimeSet = false;
            this.totalCpuTimeSet = false;
        }

        public virtual void startResourceMonitoring()
        {
            // The first successful start wins and later calls do nothing. Multi-threaded
            // transactions never get CPU or block/wait readings.
            if (cpuStartTimeSet || context.isMultiThreadedTransaction())
                return;
            // All three must hold: CPU monitoring is on, a snapshot exists and has not been marked
            // slow by the in-flight checker, and the transaction has CPU capture enabled.
            if ((txMonitor.isBTCpuTimeMonitoringEnabled()) && (isFullSnapshot()) && (transaction.isCPUTimeCaptureEnabled()))
            {

                cpuStartTimeNanos = calc.getCpuTime();
                cpuStartTimeSet = true;

                // Block/wait start readings are taken only on this path, so they exist only when
                // CPU timing also runs.
                blockAndWaitTimesStart = getBlockAndWaitTimestamps();

                if (logger.IsDebugEnabled)
                {
                    logger.Debug($"cpuStartTimeNanos in startResourceMonitoring() is {cpuStartTimeNanos}");
                }
            }
        }


        private bool isFullSnapshot()
        {
            return (context.getSnapshot() != null) && (!context.isMarkedSlowByInflightChecker());
        }

        public virtual void stopResourceMonitoring()
        {
            // Stop needs an earlier start and counts only once, so a second stop keeps the first
            // total.
            if (!cpuStartTimeSet || totalCpuTimeSet || context.isMultiThreadedTransaction())
                return;
            // For example, a start of 5,000,000 and a current reading of 47,000,000 give
            // 42,000,000, reported later as 42 ms.
            totalCpuTimeNanos = calc.getCpuTime() - cpuStartTimeNanos;
            totalCpuTimeSet = true;
            blockAndWaitTimesEnd = getBlockAndWaitTimestamps();
        }

        public virtual void reportMetrics(int timeTaken)
        {
            // CPU figures go out only after a completed start/stop pair; the byte totals below are
            // reported either way.
            if (totalCpuTimeSet && !context.isMultiThreadedTransaction())
            {
                // A negative difference is logged (at trace on .NET, at warn otherwise) and
                // replaced by 0, which then reports 0 ms of CPU.
                if (totalCpuTimeNanos < 0)
                {
                    string errorMesssage = "totalCpuTimeNanos value is " + Convert.ToString(totalCpuTimeNanos) + ".  cpuStartTimeNanos is " + Convert.ToString(cpuStartTimeNanos);
                    if (AgentProperties.getInstance().isDotNet())
                    {
                        logger.Trace(errorMesssage);
                    }
                    else
                    {
                        logger.Warn(errorMesssage);
                    }
                    totalCpuTimeNanos = 0;
                    totalCpuTimeSet = true;
                }

                reportCPUMetrics(timeTaken);
            }

            reportNetworkRead();
            reportNetworkWrite();

            reportDiskRead();
            reportDiskWrite();
        }

        private void reportCPUMetrics(int timeTaken)
        {
            // A zero or negative response time reports 0 ms of CPU together with block and wait.
            // Otherwise CPU time is reported only when it fits within the wall-clock time.
            if (timeTaken > 0)
            {
                // Integer division truncates, so 1,999,999 gives 1 ms.
                int cpuTimeMillis = (int)(totalCpuTimeNanos / 1000000L);
                // With timeTaken 40 and 42 ms of CPU, no CPU, block or wait metric is sent; only
                // the inconsistency logs are written.
                if (cpuTimeMillis <= timeTaken)
                {
                    reportCpuBlockAndWaitTimeTaken(cpuTimeMillis);
                }
                else
                {
                    inconsistencyLogger.Debug($"Thread-CPU-Time: is higher than Total-BT-ResponseTime: CPU-Time Millis: {cpuTimeMillis} Wall-clock-Time Millis: {timeTaken}");
                    if (!loggedInconsistencyOnce)
                    {
                        inconsistencyLogger.Warn($"Thread-CPU-Time: is higher than Total-BT-ResponseTime: CPU-Time Millis: {cpuTimeMillis} Wall-clock-Time Millis: {timeTaken}");
                        setLoggedInconsistencyOnce();
                    }
                }
            }
            else
            {
                reportCpuBlockAndWaitTimeTaken(0L);
            }
        }

        private static void setLoggedInconsistencyOnce()
        {
            loggedInconsistencyOnce = true;
        }

        private long[] getBlockAndWaitTimestamps()
        {
            // A null result makes reportCpuBlockAndWaitTimeTaken skip block and wait.
            if (!txMonitor.isBTBlockWaitTimeMonitoringEnabled())
            {
                return null;
            }

            long[] blockAndWaitTimes = new long[2];
            // The provider reports through the callback, which keeps block and wait and drops the
            // CPU timestamp.
            calc.setBlockAndWaitTime(new ResourceConsumptionHandler.MyBlockAndWaitTimeSettable(blockAndWaitTimes));

            return blockAndWaitTimes;
        }

        /// <summary>
        /// Stays 0 until stop completes, and is also 0 after reportMetrics clamps a negative
        /// difference.
        /// </summary>
        public virtual long getCpuTimeTaken()
        {
            return totalCpuTimeNanos;
        }

        /// <summary>
        /// Accumulates into the per-handler total that reportMetrics sends.
        /// </summary>
        public virtual void reportNetworkRead(int bytes)
        {
            networkBytesRead += bytes;
        }

        public virtual void reportNetworkWrite(int bytes)
        {
            networkBytesWritten += bytes;
        }

        public virtual void reportDiskRead(int bytes)
        {
            diskBytesRead += bytes;
        }

        public virtual void reportDiskWrite(int bytes)
        {
            diskBytesWritten += bytes;
        }

        private void reportNetworkRead()
        {
            // Zero totals are skipped, so a byte metric appears only when bytes were counted.
            if (networkBytesRead > 0)
            {
                reportIO(BTPerformanceCounterType.NETWORK_BYTES_READ, networkBytesRead);
            }
        }

        private void reportNetworkWrite()
        {
            if (networkBytesWritten > 0)
            {
                reportIO(BTPerformanceCounterType.NETWORK_BYTES_WRITTEN, networkBytesWritten);
            }
        }

        private void reportDiskRead()
        {
            if (diskBytesRead > 0)
            {
                reportIO(BTPerformanceCounterType.DISK_BYTES_READ, diskBytesRead);
            }
        }

        private void reportDiskWrite()
        {
            if (diskBytesWritten > 0)
            {
                reportIO(BTPerformanceCounterType.DISK_BYTES_WRITTEN, diskBytesWritten);
            }
        }

        /// <summary>
        /// Nothing is sent when transaction is null. The counter is looked up by component ID,
        /// counter type and caller chain on every call.
        /// </summary>
        internal protected virtual void reportIO(BTPerformanceCounterType? counter, int value)
        {
            if (transaction != null)
            {
                BTPerformanceCounter perfCounter = BTPerformanceCounter.get(txMonitor.getConfigChannel().getComponentID(), counter, callerChain);
                txMonitor.getTransactionMetricReporter().addToOccurrence(transaction, perfCounter, value);
            }
        }

        private void reportCpuBlockAndWaitTimeTaken(long cpuTimeInMillis)
        {
            reportCPUTimeTaken(cpuTimeInMillis);
            // CPU time has already been sent at this point; block and wait follow only when both
            // start and end readings exist.
            if ((blockAndWaitTimesStart == null) || (blockAndWaitTimesEnd == null))
            {
                return;
            }
            // Plain differences of the readings: for example, block 120 at start and 150 at end
            // gives 30.
            long blockTimeInMillis = blockAndWaitTimesEnd[0] - blockAndWaitTimesStart[0];
            long waitTimeInMillis = blockAndWaitTimesEnd[1] - blockAndWaitTimesStart[1];
            reportBlockAndWaitTimeTaken(blockTimeInMillis, waitTimeInMillis);
        }

        private void reportCPUTimeTaken(long cputimeInMillis)
        {
            if (transaction != null)
            {
                TransactionMetricReporter reporter = txMonitor.getTransactionMetricReporter();
                BTPerformanceCounter perfCounter = BTPerformanceCounter.get(txMonitor.getConfigChannel().getComponentID(), BTPerformanceCounterType.AVERAGE_CPU_USED, callerChain);
                reporter.reportTimeTaken(transaction, perfCounter, cputimeInMillis);
            }
        }

        private void reportBlockAndWaitTimeTaken(long blockTimeMillis, long waitTimeMillis)
        {
            if (transaction != null)
            {
                TransactionMetricReporter reporter = txMonitor.getTransactionMetricReporter();
                long componentId = txMonitor.getConfigChannel().getComponentID();
                BTPerformanceCounter perfCounter = BTPerformanceCounter.get(componentId, BTPerformanceCounterType.AVERAGE_BLOCK_TIME, callerChain);
                reporter.reportTimeTaken(transaction, perfCounter, blockTimeMillis);
                perfCounter = BTPerformanceCounter.get(componentId, BTPerformanceCounterType.AVERAGE_WAIT_TIME, callerChain);
                reporter.reportTimeTaken(transaction, perfCounter, waitTimeMillis);
            }
        }

        /// <summary>
        /// Lets the provider write into a caller's array; getBlockAndWaitTimestamps returns the
        /// same array this callback writes to.
        /// </summary>
        internal class MyBlockAndWaitTimeSettable : BlockAndWaitTimeSettable
        {
            public MyBlockAndWaitTimeSettable(long[] values)
            {
                this.values = values;
            }
            private readonly long[] values;

            /// <summary>
            /// Writes slots 0 and 1 only, which the two-element array from
            /// getBlockAndWaitTimestamps provides.
            /// </summary>
            public virtual void setBlockWaitAndCpuTimestamps(long blockTimestamp, long waitTimestamp, long cpuTimestamp)
            {
                values[0] = blockTimestamp;
                values[1] = waitTimestamp;
            }
        }
    }
}
