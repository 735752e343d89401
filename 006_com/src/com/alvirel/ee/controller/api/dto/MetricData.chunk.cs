/*
 * Carries the time series for one metric: its id, name, frequency, granularity in minutes, and an
 * array of timeslices that each hold a MetricValue. Frequency and granularity describe the same
 * thing and are kept in step by the constructors and setGranularityMinutes, which derive one from
 * the other, while setFrequency changes only frequency. Static factories build placeholder
 * instances with empty slice arrays, and static helpers read the first or latest slice value with
 * fallbacks of null, zero or -1. Instances order by metricId and compare equal on id, name,
 * granularity and slices, with frequency ignored.
 */
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using System;

namespace com.alvirel.ee.controller.api.dto
{
    internal class MetricData : RalbevelSerializable, System.IComparable<MetricData>
    {
        /// <summary>
        /// Shared zero-length array; being empty, nothing can be written into it through any
        /// caller.
        /// </summary>
        public static readonly MetricData[] EMPTY = new MetricData[0];
        /// <summary>
        /// Name given to the placeholders built by the createEmptyMetricData overloads that take an
        /// id.
        /// </summary>
        public const string METRIC_DATA_NOT_FOUND = "METRIC DATA NOT FOUND";
        private static readonly MetricDataTimeslice[] EMPTY_METRIC_DATA_TIMESLICE = new MetricDataTimeslice[0];

        private const long serialVersionUID = 1L;
        private long metricId;
        private string metricName;
        /// <summary>
        /// Nullable so that an unset frequency can be held; the obsolete constructor treats null as
        /// zero minutes.
        /// </summary>
        private MetricDataFrequency? frequency;
        private long granularityMinutes;
        private MetricDataTimeslice[] dataTimeslices;

        public MetricData()
        {
        }

        public MetricData(long metricId)
        {
            this.metricId = metricId;
        }

        /// <summary>
        /// Maps frequency to granularity: null and NO_DATA give 0, ONE_MIN 1, TEN_MIN 10, SIXTY_MIN
        /// 60; any other frequency throws ArgumentException after the id, name and frequency fields
        /// are already set.
        /// </summary>
        [Obsolete]
        public MetricData(long metricId, string metricName, MetricDataFrequency? frequency)
        {
            this.metricId = metricId;
            this.metricName = metricName;
            this.frequency = frequency;
            if (frequency == null) {
                granularityMinutes = 0;
            }
            else if (frequency == MetricDataFrequency.NO_DATA) {
                granularityMinutes = 0;
            } else if (frequency == MetricDataFrequency.ONE_MIN) {
                granularityMinutes = 1;
            } else if (frequency == MetricDataFrequency.TEN_MIN) {
                granularityMinutes = 10;
            } else if (frequency == MetricDataFrequency.SIXTY_MIN) {
                granularityMinutes = 60;
            } else {
                throw new System.ArgumentException("Frequency " + frequency + " is not valid in this constructor!");
            }
        }

        public MetricData(long metricId, string metricName, long granularityMinutes)
        {
            this.metricId = metricId;
            this.metricName = metricName;
            this.granularityMinutes = granularityMinutes;
            // The granularity is cast to int before the lookup, so a value outside int range keeps
            // only its low 32 bits; for 10 the lookup receives 10.
            frequency =  MetricDataFrequencyHelper.fromMinutes((int)granularityMinutes);
        }

        /// <summary>
        /// Goes through the obsolete constructor, so a frequency other than null, NO_DATA, ONE_MIN,
        /// TEN_MIN or SIXTY_MIN throws here too.
        /// </summary>
        public static MetricData createEmptyMetricData(long metricId, MetricDataFrequency? freq)
        {
            MetricData emptyData = new MetricData(metricId, METRIC_DATA_NOT_FOUND, freq);
            // A fresh zero-length array rather than null, so callers can iterate the slices
            // without a null check.
            emptyData.setDataTimeslices(new MetricDataTimeslice[0]);
            return emptyData;
        }

