/*
 * Ends and reports the two async segments a TransactionIdentificationContext can carry: the async
 * processing segment and the end-to-end latency segment. Ending a segment decrements its
 * timestamp's pending-work count. Only when that count reaches zero is the timestamp asked to
 * close itself against the transaction monitor. Reporting is a separate step: the caller passes
 * whether the segment ended. The async segment is handled only while
 * TransactionMonitoringService.shouldReportAsyncProcessingTime is set, while the end-to-end
 * segment is always handled.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using AlviRel.Log;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.@async.correlation
{
	public class AsyncMetricReporter
	{
		private readonly ComponentMetricReporter componentMetricReporter;
		private readonly TransactionMetricReporter transactionMetricReporter;
		private readonly ITransactionMonitor txMonitor;

		/// <summary>
		/// Takes the monitor from TransactionMonitoringService and casts it to ITransactionMonitor;
		/// the three-argument form lets a caller supply one.
		/// </summary>
		public AsyncMetricReporter(ComponentMetricReporter componentMetricReporter,
			TransactionMetricReporter transactionMetricReporter) : this(componentMetricReporter,
			transactionMetricReporter, (ITransactionMonitor)TransactionMonitoringService.getTransactionMonitor())
		{
		}

		public AsyncMetricReporter(ComponentMetricReporter componentMetricReporter,
			TransactionMetricReporter transactionMetricReporter, ITransactionMonitor txMonitor)
		{
			this.componentMetricReporter = componentMetricReporter;
			this.transactionMetricReporter = transactionMetricReporter;
			this.txMonitor = txMonitor;
		}

		/// <summary>
		/// Both end results are discarded here, so a caller that needs to know whether a segment
		/// closed must call the single-segment methods.
		/// </summary>
		public virtual void endAllSegments(TransactionIdentificationContext context)
		{
			if (TransactionMonitoringService.shouldReportAsyncProcessingTime)
			{
				endAsyncSegment(context);
			}

			endE2eLatencySegment(context);
		}

		public virtual void reportAllMetrics(TransactionIdentificationContext context, bool segmentEnded)
		{
			if (TransactionMonitoringService.shouldReportAsyncProcessingTime)
			{
				reportAsyncSegmentMetrics(context, segmentEnded);
			}

			reportEteLatencySegmentMetrics(context, segmentEnded);
		}

		/// <summary>
		/// A context without an async timestamp also gives false, so it looks the same as a segment
		/// with work still pending.
		/// </summary>
		public virtual bool endAsyncSegment(TransactionIdentificationContext context)
		{
			AsyncTimestamp asyncTimestamp = context.getAsyncTimestamp();
			return asyncTimestamp != null && endSegment(asyncTimestamp, false);
		}

		public virtual void reportAsyncSegmentMetrics(TransactionIdentificationContext context, bool segmentEnded)
		{
			AsyncTimestamp asyncTimestamp = context.getAsyncTimestamp();

			if (asyncTimestamp != null)
			{
				reportSegmentMetrics(context, asyncTimestamp, segmentEnded);
			}
		}

		public virtual bool endE2eLatencySegment(TransactionIdentificationContext context)
		{
			return endE2eLatencySegment(context, false);
		}

		/// <summary>
		/// With decrementCountToZero true, the count goes through decrementToZeroAndGet instead of
		/// a single decrement.
		/// </summary>
		public virtual bool endE2eLatencySegment(TransactionIdentificationContext context, bool decrementCountToZero)
		{
			ETELatencyTimestamp eteLatencyTimestamp = context.getETELatencyTimestamp();
			return eteLatencyTimestamp != null && endSegment(eteLatencyTimestamp, decrementCountToZero);
		}

		public virtual void reportEteLatencySegmentMetrics(TransactionIdentificationContext context, bool segmentEnded)
		{
			ETELatencyTimestamp eteLatencyTimestamp = context.getETELatencyTimestamp();

			if (eteLatencyTimestamp != null)
			{
				reportSegmentMetrics(context, eteLatencyTimestamp, segmentEnded);
			}
		}

		/// <summary>
		/// True only for the call that sees the count reach zero and whose onSegmentEnd accepts the
		/// end. With a count of 2, the first call logs 1 and returns false, and the second logs 0
		/// and closes the segment.
		/// </summary>
		private bool endSegment(AAsyncTimestampBase asyncTimestampBase, bool decrementCountToZero)
		{
			int numPendingWork = decrementCountToZero
				? asyncTimestampBase.decrementToZeroAndGet()
				: asyncTimestampBase.decrementAndGet();
			logger.Debug($"Decremented pending operations on async timestamp with start time {asyncTimestampBase.getBeginOnNodeTimestamp()}. Pending count now {numPendingWork}.");

			return numPendingWork == 0 && asyncTimestampBase.onSegmentEnd(txMonitor);
		}

		private void reportSegmentMetrics(TransactionIdentificationContext context, AAsyncTimestampBase asyncTimestampBase,
			bool segmentEnded)
		{
			// Threads that only decremented the count pass false and report nothing.
			if (segmentEnded)
			{
				asyncTimestampBase.reportProcessingTime(transactionMetricReporter, componentMetricReporter, txMonitor,
					context);
			}
			else
			{
				logger.Trace("This thread will not report metrics because segment has not ended, this means there are still pending operations and yet reportSegmentMetrics has been invoked");
			}
		}

		private static readonly ILogger logger = new LazyLogger("com.alvirel.async.AsyncMetricReporter");
	}
}
