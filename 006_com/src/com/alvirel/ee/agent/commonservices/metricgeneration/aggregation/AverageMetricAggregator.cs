/*
 * Plain average aggregator: reports add to a running count, sum, min, max and last value.
 * aggregate snapshots these under the lock, resets them, returns the totals and records sum
 * divided by count as the last aggregated value.
 */
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.csspecific.atomic;

namespace com.alvirel.ee.agent.commonservices.metricgeneration.aggregation
{
	/// <summary>
	/// Old averaging metric aggregator that computes only "average" values.
	/// </summary>
	internal sealed class AverageMetricAggregator : AMetricAggregator
	{

		private long count;
		private long sum;
		/// <summary>
		/// Starts at long.MaxValue so the first reported value always becomes the minimum;
		/// aggregate restores this sentinel.
		/// </summary>
		private long min = 9223372036854775807L;
		private long max;
		private long current;
		private readonly com.alvirel.ee.util.spi.IAgentAtomicLong lastAggregatedValue = new com.alvirel.ee.util.csspecific.atomic.AgentAtomicLongImpl(0);

		public override MetricAggregatorType? getType()
		{
			return MetricAggregatorType.AVERAGE;
		}

		protected internal override void _report(long value)
		{
			setAsChanged();

			lock (this)
			{
				count++;
				sum += value;
			}

			min = value < min ? value : min;
			max = value > max ? value : max;
			current = value;
		}

		/// <summary>
		/// Takes a pre-aggregated batch: value is its sum, added as is, and aCount is added to
		/// count.
		/// </summary>
		public override void report(long value, long aCount, long aMin, long aMax)
		{
			setAsChanged();

			lock (this)
			{
				count += aCount;
				sum += value;
			}

			current = value;
			min = aMin < min ? aMin : min;
			max = aMax > max ? aMax : max;
		}

		public override long getLastAggregatedValue()
		{
			return lastAggregatedValue.get();
		}

		public override void resetLastAggregateValue()
		{
			lastAggregatedValue.set(0);
		}

		public override RawMetricValue aggregate()
		{
			long curCount;
			long curSum;
			long curMin;
			long curMax;
			long curValue;
			lock (this)
			{
				setAsUnchanged();

				curCount = count;
				curSum = sum;
				curMin = min;
				curMax = max;
				curValue = current;

				count = 0;
				sum = 0;
				min = long.MaxValue;
				max = 0;
				current = 0;
			}

			// Integer division, e.g. sum 10 over count 4 gives 2; an empty interval gives 0.
			long avg = curCount == 0 ? 0 : curSum / curCount;

			lastAggregatedValue.set(avg);

			RawMetricValue toReturn = new RawMetricValue();
			toReturn.setSum(curSum);
			toReturn.setCurrent(curValue);
			toReturn.setMax(curMax);
			// A minimum still at the sentinel means nothing was reported, so 0 is sent instead.
			toReturn.setMin(curMin == long.MaxValue ? 0 : curMin);  //to prevent going out of bound
			toReturn.setCount(curCount);

			return toReturn;
		}

	}

}