        public static MetricData createEmptyMetricData(long metricId, long granularityMinutes)
        {
            MetricData emptyData = new MetricData(metricId, METRIC_DATA_NOT_FOUND, granularityMinutes);
            emptyData.setDataTimeslices(new MetricDataTimeslice[0]);
            return emptyData;
        }

        public virtual string getMetricName()
        {
            return metricName;
        }

        public virtual void setMetricName(string metricName)
        {
            this.metricName = metricName;
        }

        /// <summary>
        /// Uses id -1 and an ONE_MIN frequency set directly in an object initializer, bypassing the
        /// constructors, so granularityMinutes keeps its default of 0.
        /// </summary>
        public static MetricData createEmptyMetricData()
        {
            return new MetricData
            {
                metricId = -1L,
                frequency = MetricDataFrequency.ONE_MIN,
                dataTimeslices = new MetricDataTimeslice[0],
                metricName = ""
            };
        }

        public virtual long getMetricId()
        {
            return metricId;
        }

        public virtual void setMetricId(long metricId)
        {
            this.metricId = metricId;
        }

        public virtual MetricDataFrequency? getFrequency()
        {
            return frequency;
        }

        [Obsolete]
        public virtual void setFrequency(MetricDataFrequency? frequency)
        {
            this.frequency = frequency;
        }

        public virtual long getGranularityMinutes()
        {
            return granularityMinutes;
        }

        public virtual void setGranularityMinutes(long granularityMinutes)
        {
            this.granularityMinutes = granularityMinutes;
            frequency = MetricDataFrequencyHelper.fromMinutes((int)granularityMinutes);
        }

        public virtual MetricDataTimeslice[] getDataTimeslices()
        {
            return dataTimeslices;
        }

        public virtual void setDataTimeslices(params MetricDataTimeslice[] slices)
        {
            dataTimeslices = slices;
        }

        /// <summary>
        /// Walks from the last slice backwards and returns the value of the first slice whose slice
        /// and MetricValue are both non-null, so trailing gaps are skipped; for slices with values
        /// 5, 7 and one with no value, in that order, it returns 7. A null array or no usable slice
        /// gives -1.
        /// </summary>
        public virtual long getLatestTimesliceData()
        {
            if (dataTimeslices != null)
            {
                for (int i = dataTimeslices.Length - 1; i >= 0; i--)
                {
                    if (dataTimeslices[i] != null)
                    {
                        MetricValue metricValue = dataTimeslices[i].getMetricValue();
                        if (metricValue != null)
                        {
                            return metricValue.getValue();
                        }
                    }
                }
            }
            return -1L;
        }

        public override string ToString()
        {
            return "MetricData ( " + base.ToString()
    + "    metricId = " + metricId + "    frequency = " + frequency + "    granularityMinutes = " + granularityMinutes + "    dataTimeslices = " + ArrayUtilsHelper.arrayOfCustomObjectsToString(dataTimeslices) + "    metricName = " + metricName + "     )";
        }

        /// <summary>
        /// Leaves id 0 and name null, and shares the static empty slice array across all results.
        /// </summary>
        public static MetricData getEmptyMetricData()
        {
            MetricData md = new MetricData();
            md.setDataTimeslices(EMPTY_METRIC_DATA_TIMESLICE);
            return md;
        }

        /// <summary>
        /// Never returns null: when the first slice has no value it returns a new MetricValue(0),
        /// whose other fields are zero and whose useRange is false.
        /// </summary>
        public static MetricValue getSafeMetricValueForTimeslice(MetricData data)
        {
            MetricValue metricValue = getMetricValueForFirstTimeslice(data);
            if (metricValue != null)
            {
                return metricValue;
            }
            return new MetricValue(0L);
        }

        /// <summary>
        /// When no first-slice value exists the fallback is 0 if defaultToZero is true and -1
        /// otherwise.
        /// </summary>
        public static long getMetricValueForFirstTimeslice(MetricData data, bool defaultToZero)
        {
            MetricValue metricValue = getMetricValueForFirstTimeslice(data);
            if (metricValue != null)
            {
                return metricValue.getValue();
            }
            return (defaultToZero) ? 0 : -1;
        }

