/*
 * Publishes an average-aggregated metric with its value, count, minimum and maximum, each cast to
 * long, plus its aggregator type and its time and cluster rollup settings.
 */
using AlviRel.Log;
using netvizagent.api.configuration.NetVizAgentCommunication;
namespace com.alvirel.ee.service.netviz.metrics.report.strategy  {
    internal class AverageAggregatorReporter
    {
		public virtual void report(ILogger log, com.alvirel.apm.appagent.api.IMetricAndEventReporter reporter, string metricPath, NetvizMetric metric)
		{
			long value = (long) metric.Value;
			long count = (long) metric.Count;
			long minValue = (long) metric.MinValue;
			long maxValue = (long) metric.MaxValue;

			if (log.IsDebugEnabled)
			{
				log.Debug(string.Format("NetViz-Report-Strategy-004 : Reporting metric={0} value={1}, count={2}, min={3}, max={4}", metric.Name, value, count, minValue, maxValue));
			}

			reporter.reportMetric(metricPath, value, count, minValue, maxValue, metric.Aggregatortype, metric.Timerollup, metric.Clusterrollup);
		}
    }
}
