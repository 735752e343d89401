/*
 * Publishes a metric as a single value cast to long, with its aggregator type and rollup settings;
 * count, minimum and maximum are not sent.
 */
using AlviRel.Log;
using netvizagent.api.configuration.NetVizAgentCommunication;
namespace com.alvirel.ee.service.netviz.metrics.report.strategy  {
    internal class SumAggregatorReporter
    {
		public virtual void report(ILogger log, com.alvirel.apm.appagent.api.IMetricAndEventReporter reporter, string metricPath, NetvizMetric metric)
		{
			long value = (long) metric.Value;
			if (log.IsDebugEnabled)
			{
				log.Debug(string.Format("NetViz-Report-Strategy-005 : Reporting metric={0} value={1}", metric.Name, value));
			}
			reporter.reportMetric(metricPath, value, metric.Aggregatortype, metric.Timerollup, metric.Clusterrollup);
		}
    }
}
