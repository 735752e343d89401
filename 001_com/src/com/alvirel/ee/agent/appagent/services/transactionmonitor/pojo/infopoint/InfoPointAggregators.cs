/*
 * Holds the metric aggregators for one info point. Four fixed aggregators cover calls, response
 * time, CPU time and errors. Two concurrent maps keyed by counter name hold custom average and sum
 * aggregators, which are registered with the set methods, looked up with the get methods and
 * removed with the undefine methods.
 */
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo.infopoint
{
    public class InfoPointAggregators
    {

        public IMetricAggregator callsPerMinute;
        public IMetricAggregator responseTime;
        public IMetricAggregator cpuTime;
        public IMetricAggregator errorsPerMinute;
        private ADConcurrentHashMap<string, IMetricAggregator> avgAggregators = new ADConcurrentHashMap<string, IMetricAggregator>();
        private ADConcurrentHashMap<string, IMetricAggregator> sumAggregators = new ADConcurrentHashMap<string, IMetricAggregator>();

        public InfoPointAggregators(IMetricAggregator callsPerMinReporter, IMetricAggregator responseTimeReporter, IMetricAggregator cpuTimeTakenReporter, IMetricAggregator errorsPerMinReporter)
        {
            // The second constructor argument is the response-time aggregator and the third is the
            // CPU-time one, even though the assignments here come in a different order.
            callsPerMinute = callsPerMinReporter;
            cpuTime = cpuTimeTakenReporter;
            responseTime = responseTimeReporter;
            errorsPerMinute = errorsPerMinReporter;
        }

        public virtual IMetricAggregator getAverageAggregator(string counterName)
        {
            return avgAggregators.get(counterName);
        }

        public virtual void setAverageAggregator(string counterName, IMetricAggregator agg)
        {
            // putIfAbsent keeps the first aggregator registered under a name and ignores later
            // calls with the same name. To replace an aggregator, undefine the counter first.
            avgAggregators.putIfAbsent(counterName, agg);
        }

        public virtual IMetricAggregator getSumAggregator(string counterName)
        {
            return sumAggregators.get(counterName);
        }

        public virtual void setSumAggregator(string counterName, IMetricAggregator agg)
        {
            sumAggregators.putIfAbsent(counterName, agg);
        }

        public virtual IMetricAggregator undefineAverageAggregator(string counterName)
        {
            return avgAggregators.remove(counterName);
        }

        public virtual IMetricAggregator undefineSumAggregator(string counterName)
        {
            return sumAggregators.remove(counterName);
        }
    }
}
