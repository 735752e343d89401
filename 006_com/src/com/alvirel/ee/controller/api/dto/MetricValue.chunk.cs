/*
 * Holds one aggregated metric reading: a main value plus min, max, current, sum, count and group
 * count, a standard deviation, an occurrence count and a useRange flag. The constructors fill
 * different subsets and leave the rest at zero or false, and the copy constructor, which copy()
 * uses, copies all ten fields. getTypedValue picks one of the stored longs by FunctionType, and
 * Equals and GetHashCode cover every field.
 */
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.math;
using System;

namespace com.alvirel.ee.controller.api.dto
{
    internal class MetricValue : AlviRel.Utils.Wrappers.Serializable
    {
        public const string NO_VALUE_STRING = "--";
        private const long serialVersionUID = 1L;

        private long value;
        private long min;
        private long max;
        private long current;
        private long sum;
        private long count;
        private bool useRange;
        private long groupCount;

        private double standardDeviation;
        private int occurances;

        public MetricValue()
        {
        }


        /// <summary>
        /// Delegates with a standard deviation of 0; current, sum, count, groupCount and occurances
        /// stay 0.
        /// </summary>
        public MetricValue(long value, long min, long max, bool useRange)
            : this(value, min, max, useRange, 0.0d)
        {
        }

        /// <summary>
        /// Only the value is meaningful: min and max are 0 and useRange is false.
        /// </summary>
        public MetricValue(long value)
            : this(value, 0, 0, false, 0.0d)
        {
        }

        /// <summary>
        /// Sets only value and count; useRange stays false and every other field stays 0.
        /// </summary>
        public MetricValue(long value, long count)
        {
            this.value = value;
            this.count = count;
        }

        public MetricValue(long value, long min, long max, bool useRange, double standardDeviation)
        {
            this.value = value;
            this.min = min;
            this.max = max;
            this.useRange = useRange;
            this.standardDeviation = standardDeviation;
        }

        /// <summary>
        /// Sets current and sum alongside the range and forces useRange to true; standardDeviation,
        /// occurances and groupCount stay 0.
        /// </summary>
        public MetricValue(long value, long min, long max, long current, long sum, long count)
        {
            this.value = value;
            this.min = min;
            this.max = max;
            this.current = current;
            this.sum = sum;
            this.count = count;
            this.useRange = true;
        }

        /// <summary>
        /// Copies every field one by one; the source must be non-null since its fields are read
        /// directly.
        /// </summary>
        public MetricValue(MetricValue metricValue)
        {
            this.count = metricValue.count;
            this.current = metricValue.current;
            this.max = metricValue.max;
            this.min = metricValue.min;
            this.occurances = metricValue.occurances;
            this.standardDeviation = metricValue.standardDeviation;
            this.sum = metricValue.sum;
            this.useRange = metricValue.useRange;
            this.value = metricValue.value;
            this.groupCount = metricValue.groupCount;
        }

        public MetricValue(long value, long min, long max, long current, long sum, long count, int occurances, double standardDeviation, bool useRange, long groupCount)
        {
            this.count = count;
            this.current = current;
            this.max = max;
            this.min = min;
            this.occurances = occurances;
            this.standardDeviation = standardDeviation;
            this.sum = sum;
            this.useRange = useRange;
            this.value = value;
            this.groupCount = groupCount;
        }

        public virtual long getValue()
        {
            return this.value;
        }

        public virtual void setValue(long value)
        {
            this.value = value;
        }

        public virtual long getMin()
        {
            return min;
        }

        public virtual void setMin(long min)
        {
            this.min = min;
        }

        public virtual long getMax()
        {
            return max;
        }

        public virtual void setMax(long max)
        {
            this.max = max;
        }

        public virtual long getCurrent()
        {
            return current;
        }

        public virtual void setCurrent(long current)
        {
            this.current = current;
        }

        public virtual long getSum()
        {
            return this.sum;
        }

        public virtual void setSum(long sum)
        {
            this.sum = sum;
        }

        public virtual long getCount()
        {
            return count;
        }

        public virtual long getGroupCount()
        {
            return groupCount;
        }

        public virtual void setGroupCount(long groupCount)
        {
            this.groupCount = groupCount;
        }

        public virtual void setCount(long count)
        {
            this.count = count;
        }

