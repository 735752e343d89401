using System;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition
{
    /// <summary>
    /// Represents a value for associated with the computation of a single metric.  For instance, if the 
    /// metric is "Average Response Time", the value is the calculated average response time in milliseconds.
    /// <para>
    /// May include the standard deviation for that value.<br/>
    /// </para> </summary>
    internal class PerformanceValue
    {
        private long metricId;

        private float value;

        private double standardDeviation;

        private MetricValue metricValue;

        /// <summary>
        /// Default no value.
        /// </summary>
        public PerformanceValue()
        {
        }

        /// <summary>
        /// Takes only the first timeslice. Value stays -1 with no standard deviation when there are
        /// no slices. Throws when data is null; getPerformanceValueForFirstTimeslice guards that
        /// case.
        /// </summary>
        protected internal PerformanceValue(MetricData data)
        {

            this.metricId = data.getMetricId();

            // This must be done to preserve prior implementation.
            this.value = -1;

            // Retrieve the metric value data.
            MetricDataTimeslice[] slices = data.getDataTimeslices();

            // If no timeslice data provided, return immediately.
            if (slices == null || slices.Length == 0)
            {
                return;
            }

            // Emulate prior behavior.
            MetricValue value = slices[0].getMetricValue();

            // If the first slice returns a null MetricValue, this line throws.
            this.value = value.getValue();
            this.standardDeviation = value.getStandardDeviation();

            metricValue = value;
        }

        /// <summary>
        /// Constructor that accepts an id and a number value.
        /// </summary>
        public PerformanceValue(long metricId, float value)
        {
            this.metricId = metricId;
            this.value = value;
        }

        /// <summary>
        /// Constructor that accepts a MetricValue instance.
        /// </summary>
        public PerformanceValue(Nullable<long> metricId , MetricValue value)
        {
            this.metricId = !metricId.HasValue ? 0 : metricId.Value;
            this.value = value == null ? 0 : value.getValue();
        }

        /// <returns> The id of the metric for which this value was computed. </returns>
        public virtual long getMetricId()
        {
            return metricId;
        }

        /// <summary>
        /// Set the id of the metric for which this value was computed. </summary>
        /// <param name="metricId"> the id of the metric for which this value was computed. </param>
        public virtual void setMetricId(long metricId)
        {
            this.metricId = metricId;
        }

        /// <returns> The value. </returns>
        public virtual float getValue()
        {
            return value;
        }

        /// <summary>
        /// Set the value.
        /// </summary>
        /// <param name="value"> the value. </param>
        public virtual void setValue(float value)
        {
            this.value = value;
        }

        /// <summary>
        /// Accumulates into the current value. After the MetricData constructor leaves value at -1,
        /// the first add is offset by -1; for example, adding 5 yields 4.
        /// </summary>
        public virtual void add(float value)
        {
            this.value += value;
        }

        public override string ToString()
        {
            return "[MetricId:" + metricId + " Val:" + value + "]";
        }

        /// <returns> the standardDeviation at this time </returns>
        public virtual double getStandardDeviation()
        {
            return standardDeviation;
        }

        /// <param name="standardDeviation"> the standardDeviation to set </param>
        public virtual void setStandardDeviation(double standardDeviation)
        {
            this.standardDeviation = standardDeviation;
        }

        /// <summary>
        /// Return the PerformanceValue object for the first time period and the id of the metric that the request
        /// was made.  If the data parameter is null, then return a PerformanceValue with an invalid value, which
        /// has historically been -1.
        /// </summary>
        /// <param name="data"> Data that requires extraction of timeslice metric. </param>
        /// <returns> The object describing the value of the dat for the first timeslice.
        /// @since 4.2.3.0 </returns>
        public static PerformanceValue getPerformanceValueForFirstTimeslice(MetricData data)
        {
            if (data == null)
            {
                // -1 as both the id and the value marks that there was no data.
                return new PerformanceValue(-1, -1);
            }

            return new PerformanceValue(data);
        }

        /// <summary>
        /// Returns a collection of PerformanceValues from a collection of MetricData.
        /// </summary>
        /// <param name="datas"> Data that requires extraction of timeslice metric. </param>
        /// <returns> The object describing the value of the data for the first timeslice.
        /// @since 4.2.3.0 </returns>
        public static PerformanceValue[] getPerformanceValueForFirstTimeslices(MetricData[] datas)
        {
            // Throws when datas is null. A null element produces a -1/-1 value instead of
            // throwing.
            PerformanceValue[] result = new PerformanceValue[datas.Length];
            for (int i = 0; i < datas.Length; i++)
            {
                result[i] = PerformanceValue.getPerformanceValueForFirstTimeslice(datas[i]);
            }
            return result;
        }

        /// <returns> the metric value for the first slice </returns>
        [Obsolete]
        public static MetricValue getSafeMetricValueForTimeslice(MetricData data)
        {
            return MetricData.getSafeMetricValueForTimeslice(data);
        }

        /// <returns> the metric value for the first slice </returns>
        [Obsolete]
        public static MetricValue getMetricValueForFirstTimeslice(MetricData data)
        {
            return MetricData.getMetricValueForFirstTimeslice(data);
        }

        /// <returns> the metric value for the first slice </returns>
        [Obsolete]
        public static long getMetricValueForFirstTimeslice(MetricData data, bool defaultToZero)
        {
            return MetricData.getMetricValueForFirstTimeslice(data, defaultToZero);
        }

        /// <returns> A new empty instance of PerformanceValue without default values.</returns>
        public static PerformanceValue createEmptyValue()
        {
            return new PerformanceValue();
        }

        /// <returns> a copy of this value object.. </returns>
        public virtual PerformanceValue copy()
        {
            PerformanceValue newValue = new PerformanceValue(this.metricId, this.value);
            newValue.setStandardDeviation(this.standardDeviation);
            newValue.setMetricValue(this.metricValue == null ? null : this.metricValue.copy());
            return newValue;
        }

        /// <summary>
        /// Returns a copy of this value object.
        /// </summary>
        /// <param name="value"> value If the value does not exist, this this call responds with a null. </param>
        /// <returns> a copy of the value, or null if the value was null. </returns>
        public static PerformanceValue safeCopy(PerformanceValue value)
        {
            return value == null ? null : value.copy();
        }

        /// <returns> the metricValue </returns>
        public virtual MetricValue getMetricValue()
        {
            return metricValue;
        }

        /// <param name="metricValue"> the metricValue to set </param>
        public virtual void setMetricValue(MetricValue metricValue)
        {
            this.metricValue = metricValue;
        }

        public override bool Equals(object obj)
        {
            if (obj == (object)this)
            {
                return true;
            }

            if (!(obj is PerformanceValue))
            {
                return false;
            }

            PerformanceValue that = (PerformanceValue)obj;
            // The float and double fields are compared through the helper functions, not with ==.
            return
                metricId == that.metricId &&
                com.alvirel.ee.util.collections.EqualsUtilHelper.floatEquals(value, that.value) &&
                com.alvirel.ee.util.collections.EqualsUtilHelper.doubleEquals(standardDeviation, that.standardDeviation) &&
                (metricValue != null ? metricValue.Equals(that.metricValue) : that.metricValue == null);
        }

        public override int GetHashCode()
        {
            // Always throws, so any hash-based collection of these values fails on insert.
            throw new Exception("PerformanceValue hashCode not implemented");
        }
    }
}
