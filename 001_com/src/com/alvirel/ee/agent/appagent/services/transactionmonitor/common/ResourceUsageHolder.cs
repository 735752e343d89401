/*
 * Adds up time per resource and per metric name in a two-level map that is created on the first
 * increment. Callers add durations through incrementResourceTime and read the whole nested map
 * through getMapOfResourceUsage, which returns null until something has been added.
 */
using com.alvirel.ee.agent.appagent.services.resources.spi;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    public class ResourceUsageHolder
    {
        private ADMap<IResource, ADMap<string, com.alvirel.ee.agent.util.javalang.ADLong>> mapOfResourceUsage;

        internal ResourceUsageHolder()
        {
        }

        public virtual void incrementResourceTime(IResource resource, string metricName, long time)
        {
            if (mapOfResourceUsage is null)
            {
                mapOfResourceUsage = new ADHashMap<IResource, ADMap<string, com.alvirel.ee.agent.util.javalang.ADLong>>();
            }

            ADMap<string, com.alvirel.ee.agent.util.javalang.ADLong> metricValueMapping = mapOfResourceUsage.get(resource);

            if (metricValueMapping is null)
            {
                metricValueMapping = new ADHashMap<string, com.alvirel.ee.agent.util.javalang.ADLong>();
                mapOfResourceUsage.put(resource, metricValueMapping);
            }

            // Totals are replaced with new ADLong values rather than changed in place. For
            // example, adding 5 and then 3 for the same resource and metric leaves 8.
            com.alvirel.ee.agent.util.javalang.ADLong prev = metricValueMapping.get(metricName);
            if (prev is null)
            {
                prev = new com.alvirel.ee.agent.util.javalang.ADLong(time);
                metricValueMapping.put(metricName, prev);
            }
            else
            {
                metricValueMapping.put(metricName, new com.alvirel.ee.agent.util.javalang.ADLong(prev.get() + time));
            }
        }

        /// <summary>
        /// Returns the field itself, so the caller and the holder share one map and see each
        /// other's changes.
        /// </summary>
        public virtual ADMap<IResource, ADMap<string, com.alvirel.ee.agent.util.javalang.ADLong>> getMapOfResourceUsage()
        {
            return mapOfResourceUsage;
        }
    }
}
