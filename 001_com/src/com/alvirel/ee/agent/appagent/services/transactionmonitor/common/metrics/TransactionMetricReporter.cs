/*
 * Reports business transaction metrics by finding the aggregator for a counter in the
 * transaction's performance data holder and passing it a value. The value is a fixed 1 for
 * occurrences, a call count, a custom value or a time. Each counter method reports and then
 * releases the counter, and logs a warning instead of throwing when the lookup fails with a type
 * mismatch or an overflow. Error metrics take a separate path through the transaction's error data
 * holder, with a new counter built for each call.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{
	using AgentBusinessTransaction = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.AgentBusinessTransaction;
	using IErrorObject = com.alvirel.ee.agent.appagent.services.transactionmonitor.spi.IErrorObject;
	using IMetricAggregator = com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot.IMetricAggregator;
	using MetricOverflowException = com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.MetricOverflowException;
	using MetricReporterTypeMismatchException = com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.MetricReporterTypeMismatchException;

	using LazyLogger = AlviRel.Log.LazyLogger;
	using AlviRel.Log;

	/// <summary>
	/// This class handles updating new metric during main agent execution </summary>
	/// <seealso cref= DataCollectorMetricReporter </seealso>
	public class TransactionMetricReporter
	{
		private static readonly ILogger logger = new LazyLogger("com.alvirel." + typeof(TransactionMetricReporter).Name);

		/// <summary>
		/// This is the amount added per event by the single-occurrence and error methods, so each
		/// call counts as one.
		/// </summary>
		public const int VALUE_ONE = 1;

		/// <summary>
		/// Counts one occurrence. The counter is released only after report returns, so when either
		/// caught exception is thrown, release is skipped and only a warning is logged. Other
		/// exception types are not caught and reach the caller.
		/// </summary>
		public virtual void addToOccurrence(AgentBusinessTransaction bt, BTPerformanceCounter performanceCounter)
		{
			try
			{
				bt.getPerformanceDataHolder().safeGetMetricAggregator(performanceCounter).report(VALUE_ONE);
				performanceCounter.release();
			}
			catch (MetricReporterTypeMismatchException e)
			{
				logger.Warn(e, $"Metric Reporter type mismatch for metric [{performanceCounter.ToString()}]");
			}
			catch (MetricOverflowException e)
			{
				logger.Warn(e, $"Metric Size exceeded, could not create reporter for [{performanceCounter.ToString()}]");
			}
		}

		public virtual void addToOccurrenceRate(AgentBusinessTransaction bt, BTPerformanceCounter performanceCounter)
		{
			// Delegates with a call count of 1, so one event here matches a single
			// addToOccurrence.
			addToOccurrenceRate(bt, performanceCounter, VALUE_ONE);
		}

		/// <summary>
		/// Adds callCount in one report call, so a batch of 5 calls is reported once as 5 rather
		/// than as five reports of 1.
		/// </summary>
		public virtual void addToOccurrenceRate(AgentBusinessTransaction bt, BTPerformanceCounter performanceCounter, int callCount)
		{
			try
			{
				bt.getPerformanceDataHolder().safeGetMetricAggregator(performanceCounter).report(callCount);
				performanceCounter.release();
			}
			catch (MetricReporterTypeMismatchException e)
			{
				logger.Warn(e, $"Metric Reporter type mismatch for metric [{performanceCounter.ToString()}]");
			}
			catch (MetricOverflowException e)
			{
				logger.Warn(e, $"Metric Size exceeded, could not create reporter for [{performanceCounter.ToString()}]");
			}
		}

		public virtual void reportCustomExitPointCustomMetricCounter(AgentBusinessTransaction bt, BTPerformanceCounter btCounter, long value)
		{
			try
			{
				// The value is passed to the one-argument report overload as it is, without the
				// flag that reportTimeTaken passes.
				bt.getPerformanceDataHolder().safeGetMetricAggregator(btCounter).report(value);
				btCounter.release();
			}
			catch (MetricReporterTypeMismatchException e)
			{
				logger.Warn(e, $"Metric Reporter type mismatch for metric [{btCounter.ToString()}]");
			}
			catch (MetricOverflowException e)
			{
				logger.Warn(e, $"Metric Size exceeded, could not create reporter for [{btCounter.ToString()}]");
			}
		}

		public virtual void reportTimeTaken(AgentBusinessTransaction bt, BTPerformanceCounter performanceCounter, long timeTaken)
		{
			try
			{
				// Unlike the occurrence and rate methods, the time goes through the two-argument
				// report overload with true as the second argument.
				bt.getPerformanceDataHolder().safeGetMetricAggregator(performanceCounter).report(timeTaken, true);
				performanceCounter.release();
			}
			catch (MetricReporterTypeMismatchException e)
			{
				logger.Warn(e, $"Metric Reporter type mismatch for metric [{performanceCounter.ToString()}]");
			}
			catch (MetricOverflowException e)
			{
				logger.Warn(e, $"Metric Size exceeded, could not create reporter for [{performanceCounter.ToString()}]");
			}
		}

		/// <summary>
		/// This follows the same flow as the single-occurrence overload, but it reports the given
		/// value through the two-argument overload with true, so callers can add more than one at a
		/// time.
		/// </summary>
		public virtual void addToOccurrence(AgentBusinessTransaction bt, BTPerformanceCounter performanceCounter, int value)
		{
			try
			{
				bt.getPerformanceDataHolder().safeGetMetricAggregator(performanceCounter).report(value, true);
				performanceCounter.release();
			}
			catch (MetricReporterTypeMismatchException e)
			{
				logger.Warn(e, $"Metric Reporter type mismatch for metric [{performanceCounter.ToString()}]");
			}
			catch (MetricOverflowException e)
			{
				logger.Warn(e, $"Metric Size exceeded, could not create reporter for [{performanceCounter.ToString()}]");
			}
		}

		/// <summary>
		/// reports BT Error metric
		/// </summary>
		/// <param name="abt"> The <seealso cref="AgentBusinessTransaction"/> </param>
		/// <param name="errorObject"> The <seealso cref="IErrorObject"/> </param>
		public virtual void reportError(AgentBusinessTransaction abt, IErrorObject errorObject)
		{
			// The guard skips the id lookups and the string building when debug logging is off.
			if (logger.IsDebugEnabled)
			{
				logger.Debug($"Reporting BT-Error metric - Error Id: {errorObject.getId()} BT-Id: {abt.getId()}");
			}
			BTErrorADDMetricDataHolder dataHolder = abt.getPerformanceDataHolder().getBtErrorADDMetricDataHolder();
			// A new counter is built on every call, keyed by the literal category Error, the error
			// id and the BT id, with the errors-per-minute type.
			BTErrorADDPerformanceCounter performanceCounter = new BTErrorADDPerformanceCounter("Error", errorObject.getId(), abt.getId(), BTPerformanceCounterType.ERRORS_PER_MIN);

			IMetricAggregator aggregator = null;

			try
			{
				aggregator = dataHolder.getADDAggregator(performanceCounter);
			}
			catch (MetricReporterTypeMismatchException e)
			{
				// Here the exception is appended to the message text instead of being passed as
				// the log's exception argument, as the counter methods do.
				logger.Warn($" In Transaction MetricReporter.reportBTError :: Metric Reporter type mismatch for metric [{performanceCounter.ToString()}]{e}");
			}
			catch (MetricOverflowException e)
			{
				logger.Warn($"In Transaction MetricReporter.reportBTError :: Metric Size exceeded, could not create reporter for [{performanceCounter.ToString()}]{e}");
			}
			// The aggregator is still null when either exception was caught or when the data
			// holder returned null. In both cases one warning is logged and nothing is reported.
			if (aggregator != null)
			{
				aggregator.report(VALUE_ONE);
			}
			else
			{
				logger.Warn($" In Transaction MetricReporter.reportBTError :: No matching Metric Aggregator found for metric [{performanceCounter.ToString()}]");
			}
		}
	}

}
