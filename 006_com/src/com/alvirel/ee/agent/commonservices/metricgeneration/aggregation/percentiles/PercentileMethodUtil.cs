/*
 * Holds a nullable PercentileMethod behind a private lock, so get and set called from different
 * threads see a whole value. Null is stored as given.
 */
namespace com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles
{
    internal class PercentileMethodUtil
    {
        private PercentileMethod? value;
        private readonly object valueLock = new object();

        public PercentileMethodUtil(PercentileMethod? value)
        {
            this.value = value;
        }

        public virtual PercentileMethod? get()
        {
            lock (valueLock)
            {
                return value;
            }
        }

        public virtual void set(PercentileMethod? value)
        {
            lock (valueLock)
            {
                this.value = value;
            }
        }
    }
}
