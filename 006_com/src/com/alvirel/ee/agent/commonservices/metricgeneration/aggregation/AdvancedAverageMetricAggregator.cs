using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.csspecific.atomic;

namespace com.alvirel.ee.agent.commonservices.metricgeneration.aggregation
{

	/// <summary>
	/// An extended [agent] metric aggregator that computes normal averages
	/// AND moving averages of metric values, along with the standard deviation
	/// and the moving standard deviation of the values.
	/// </summary>
	public class AdvancedAverageMetricAggregator : AMetricAggregator
	{

		private long count;
		private long sum;
		private long min;
		private long max;
		private long current;
		private readonly object aggregatorLock = new object();
		private readonly com.alvirel.ee.util.spi.IAgentAtomicLong lastAggregatedValue = new com.alvirel.ee.util.csspecific.atomic.AgentAtomicLongImpl(0);

		private float emaAlpha;
		private volatile float emaValue;
		private volatile int emaCount;
		private volatile float emaStdDevValue;
		private volatile float stdMean = 0;
		/// <summary>
		/// Holds the running sum of squared differences from the mean, not the variance itself;
		/// dividing it by count - 1 gives the sample variance.
		/// </summary>
		private float stdM2 = 0;    // the Variance

		//Track duration in number of minutes used for computing the moving average
		private readonly com.alvirel.ee.util.spi.IAgentAtomicInteger movingAvgDurationMins = new com.alvirel.ee.util.csspecific.atomic.AgentAtomicIntegerImpl();

		public override MetricAggregatorType? getType()
		{
			return MetricAggregatorType.ADVANCED_AVERAGE;
		}

		protected internal override void _report(long value)
		{
			lock (aggregatorLock)
			{
				setAsChanged();

				count++;
				if (count == 1)
				{
					min = value;
					max = value;
				}
				else
				{
					min = value < min ? value : min;
					max = value > max ? value : max;
				}
				sum += value;
				current = value;

				//Std Dev using Welford's online method with 1 pass
				float delta = value - stdMean;
				stdMean += delta / count;
				stdM2 += delta * (value - stdMean);      // update sum of squares of differences
			}
		}

		public override void report(long value, long aCount, long aMin, long aMax)
		{
			lock (aggregatorLock)
			{
				setAsChanged();

				// On the first batch of a slice, min and max come straight from the batch rather
				// than from the zeroed fields.
				if (count == 0)
				{
					min = aMin;
					max = aMax;
				}
				else
				{
					min = aMin < min ? aMin : min;
					max = aMax > max ? aMax : max;
				}
				count += aCount;
				sum += value;
				current = value;
				//Std Dev using Welford with stat-batching
				float batchMean = (float)value / aCount;
				float delta = batchMean - stdMean;
				stdMean += delta * aCount / count;
				stdM2 += delta * (batchMean - stdMean) * aCount;
			}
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
			float variance = 0;

			// Values are copied and reset in one locked step, so no report falls between reading
			// and clearing.
			lock (aggregatorLock)
			{
				setAsUnchanged();

				curCount = count;
				curSum = sum;
				curMin = min;
				curMax = max;
				curValue = current;

				count = 0;
				sum = 0;
				min = 0;
				max = 0;
				current = 0;
				variance = stdM2;
				stdMean = 0;
				stdM2 = 0;
			}

			long avg = curCount == 0 ? 0 : curSum / curCount;
			lastAggregatedValue.set(avg);

			// Sample deviation needs at least two points; slices with fewer do not move the moving
			// average.
			if (curCount > 1)       // Some minimum of data points to be considered
			{
				float stdDev = (float)System.Math.Sqrt(variance / (curCount - 1));

				updateMovingAverage(avg, stdDev);
			}
			RawMetricValue toReturn = new RawMetricValue();
			toReturn.setSum(curSum);
			toReturn.setCurrent(curValue);
			toReturn.setMax(curMax);
			toReturn.setMin(curMin);
			toReturn.setCount(curCount);

			return toReturn;
		}

		private void updateMovingAverage(float newAvgValue, float newStdDev)
		{
			//Exponential Moving Average
			if (emaCount < 10)
			{
				this.emaValue = (newAvgValue + emaValue * emaCount) / (emaCount + 1);
				emaStdDevValue = (newStdDev + emaStdDevValue * emaCount) / (emaCount + 1);
			}
			else
			{
				// After that, the exponential formula applies. Example: a 30-minute duration gives
				// alpha 2/31, about 0.065.
				this.emaValue = emaAlpha * newAvgValue + (1f - emaAlpha) * emaValue;
				emaStdDevValue = emaAlpha * newStdDev + (1f - emaAlpha) * emaStdDevValue;
			}
			emaCount++;			// Maintain count for bootstrapping stats and hasData() checking
		}

		public virtual bool isMovingAverageReady()
		{
			//Condition not based on duration. Based on count ONLY
			// Min count default is 30

			/***********  WARNING  ************************************************************************************
			 *         hasDataForMins() > 30 means that we have more than 30 data points. So the check here
			 *         for 31 mins data before calling this method is correct. Please beware of possible
			 *         "off by 1" errors if/when these 2 conditions are changed.
			 **********************************************************************************************************/

			return emaCount > 30;
		}

		public virtual int hasDataForMins()
		{
			return emaCount;
		}

		public virtual void setMovingAverageDuration(int durationInMinutes)
		{
			//Need to have at least 30 min only (not supporting anything smaller)
			if (durationInMinutes < 30)
			{
				durationInMinutes = 30;
			}
			movingAvgDurationMins.set(durationInMinutes);

			//EMA definition: here alpha determines how much weight to give
			//the current value and exponentially less weight to the past values
			//Using 2 / (count + 1) for consistency with traders in the finance industry
			emaAlpha = 2f / (durationInMinutes + 1);
		}

		public virtual float getMovingStdDev()
		{
			return emaStdDevValue;
		}

		public virtual float getMovingAverage()
		{
			return emaValue;
		}

		public virtual int getMovingAvgDurationMins()
		{
			return movingAvgDurationMins.get();
		}
	}

}
