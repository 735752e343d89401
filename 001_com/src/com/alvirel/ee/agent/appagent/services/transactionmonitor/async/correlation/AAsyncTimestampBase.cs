/*
 * Tracks one asynchronous operation's timing: its begin time on this node, a skew-adjusted begin
 * string, the latest end time seen, and a count of pending operations. Callers add operations,
 * decrement them, or clear the count with decrementToZeroAndGet. The end-once and report-once
 * flags each let only the first caller through. Subclasses supply the type name, the logger,
 * segment-end handling and metric reporting.
 */
using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.util.csspecific.atomic;
using AlviRel.Log;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.@async.correlation
{
	public abstract class AAsyncTimestampBase
	{
		/// <summary>
		/// Flips once from false to true, in isOkToEnd.
		/// </summary>
		private readonly AgentAtomicBooleanImpl markEndedFlag;
		/// <summary>
		/// Flips once from false to true, in isOkToReport.
		/// </summary>
		private readonly AgentAtomicBooleanImpl metricReportedFlag;
        /// <summary>
        /// Holds -1 until setEndTimestamp stores a larger value.
        /// </summary>
        protected internal readonly AgentVolatileLongImpl endTimestamp;
        private readonly AgentAtomicIntegerImpl pendingAsyncOperations;
        protected internal readonly string skewAdjustedBeginTimestamp;
        protected internal readonly long beginOnNodeTimestamp;
        protected internal readonly IConfigurationChannel configChannel;
        /// <summary>
        /// Returns -1 through getTimeTaken until a subclass assigns it.
        /// </summary>
        protected internal long timeTaken;
        public const long INVALID_TIME_TAKEN = -1;

        public abstract bool onSegmentEnd(ITransactionMonitor txMonitor);
        public abstract string getType();
        public abstract void reportProcessingTime(TransactionMetricReporter transactionMetricReporter, ComponentMetricReporter componentMetricReporter, ITransactionMonitor txMonitor, TransactionIdentificationContext context);
        public abstract ILogger getLogger();

		/// <summary>
		/// Starts with zero pending operations.
		/// </summary>
		protected internal AAsyncTimestampBase(long beginTimestamp, string skewAdjustedBeginTimestamp, IConfigurationChannel configChannel) : this(beginTimestamp, skewAdjustedBeginTimestamp, configChannel, 0)
		{
		}

        protected internal AAsyncTimestampBase(long beginTimestamp, string skewAdjustedBeginTimestamp, IConfigurationChannel configChannel, int initialPendingCount)
        {
            beginOnNodeTimestamp = beginTimestamp;
            this.skewAdjustedBeginTimestamp = skewAdjustedBeginTimestamp;
            endTimestamp = new AgentVolatileLongImpl(INVALID_TIME_TAKEN);
            pendingAsyncOperations = new AgentAtomicIntegerImpl(initialPendingCount);
            markEndedFlag = new AgentAtomicBooleanImpl(false);
            metricReportedFlag = new AgentAtomicBooleanImpl(false);
            timeTaken = INVALID_TIME_TAKEN;
            this.configChannel = configChannel;
        }
        public virtual long getBeginOnNodeTimestamp()
        {
            return beginOnNodeTimestamp;
        }
        public virtual void setEndTimestamp(long endTimestamp)
		{
            // Keeps only the latest end time: from 100, a call with 90 is ignored and a call with
            // 120 stores 120; the initial -1 is replaced by any non-negative value.
            if (endTimestamp > this.endTimestamp.get())
            {
                this.endTimestamp.set(endTimestamp);
            }
		}

        public virtual long getTimeTaken()
        {
            return timeTaken;
        }

        public virtual void addOperations(int asyncOperations)	
		{
            // A negative argument lowers the count.
            pendingAsyncOperations.addAndGet(asyncOperations);
            ILogger logger = getLogger();
            if (logger.IsDebugEnabled)
            {
                logger.Debug($"Added {System.Convert.ToInt32(asyncOperations):D} operations to {getType()} timestamp {this}");
            }
		}

        public virtual int decrementAndGet()	
		{
			// The count is not held at zero here and can go below it.
			return pendingAsyncOperations.decrementAndGet();
		}

        public virtual bool isOkToEnd()	
		{
			// Returns true only to the first caller; every later call returns false.
			return markEndedFlag.compareAndSet(false,true);
		}

        public virtual bool isOkToReport()	
		{
			return metricReportedFlag.compareAndSet(false,true);
		}

        public virtual bool isMetricHasBeenReported()
		{
			// Reads the flag without claiming it, unlike isOkToReport.
			return metricReportedFlag.get();
		}

        public virtual int decrementToZeroAndGet()
        {
            // Stays -1 when the count is already zero.
            int ret = -1;
            if (pendingAsyncOperations != null)
            {
                while (true)
                {
                    int current = pendingAsyncOperations.get();
                    // Any nonzero count, negative included, is reset, so a count of 3 or -2 both
                    // become 0 and the call returns 0; a second call returns -1.
                    if (current != 0)
                    {
                        // Fails if another thread changed the count since the read, so the loop
                        // reads again and retries.
                        if (pendingAsyncOperations.compareAndSet(current, 0))
                        {
                            ret = 0;
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }

            return ret;
        }

        public override string ToString()
        {
            // A null skew-adjusted begin timestamp is printed as an empty string.
            return string.Format("beginOnNodeTimestamp = {0:D}  skewAdjustedBeginTimestamp = {1}  endTimestamp = {2:D}  metricReportedFlag = {3}  pendingAsyncOperations = {4:D}", System.Convert.ToInt64(beginOnNodeTimestamp), skewAdjustedBeginTimestamp != null ? skewAdjustedBeginTimestamp : "", System.Convert.ToInt64(endTimestamp.get()), System.Convert.ToString(metricReportedFlag.get()), System.Convert.ToInt32(pendingAsyncOperations.get()));
        }
    }
}
