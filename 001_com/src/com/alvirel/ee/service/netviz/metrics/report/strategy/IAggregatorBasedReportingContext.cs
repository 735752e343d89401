/*
 * Declares one reporting step that takes a logger, a metric-and-event reporter, a metric path and
 * a single network visibility metric.
 */
using AlviRel.Log;
using com.alvirel.apm.appagent.api;
using NetVizAgentCommunication = netvizagent.api.configuration.NetVizAgentCommunication;

namespace com.alvirel.ee.service.netviz.metrics.report.strategy
{

    public interface IAggregatorBasedReportingContext
    {
        void report(ILogger log, IMetricAndEventReporter reporter, string metricPath, NetVizAgentCommunication.NetvizMetric metric);
    }
}
