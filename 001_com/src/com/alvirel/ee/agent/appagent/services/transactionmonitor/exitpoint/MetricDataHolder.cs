/*
 * Accumulates call durations and error counts between flushes and then pushes them into a
 * GeneralPerformanceDataHolder's aggregators. report adds one observation, updating total, count,
 * min, max and errors, and flushMetrics sends average response time, calls per minute and, when
 * nonzero, errors. Durations are either nanoseconds or milliseconds as set at construction;
 * nanosecond totals are also converted to milliseconds on flush. Flushing does not reset any
 * counter, and a null holder makes flushing do nothing.
 */
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics;
using com.alvirel.ee.util.clock;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.exitpoint
{
	public class MetricDataHolder
	{

		private readonly GeneralPerformanceDataHolder perfHolder;
		private long count = 0, timeTaken = 0, max = 0, errors = 0;
		private readonly bool elapsedTimeNanos;

		public virtual bool isElapsedTimeNanos()
		{
			return elapsedTimeNanos;
		}

		/// <summary>
		/// Starts at long.MaxValue so that the first reported value always becomes the minimum; the
		/// Min property maps the untouched start value to 0.
		/// </summary>
		private long min = long.MaxValue;

		public MetricDataHolder(GeneralPerformanceDataHolder perfHolder, bool isElapsedTimeInNanos)
		{
			this.perfHolder = perfHolder;
			this.elapsedTimeNanos = isElapsedTimeInNanos;
		}

		/// <summary>
		/// For example, reporting 5 and then 9 with one error leaves timeTaken 14, count 2, min 5,
		/// max 9 and errors 1.
		/// </summary>
		public virtual void report(long value, bool isError)
		{
			timeTaken += value;
			count++;
		   min = value < min ? value : min;
		   max = value > max ? value : max;
			if (isError)
			{
				errors++;
			}
		}

		public virtual void flushMetrics()
		{
			flushMetrics(perfHolder);
		}

		/// <summary>
		/// In nanosecond mode the nanosecond average, when the holder has one, gets the raw total,
		/// min and max, and the millisecond average gets them converted; count goes unconverted to both. Errors are reported only when nonzero.
		/// </summary>
		protected internal virtual void flushMetrics(GeneralPerformanceDataHolder perfHolder)
		{
			if (perfHolder != null)
			{
				if (elapsedTimeNanos)
				{
					if (perfHolder.getAvgResponseTimeInNanosAggregator() != null)
					{
						((IMetricReporter) perfHolder.getAvgResponseTimeInNanosAggregator()).report(timeTaken, count, Min, max);
					}
					((IMetricReporter) perfHolder.getAvgResponseTimeAggregator()).report(ClockUtilsHelper.convertNanoSecstoMilliSecs(timeTaken), count, ClockUtilsHelper.convertNanoSecstoMilliSecs(Min), ClockUtilsHelper.convertNanoSecstoMilliSecs(max));
				}
				else
				{
					((IMetricReporter) perfHolder.getAvgResponseTimeAggregator()).report(timeTaken, count, Min, max);
				}
				// Calls per minute are reported on every flush, even when count is zero.
				perfHolder.getCallsPerMinAggregator().report(count);
				if (errors > 0)
				{
					perfHolder.getErrorsPerMinAggregator().report(errors);
				}
			}
		}

		/// <summary>
		/// Returns 0 when no value has been reported, for example when a flush happens before any
		/// call.
		/// </summary>
		private long Min
		{
			get
			{
				if (min != long.MaxValue)
				{
					return min;
				}
				return 0L;
			}
		}
	}

}
