/*
 * Groups the aggregators for one info point: four fixed ones passed to the constructor and exposed
 * as public fields, and two name-keyed maps of extra aggregators, one for averages and one for
 * sums. For each map a getter returns the aggregator for a name or null, a setter stores or
 * replaces it, and an undefine method removes it and returns what was removed. Because the maps
 * are separate, one counter name can have an average and a sum aggregator at the same time.
 */
using System.Collections.Generic;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot;
using IAggregatorAccumulator = com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot.IMetricAggregator;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo.infopoint {
    public class InfoPointAggregators {

        /// <summary>
        /// Public and writable, so these can be replaced after construction; the constructor stores
        /// its arguments without checking for null.
        /// </summary>
        public IAggregatorAccumulator callsPerMinute;
        public IAggregatorAccumulator responseTime;
        public IAggregatorAccumulator cpuTime;
        public IAggregatorAccumulator errorsPerMinute;

        /// <summary>
        /// Dictionary keys cannot be null, so a null counterName makes every lookup, store and
        /// removal below throw ArgumentNullException.
        /// </summary>
        private IDictionary<string, IAggregatorAccumulator> extraAverageAggregators = new Dictionary<string, IAggregatorAccumulator>();
        private IDictionary<string, IAggregatorAccumulator> extraAggregators = new Dictionary<string, IAggregatorAccumulator>();

        public InfoPointAggregators(IAggregatorAccumulator callsPerMinReporter, IAggregatorAccumulator responseTimeReporter, IAggregatorAccumulator cpuTimeTakenReporter, IAggregatorAccumulator errorsPerMinReporter) {
            callsPerMinute = callsPerMinReporter;
            responseTime = responseTimeReporter;
            cpuTime = cpuTimeTakenReporter;
            errorsPerMinute = errorsPerMinReporter;
        }

        public virtual IAggregatorAccumulator getAverageAggregator(string counterName) {
            IAggregatorAccumulator agg;
            // TryGetValue avoids the KeyNotFoundException the indexer would throw for an unknown
            // name.
            return extraAverageAggregators.TryGetValue(counterName, out agg) ? agg : null;
        }

        public virtual void setAverageAggregator(string counterName, IAggregatorAccumulator agg) {
            // The indexer adds or overwrites, so setting the same name twice keeps only the second
            // aggregator, and the first is not returned.
            extraAverageAggregators[counterName] = agg;
        }

        public virtual IAggregatorAccumulator getSumAggregator(string counterName) {
            IAggregatorAccumulator agg;
            return extraAggregators.TryGetValue(counterName, out agg) ? agg : null;
        }

        public virtual void setSumAggregator(string counterName, IAggregatorAccumulator agg) {
            extraAggregators[counterName] = agg;
        }

        public virtual IAggregatorAccumulator undefineAverageAggregator(string counterName) {
            IAggregatorAccumulator agg;
            // A name stored with a null aggregator also returns null here, so a caller cannot tell
            // it apart from an absent name; only in the stored case is the entry actually removed.
            if (!extraAverageAggregators.TryGetValue(counterName, out agg)) {
                return null;
            }
            extraAverageAggregators.Remove(counterName);
            return agg;
        }

        public virtual IAggregatorAccumulator undefineSumAggregator(string counterName) {
            IAggregatorAccumulator agg;
            if (!extraAggregators.TryGetValue(counterName, out agg)) {
                return null;
            }
            extraAggregators.Remove(counterName);
            return agg;
        }
    }
}
