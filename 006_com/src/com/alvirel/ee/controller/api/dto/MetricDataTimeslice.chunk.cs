/*
 * Pairs a start time with one MetricValue as a single point of a metric series. Slices sort by
 * start time alone, while equality and hashing take both the time and the value into account, so
 * two slices can compare as 0 without being equal. setStartTime(long) lets callers give the time
 * as a tick count.
 */
using System;

namespace com.alvirel.ee.controller.api.dto
{
    internal class MetricDataTimeslice : IComparable<MetricDataTimeslice>
    {
        private DateTime startTime;
        private MetricValue metricValue;

        public MetricDataTimeslice()
	    {

	    }

        public MetricDataTimeslice(DateTime startTime, MetricValue metricValue)
        {
            this.startTime = startTime;
            this.metricValue = metricValue;
        }

        public virtual DateTime getStartTime()
        {
            return startTime;
        }

        public virtual void setStartTime(DateTime startTime)
        {
            this.startTime = startTime;
        }

        public virtual MetricValue getMetricValue()
        {
            return metricValue;
        }

        public virtual void setMetricValue(MetricValue metricValue)
        {
            this.metricValue = metricValue;
        }

        public override string ToString()
        {
            string startTimeStr = startTime.ToString();

            // Concatenating a null string adds nothing, so a slice without a value prints
            // "metricValue = " followed directly by the closing text.
            return "MetricDataTimeslice ( startTime = " + startTimeStr + "    metricValue = " + ((metricValue == null) ? null : metricValue.ToString()) + "     )";
        }

        /// <summary>
        /// The long goes to DateTime(long), which reads it as 100-nanosecond ticks since the start
        /// of year 1, not as Unix milliseconds.
        /// </summary>
        public virtual void setStartTime(long startTime)
        {
            this.setStartTime(new DateTime(startTime));
        }


        public virtual int CompareTo(MetricDataTimeslice o)
        {
            return startTime.CompareTo(o.startTime);
        }

        public override bool Equals(System.Object o)
        {
            if (this == o)
            {
                return true;
            }
            if (!(o is MetricDataTimeslice))
            {
                return false;
            }

            MetricDataTimeslice that = (MetricDataTimeslice)o;
            // Null-safe: two slices with null values match on this field, and a null value never
            // matches a non-null one.
            if (this.metricValue != null ? !metricValue.Equals(that.metricValue) : that.metricValue != null)
            {
                return false;
            }
            if (!startTime.Equals(that.startTime))
            {
                return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            // Uses the same two fields as Equals with the 31 multiplier, a null value adding 0.
            int result = startTime.GetHashCode();
            result = 31 * result + (metricValue != null ? metricValue.GetHashCode() : 0);
            return result;
        }
    }
}
