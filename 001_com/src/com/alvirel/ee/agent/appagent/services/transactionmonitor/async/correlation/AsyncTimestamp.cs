/*
 * Records the async processing time of one segment and reports it. When the segment ends, it
 * stores the current clock time and the time elapsed since its on-node begin time. When asked to
 * report, it sends that time as a business-transaction counter and as a component metric. The
 * base-class checks isOkToEnd and isOkToReport gate each step; a refused step logs at debug and
 * returns.
 */
using System;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.util.clock;
using AlviRel.Log;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.@async.correlation
{
	public class AsyncTimestamp : AAsyncTimestampBase
	{
		private static readonly ILogger logger = new LazyLogger("com.alvirel.async.AsyncTimestamp");
		private static readonly string TYPE = ReflectionUtility.getClassSimpleName(typeof(AsyncTimestamp));

		public AsyncTimestamp(long beginTimestamp, string skewAdjustedBeginTimestamp, IConfigurationChannel configChannel) : base(beginTimestamp, skewAdjustedBeginTimestamp, configChannel, 1)
		{
		}

		public override bool onSegmentEnd(ITransactionMonitor txMonitor)
		{
			if (!isOkToEnd())
			{
				logger.Debug($"onSegmentEnd already called for AsyncTimestamp {this}");
				return false;
			}

			setEndTimestamp(ClockUtils.getCurrentTime());
			// For a begin time of 1000 and an end time of 1250, this stores 250.
			timeTaken = calculateTimeTaken();
			return true;
		}

		private long calculateTimeTaken()
		{
			// -1 marks an end time that was never set; it is returned as is instead of being
			// subtracted.
			if (endTimestamp.get() == -1)
			{
				return -1;
			}
			return endTimestamp.get() - beginOnNodeTimestamp;
		}

		public override string getType()
		{
			return TYPE;
		}

		public override void reportProcessingTime(TransactionMetricReporter transactionMetricReporter, ComponentMetricReporter componentMetricReporter, ITransactionMonitor txMonitor, TransactionIdentificationContext context)
		{
			if (!isOkToReport())
			{
				if (logger.IsDebugEnabled)
				{
					logger.Debug($"Couldn't set metricReported flag on TIC {context.GetHashCode()}; returning");
				}
				return;
			}

			// isOkToReport has already run by this point, so a report rejected here or by the
			// cleared flag below has still passed that check.
			if (endTimestamp.get() == -1)
			{
				throw new InvalidOperationException("endTimestamp should not be -1. It means the segment has not ended when reportProcessingTime is invoked.");
			}

			if (!TransactionMonitoringService.shouldReportAsyncProcessingTime)
			{
				return;
			}
			AgentBusinessTransaction businessTransaction = context.getBusinessTransaction();
			if (logger.IsDebugEnabled)
			{
				logger.Debug($"Async timestamp for TIC {context.GetHashCode()}: {this}");
			}
			// Times of zero or less, including the -1 of an unset end, are not reported.
			if (businessTransaction != null && timeTaken > 0)
			{
				if (logger.IsDebugEnabled)
				{
					logger.Debug($"Reporting {timeTaken} ms for async processing time for BT [{businessTransaction.getId()}]");
				}

				// The chain is copied so that dropping its last link leaves the context untouched:
				// [A, B, C] is reported as [A, B], and an empty chain stays empty.
				var callerChain = new System.Collections.Generic.List<ComponentLink>(context.getCallerChain());
				if (callerChain.Count > 0)
				{
					com.alvirel.ee.util.collections.CollectionHelper.removeAt<ComponentLink>(callerChain, callerChain.Count - 1);
				}

				var componentMetric = new BTPerformanceCounter(configChannel.getComponentID(), BTPerformanceCounterType.AVERAGE_ASYNC_PROCESSING_TIME, callerChain);
				transactionMetricReporter.reportTimeTaken(businessTransaction, componentMetric, timeTaken);

				componentMetricReporter.reportAsyncProcessingTime(timeTaken);
			}
		}

		public override ILogger getLogger()
		{
			return logger;
		}
	}
}
