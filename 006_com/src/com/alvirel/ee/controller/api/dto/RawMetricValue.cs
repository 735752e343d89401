namespace com.alvirel.ee.controller.api.dto
{
	/// <summary>
	/// Represents the metric value.
	/// </summary>
	public class RawMetricValue:RalbevelSerializable
	{
		private const long serialVersionUID = 1L;
		/// <summary>
		/// All five values are serialized. Sum and count cover the same initial aggregation
		/// interval, so sum 300 with count 4 is 75 per data point.
		/// </summary>
		private long sum;
		private long count;
		private long min;
		private long max;
		private long current;

		public RawMetricValue()
		{
		}

		/// <summary>
		/// Construct a populated RawMetricValue object.
		/// </summary>
		/// <param name="sum"> the sum of this metric over the initial aggregation interval. </param>
		/// <param name="count"> the number of data points that make up the sum of this metric over the initial aggregation interval. </param>
		/// <param name="min"> the minimum value of this metric over the initial aggregation interval. </param>
		/// <param name="max"> the maximum value of this metric over the initial aggregation interval. </param>
		/// <param name="current"> the value of this metric on a per-minute basis </param>
		public RawMetricValue(long sum, long count, long min, long max, long current)
		{
			this.sum = sum;
			this.count = count;
			this.min = min;
			this.max = max;
			this.current = current;
		}

		/// <summary>
		/// Construct a populated RawMetricValue object.
		/// </summary>
		/// <param name="o"> The RawMetricValue used to initilize this RawMetricValue. </param>
		public RawMetricValue(RawMetricValue o):this(o.getSum(), o.getCount(), o.getMin(), o.getMax(), o.getCurrent())
		{
		}

		/// <returns> the sum of this metric over the initial aggregation interval. </returns>
		public virtual long getSum()
		{
			return sum;
		}

		/// <summary>
		/// Sets the sum.
		/// </summary>
		/// <param name="sum"> the sum of this metric over the initial aggregation interval </param>
		public virtual void setSum(long sum)
		{
			this.sum = sum;
		}

		/// <returns> the number of data points that make up the sum of this metric over the initial aggregation interval. </returns>
		public virtual long getCount()
		{
			return count;
		}

		/// <summary>
		/// Sets the count.
		/// </summary>
		/// <param name="count"> the number of data points that make up the sum of this metric over the initial aggregation interval. </param>
		public virtual void setCount(long count)
		{
			this.count = count;
		}

		/// <returns> the minimum value of this metric over the initial aggregation interval. </returns>
		public virtual long getMin()
		{
			return min;
		}

		/// <summary>
		/// Sets the minimum.
		/// </summary>
		/// <param name="min"> the minimum value of this metric over the initial aggregation interval. </param>
		public virtual void setMin(long min)
		{
			this.min = min;
		}

		/// <returns> the maximum value of this metric over the initial aggregation interval. </returns>
		public virtual long getMax()
		{
			return max;
		}

		/// <summary>
		/// Sets the maximum.
		/// </summary>
		/// <param name="max"> the maximum value of this metric over the initial aggregation interval. </param>
		public virtual void setMax(long max)
		{
			this.max = max;
		}

		/// <returns> the value of this metric on a per-minute basis. </returns>
		public virtual long getCurrent()
		{
			return current;
		}

		/// <summary>
		/// Sets the current value.
		/// </summary>
		/// <param name="current"> the value of this metric on a per-minute basis. </param>
		public virtual void setCurrent(long current)
		{
			this.current = current;
		}


		/// <summary>
		/// Reports the same five fields as print, only in a wider layout.
		/// </summary>
		public override string ToString()
		{
			return "MetricValue" + " (     " +
					"sum = " + sum + "    " +
					"count = " + count + "    " +
					"min = " + min + "    " +
					"max = " + max + "    " +
					"current = " + current + "     " +
					 ")";
		}

		public virtual string print()
		{
			return " value[" +
					"sum=" + sum + ", " +
					"count=" + count + ", " +
					"min=" + min + ", " +
					"max=" + max + ", " +
					"current=" + current + "]";
		}
		/// <summary>
		/// Requires the exact same runtime type, so a subclass instance never equals a plain
		/// RawMetricValue. All five fields must match.
		/// </summary>
		public override bool Equals(object o)
		{
			if (this == o)
			{
				return true;
			}
			if (o == null || this.GetType() != o.GetType())
			{
				return false;
			}
			RawMetricValue that = (RawMetricValue) o;
			if (count != that.count)
			{
				return false;
			}
			if (current != that.current)
			{
				return false;
			}
			if (max != that.max)
			{
				return false;
			}
			if (min != that.min)
			{
				return false;
			}
			if (sum != that.sum)
			{
				return false;
			}
			return true;
		}


		public override int GetHashCode()
		{
			// Each long is folded to an int by XORing its high 32 bits into its low 32 bits, then
			// mixed with factor 31. For example, 0x100000001 folds to 0.
			int result = (int) (sum ^ (long) ((ulong) sum >> 32));
			result = 31 * result + (int) (count ^ (long) ((ulong) count >> 32));
			result = 31 * result + (int) (min ^ (long) ((ulong) min >> 32));
			result = 31 * result + (int) (max ^ (long) ((ulong) max >> 32));
			result = 31 * result + (int) (current ^ (long) ((ulong) current >> 32));
			return result;
		}
	}
}