        /// <summary>
        /// Reads only slices[0]; returns null for a null data object, a null or empty slice array,
        /// or a first slice with no value.
        /// </summary>
        public static MetricValue getMetricValueForFirstTimeslice(MetricData data)
        {
            if (data == null)
            {
                return null;
            }
            MetricDataTimeslice[] slices = data.getDataTimeslices();
            if (slices == null || slices.Length == 0)
            {
                return null;
            }
            return slices[0].getMetricValue();
        }

        /// <summary>
        /// Keys the map by metricId and skips null elements; the array itself must be non-null
        /// since it is enumerated directly.
        /// </summary>
        public static ADMap<long?, MetricData> convertArrayToMap(MetricData[] metricDatas)
        {
            ADMap<long?, MetricData> keyedMap =
                new ADHashMap<long?, MetricData>();
            foreach (MetricData metricData in metricDatas) {
                if (metricData != null) {
                    keyedMap.put(metricData.getMetricId(), metricData);
                }
            }
            return keyedMap;
        }

        /// <summary>
        /// startTime goes to the DateTime(long) constructor, so it is read as ticks. Once one slice
        /// starts at or after that time the flag stays set and every later slice is summed whatever
        /// its own start, so the result assumes slices in ascending time order; for starts 1, 3, 2
        /// with limit 3, the slices at 3 and 2 are both counted. Slices with no value add nothing,
        /// and a null array gives 0.
        /// </summary>
        public virtual float getSumFromMetricDataTimeslicesAfterSpecificTime(long startTime)
        {
            MetricDataTimeslice[] slices = getDataTimeslices();
            if (slices == null)
            {
                return 0;
            }

            DateTime specificTime = new DateTime(startTime);
            bool reachTimesliceTime = false;
            float sum = 0;
            for (int j = 0; j < slices.Length; j++)
            {
                MetricDataTimeslice slice = slices[j];
                DateTime sliceStartTime = slice.getStartTime();
                if (sliceStartTime.CompareTo(specificTime) >= 0)
                {
                    reachTimesliceTime = true;
                }

                if (reachTimesliceTime)
                {
                    if (slice.getMetricValue() != null)
                    {
                        // Each long sum is added into a float, so large totals are rounded to
                        // float precision.
                        sum += slice.getMetricValue().getSum();
                    }
                }
            }

            return sum;
        }

       
        /// <summary>
        /// Orders by ascending metricId through the difference of the ids; id 3 against id 5 gives
        /// -2.
        /// </summary>
        public virtual int CompareTo(MetricData o)
        {
            return (int)(this.metricId - o.metricId);
        }

        /// <summary>
        /// Compares id, slice arrays through CollectionHelper.arrayEquals, granularity and a
        /// null-safe name; frequency is not part of equality, so two instances differing only in
        /// frequency are equal.
        /// </summary>
        public override bool Equals(System.Object o)
        {
            if (this == o)
            {
                return true;
            }

            if (!(o is MetricData))
            {
                return false;
            }

            MetricData that = (MetricData)o;

            if (this.metricId != that.metricId)
            {
                return false;
            }
            if (!CollectionHelper.arrayEquals<MetricDataTimeslice>(this.dataTimeslices, that.dataTimeslices))
            {
                return false;
            }
            if (this.granularityMinutes != that.granularityMinutes)
            {
                return false;
            }
            if (this.metricName != null ? !this.metricName.Equals(that.metricName) : that.metricName != null)
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Mixes the same four fields Equals checks with the multiply-by-31 pattern, leaving
        /// frequency out as Equals does.
        /// </summary>
        public override int GetHashCode()
        {
            // Folds the 64-bit id into 32 bits by XOR-ing its high half into its low half; the
            // ulong cast makes the shift fill with zeros, so for id 5 the result is 5.
            int result = (int)(metricId ^ ((long)((ulong)metricId >> 32)));
            result = 31 * result + (metricName != null ? metricName.GetHashCode() : 0);
            result = 31 * result + (int)granularityMinutes;
            result = 31 * result + (dataTimeslices != null ? CollectionHelper.getJavaAlgorithmArrayHashCode(dataTimeslices) : 0);
            return result;
        }
    }
}