        public virtual bool isUseRange()
        {
            return useRange;
        }

        public virtual void setUseRange(bool useRange)
        {
            this.useRange = useRange;
        }


        /// <summary>
        /// Leaves out current and groupCount, so two values differing only there print alike though
        /// Equals tells them apart.
        /// </summary>
        public override string ToString()
        {
            return "Value:" + this.value + ", Min:" + this.min + ", Max:" + this.max + ", Sum:" + this.sum + ", Count:" + this.count + ", Stddev: " + getStandardDeviation() + ", Occurances: " + getOccurances() + ", UseRange: " + this.useRange;
        }
        public virtual void setStandardDeviation(double standardDeviation)
        {
            this.standardDeviation = standardDeviation;
        }

        public virtual double getStandardDeviation()
        {
            return this.standardDeviation;
        }

        public virtual int getOccurances()
        {
            return occurances;
        }

        public virtual void setOccurances(int occurances)
        {
            this.occurances = occurances;
        }


        /// <summary>
        /// Because every field is a value type, the new instance and this one change independently
        /// afterwards.
        /// </summary>
        public virtual MetricValue copy()
        {
            return new MetricValue(this);
        }

        /// <summary>
        /// Maps the function type to a stored field: null returns value; CURRENT, SUM, COUNT,
        /// GROUP_COUNT, MIN and MAX return the matching field; any other FunctionType also falls
        /// back to value. For a reading with sum 120 and count 4, SUM gives 120 and COUNT gives 4.
        /// </summary>
        public virtual long getTypedValue(FunctionType? functionType)
        {
            if (functionType == null)
            {
                return getValue();
            }
            if (functionType == FunctionType.CURRENT)
            {
                return getCurrent();
            }
            if (functionType == FunctionType.SUM)
            {
                return getSum();
            }
            if (functionType == FunctionType.COUNT)
            {
                return getCount();
            }
            if (functionType == FunctionType.GROUP_COUNT)
            {
                return getGroupCount();
            }
            if (functionType == FunctionType.MIN)
            {
                return getMin();
            }
            else if (functionType == FunctionType.MAX)
            {
                return getMax();
            }
            return getValue();
        }

        public override bool Equals(System.Object obj)
        {
            if (obj == this)
            {
                return true;
            }
            if (!(obj is MetricValue))
            {
                return false;
            }

            MetricValue that = (MetricValue)obj;

            // All ten fields must match; the standard deviation goes through
            // EqualsUtilHelper.doubleEquals instead of the == operator used for the others.
            return value == that.value && min == that.min && max == that.max && current == that.current && sum == that.sum && count == that.count && useRange == that.useRange && EqualsUtilHelper.doubleEquals(standardDeviation, that.standardDeviation) && occurances == that.occurances && groupCount == that.groupCount;
        }

        /// <summary>
        /// Mixes the same ten fields as Equals with the multiply-by-31 pattern; the arithmetic
        /// wraps silently in C#'s default unchecked context.
        /// </summary>
        public override int GetHashCode()
        {
            // Each long is folded by XOR-ing its high 32 bits into its low 32 bits before the int
            // cast; for value 4294967297 (high half 1, low half 1) the fold gives 4294967296,
            // whose low 32 bits are 0.
            int result = (int)(value ^ ((long)((ulong)value >> 32)));
            result = 31 * result + (int)(min ^ ((long)((ulong)min >> 32)));
            result = 31 * result + (int)(max ^ ((long)((ulong)max >> 32)));
            result = 31 * result + (int)(current ^ ((long)((ulong)current >> 32)));
            result = 31 * result + (int)(sum ^ ((long)((ulong)sum >> 32)));
            result = 31 * result + (int)(count ^ ((long)((ulong)count >> 32)));
            result = 31 * result + ((useRange) ? 1 : 0);
            result = 31 * result + (int)(groupCount ^ ((long)((ulong)groupCount >> 32)));

            // The double becomes its 64-bit pattern through DoubleUtils.doubleToLongBits and is
            // then folded like the longs.
            long temp = DoubleUtils.doubleToLongBits(standardDeviation);
            result = 31 * result + (int)(temp ^ ((long)((ulong)temp >> 32)));
            result = 31 * result + occurances;
            return result;
        }
  }
}
