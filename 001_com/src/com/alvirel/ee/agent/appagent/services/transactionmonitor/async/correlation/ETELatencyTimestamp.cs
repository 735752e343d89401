/*
 * Measures end-to-end latency for an async transaction segment and feeds it into
 * business-transaction metrics. onSegmentEnd must run first: it stamps the end time, computes a
 * skew-adjusted duration into timeTaken, and stores a threshold verdict on the current transaction
 * context and its snapshot. reportProcessingTime later reads that same timeTaken, and the verdict
 * from the context. It reports the latency, a count of one, application and component latency, and
 * a slow, very slow or stall count. Both phases are gated by the base class's isOkToEnd and
 * isOkToReport checks.
 */
using System.Collections.Generic;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.async.correlation
{
	using ILogger = AlviRel.Log.ILogger;
	using LazyLogger = AlviRel.Log.LazyLogger;
	using ICurrentTransactionContext = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ICurrentTransactionContext;
	using ITransactionMonitor = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ITransactionMonitor;
	using ThresholdCompareResult = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.ThresholdCompareResult;
	using AgentBusinessTransaction = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.AgentBusinessTransaction;
	using BTPerformanceCounter = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.BTPerformanceCounter;
	using BTPerformanceCounterType = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.BTPerformanceCounterType;
	using BTPerformanceDataHolder = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.BTPerformanceDataHolder;
	using ComponentMetricReporter = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.ComponentMetricReporter;
	using TransactionMetricReporter = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.TransactionMetricReporter;
	using TransactionIdentificationContext = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.TransactionIdentificationContext;
	using ComponentLink = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ComponentLink;
	using ClockUtils = com.alvirel.ee.util.clock.ClockUtils;
	using IConfigurationChannel = com.alvirel.ee.agent.appagent.kernel.spi.IConfigurationChannel;
	using IMetricAggregator = com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot.IMetricAggregator;
	using Snapshot = com.alvirel.ee.agent.appagent.services.snapshot.Snapshot;

	public class ETELatencyTimestamp : AAsyncTimestampBase
	{
		public ETELatencyTimestamp(long beginTimestamp, string skewAdjustedBeginTimestamp, IConfigurationChannel configChannel) : base(beginTimestamp, skewAdjustedBeginTimestamp, configChannel)
		{
		}

		public override bool onSegmentEnd(ITransactionMonitor txMonitor)
		{
			ICurrentTransactionContext ctc;
			// A repeated call finds the base-class guard closed and returns false without touching
			// timestamps or thresholds.
			if (!this.isOkToEnd())
			{
				logger.Debug($"onSegmentEnd already called for ETELatencyTimestamp {this}");
				return false;
			}
			setEndTimestamp(ClockUtils.getCurrentTime());
			// Capture the time-taken upfront.
			// As we might be asked to report processing time asynchronously with the stop-timer actions.
			this.timeTaken = this.getSkewAdjustedTimeTaken(this.endTimestamp.get());
			ctc = txMonitor.getCurrentTransaction();
			if (ctc != null)
			{
				ThresholdCompareResult thrs;
				// A stalled request skips threshold evaluation and is marked STALL with the
				// context's stall message; otherwise the duration is compared with the BT's
				// end-to-end threshold.
				if (ctc.isStalledRequest())
				{
					thrs = new ThresholdCompareResult(ThresholdCompareResult.Result.STALL, ctc.getStallEventMsg(), null);
				}
				else
				{
					// timeTaken is narrowed to int here, and it is -1 when the skew-adjusted begin
					// timestamp was missing or not numeric.
					thrs = txMonitor.getThresholdCalculator().evaluateETELatencyThreshold(ctc.getTransaction(), (int) this.timeTaken);
				}
				// The verdict is stored on the context so that reportProcessingTime can read it
				// back and pick the slow, very slow or stall counter.
				ctc.setThresholdCompareResult(thrs);
				var snapshot = ctc.getSnapshot();
				// The snapshot is optional; without one, only the context carries the verdict.
				if (snapshot != null)
				{
					snapshot.setETELatencyTimeAndUserExperience((int) this.timeTaken, thrs, ctc);
				}
			}
			return true;
		}
		internal static readonly ILogger logger = new LazyLogger("com.alvirel.async.ETELatencyTimestamp");

		/// <summary>
		/// The simple class name is computed once and returned by getType.
		/// </summary>
		private static readonly string TYPE = com.alvirel.ee.agent.util.reflect.ReflectionUtility.getClassSimpleName(typeof(ETELatencyTimestamp));
		public override string getType()
		{
			return TYPE;
		}

		/// <summary>
		/// Converts the given end time to the skew-adjusted clock and subtracts the stored
		/// skew-adjusted begin. For example, a begin of "1000" and an adjusted end of 1250 give
		/// 250. Returns -1 when the begin value is absent or cannot be parsed.
		/// </summary>
		public virtual long getSkewAdjustedTimeTaken(long timestamp)
		{
			long skewAdjustedBegin = skewAdjustedBeginTimestampAsLong;
			if (skewAdjustedBegin >= 0)
			{
				return configChannel.getSkewHandler().adjustWithSkew(timestamp) - skewAdjustedBegin;
			}
			else
			{
				return -1;
			}
		}

		/// <summary>
		/// Parses the begin timestamp string on every read; null yields -1, and a non-numeric
		/// string is logged as an error and also yields -1.
		/// </summary>
		private long skewAdjustedBeginTimestampAsLong
		{
			get
			{
				long skewAdjustedBegin = -1;
				if (skewAdjustedBeginTimestamp != null)
				{
					try
					{
						skewAdjustedBegin = System.Convert.ToInt64(skewAdjustedBeginTimestamp);
					}
					catch (System.FormatException e)
					{
						logger.Error(e, $"{e} caught attempting to convert skewAdjustedBeginTimestamp {this.skewAdjustedBeginTimestamp} to long");
					}
				}
				return skewAdjustedBegin;
			}
		}

		public override void reportProcessingTime(TransactionMetricReporter transactionMetricReporter, ComponentMetricReporter componentMetricReporter, ITransactionMonitor txMonitor, TransactionIdentificationContext context)
		{
			if (!this.isOkToReport())
			{
				return;
			}
			// endTimestamp is set by onSegmentEnd, so a value of -1 here means reporting was
			// attempted before the segment ended.
			if (endTimestamp.get() == -1)
			{
				throw new System.InvalidOperationException("endSegment should not be -1. It means the segment has not ended when" + "reportProcessingTime is invoked.");
			}
			AgentBusinessTransaction bt = context.getBusinessTransaction();
			// Nothing is reported without a business transaction on the identification context.
			if (bt != null)
			{
				if (logger.IsDebugEnabled)
				{
					logger.Debug($"Reporting {this.timeTaken} ms for end to end latency time for BT [{bt.getId()}]");
				}
				IList<ComponentLink> callerChain = context.getCallerChain();
				// Only the first link of a non-empty caller chain is used, and its from-component
				// id becomes the component id of every counter reported below; an empty or null
				// chain reports nothing.
				if (callerChain != null && callerChain.Count > 0)
				{
					ComponentLink link = callerChain[0];
					try
					{
						// A non-numeric component id throws here, and the catch below logs it.
						long componentId = System.Convert.ToInt64(link.getFromComponentID());
						// Not necessary for ETE, but for sharing code, we will use this list
						// to pass it to getBTPerformanceCounterAggregator later for consistency
						callerChain = com.alvirel.ee.util.collections.CollectionHelper.emptySerializableList<ComponentLink>();
						ICurrentTransactionContext ctc = txMonitor.getCurrentTransaction();
						// Every metric below needs the current transaction context; without it the
						// method parses the id but reports nothing.
						if (ctc != null)
						{
							// TransactionMetricReporter:: reportEndToEndMessageTime()
							BTPerformanceDataHolder btPerf = ctc.getTransaction().getPerformanceDataHolder();
							var endToEndTimeAggregator = btPerf.getETELatencyTimeAggregator();
							// Each aggregator is read from the performance holder first. It is
							// created through safeGetMetricAggregator only when the holder has
							// none, keyed by component id, counter type and the empty chain.
							if (endToEndTimeAggregator == null)
							{
								var counter = new BTPerformanceCounter(componentId, BTPerformanceCounterType.AVERAGE_END_TO_END_LATENCY_TIME, callerChain);
								endToEndTimeAggregator = btPerf.safeGetMetricAggregator(counter);
							}
							endToEndTimeAggregator.report(this.timeTaken);
							
							// TransactionMetricReporter:: reportNumMessagesReceived()
							var numberOfETETransactionsReported = btPerf.getNumETETransactionsAggregator();
							if (numberOfETETransactionsReported == null)
							{
								var counter = new BTPerformanceCounter(componentId, BTPerformanceCounterType.NUM_END_TO_END_COUNT, callerChain);
								numberOfETETransactionsReported = btPerf.safeGetMetricAggregator(counter);
							}
							numberOfETETransactionsReported.report(1);

							// Transaction-Monitoring-Service-Metric::
							txMonitor.getApplicationMetricReporter().reportEndToEndMessageTime(this.timeTaken);
							
							// Component-Monitoring-Service-Metric::
							componentMetricReporter.reportEndToEndMessageTime(this.timeTaken);
							
							// End to End: Very slow, Slow and Stall counts
							ThresholdCompareResult thrs = ctc.getThresholdCompareResult();
							// A missing verdict, or any result other than SLOW, EXTREMELY_SLOW or
							// STALL, adds no extra count.
							if (thrs != null)
							{
								BTPerformanceCounterType? etePerfCtrType = null;
								if (thrs.getResult() == ThresholdCompareResult.Result.SLOW)
								{
									etePerfCtrType = BTPerformanceCounterType.SLOW_END_TO_END_LATENCY_COUNT;
								}
								else if (thrs.getResult() == ThresholdCompareResult.Result.EXTREMELY_SLOW)
								{
									etePerfCtrType = BTPerformanceCounterType.VERY_SLOW_END_TO_END_LATENCY_COUNT;
								}
								else if (thrs.getResult() == ThresholdCompareResult.Result.STALL)
								{
									etePerfCtrType = BTPerformanceCounterType.STALL_END_TO_END_LATENCY_COUNT;
								}

								if (etePerfCtrType != null)
								{
									var counter = new BTPerformanceCounter(componentId, etePerfCtrType, callerChain);
									btPerf.safeGetMetricAggregator(counter).report(1);
								}
							}
						}
					}
					catch (System.Exception e)
					{
						// The catch covers the whole reporting block, so an exception from any
						// aggregator or reporter is also logged here and not rethrown, after
						// whatever reports were already made.
						logger.Error(e, $"{e} caught trying to convert component id {link.getFromComponentID()}");
					}
				}
			}
		}
		public override ILogger getLogger()
		{
			return logger;
		}

		public override string ToString()
		{
			return "ETELatencyTimestamp  " + base.ToString();
		}
	}

}
