using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics;
using com.alvirel.ee.util.clock;



namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.exitpoint
{
	/// <summary>
	/// Class which is a conduit for passing the performance data holder and report on both sets
	/// of performance data, the backend's as well as the BT's.
	/// </summary>
	public class MetricDataHolder
	{
		/// <summary>
		/// Running totals since construction; nothing here resets them, so each flush reports the
		/// full accumulation.
		/// </summary>
		private long count = 0;
		private long totalElapsedTime;
		/// <summary>
		/// MaxValue marks "no samples yet" and is turned into 0 by getMinimum.
		/// </summary>
		private long minimumTime = long.MaxValue;
		private long maximumTime = 0;
		private long numberOfErrors;
		private bool elapsedTimeNanos;
		private readonly GeneralPerformanceDataHolder btPerfHolder;
		internal GeneralPerformanceDataHolder backendPerfHolder;
		internal GeneralPerformanceDataHolder turboBtPerfHolder;

		public virtual bool isElapsedTimeNanos()
		{
			return elapsedTimeNanos;
		}

		public MetricDataHolder(GeneralPerformanceDataHolder perfHolder, bool isElapsedTimeInNanos)
		{
			this.btPerfHolder = perfHolder;
			this.elapsedTimeNanos = isElapsedTimeInNanos;
		}

		/// <summary>
		/// Values are in nanoseconds or milliseconds according to elapsedTimeNanos; every call
		/// counts as one call.
		/// </summary>
		public virtual void report(long value, bool isError)
		{
			totalElapsedTime += value;
            minimumTime = value < minimumTime ? value : minimumTime;
            maximumTime = value > maximumTime ? value : maximumTime;
            count++;

            if (isError)
			{
				this.numberOfErrors++;
			}
		}

		public virtual void flushMetrics()
		{
			flushMetrics(btPerfHolder);
        }

		protected internal virtual void flushMetrics(GeneralPerformanceDataHolder perfHolder)
		{
            // A null holder skips reporting entirely, which is what happens for a base instance
            // built with no holder.
            if (perfHolder != null)
			{
				if (elapsedTimeNanos)
				{
					// Min and max stay in nanoseconds here, for the nanosecond aggregator when the
					// holder has one, and are converted, like the total, for the millisecond
					// aggregator below.
					if (perfHolder.getAvgResponseTimeInNanosAggregator() != null)
					{
						perfHolder.getAvgResponseTimeInNanosAggregator().report(totalElapsedTime, count, getMinimum(), maximumTime);
					}
					perfHolder.getAvgResponseTimeAggregator().report(Clock.NanosToMillis(totalElapsedTime), count, Clock.NanosToMillis(getMinimum()), Clock.NanosToMillis(maximumTime));
				}
				else
				{
					perfHolder.getAvgResponseTimeAggregator().report(totalElapsedTime, count, getMinimum(), maximumTime);
				}

                perfHolder.getCallsPerMinAggregator().report(count);

                // The errors aggregator is only given a report when at least one error was seen.
                if (numberOfErrors > 0)
				{
					perfHolder.getErrorsPerMinAggregator().report(numberOfErrors);
				}
			}
		}

		private long getMinimum()
		{
			return minimumTime == long.MaxValue ? 0 : minimumTime;
		}
	}
}
