/*
 * Contract for an element given a metric value and aggregator through set, run through process,
 * and tied to a thread.
 */
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    interface IBackgroundReporterQueueElement
    {
        void process();

        void set(long metricValue, IMetricAggregator metricAggregator);

        System.Threading.Thread getOwningThread();
    }
}
