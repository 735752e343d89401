/*
 * Routes each metric to one of two reporting strategies by its aggregator type. Average-style
 * metrics are published with count, minimum and maximum, and all others as a single value.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.util.stringop;
using netvizagent.api.configuration.NetVizAgentCommunication;
namespace com.alvirel.ee.service.netviz.metrics.report.strategy  {

	/// <summary>
	/// Default implementation of <code> IAggregatorBasedReportingContext </code>
	/// </summary>
	public class AggregatorBasedReportingContext : IAggregatorBasedReportingContext
	{

		private AverageAggregatorReporter averageReporterStrategy;
		private SumAggregatorReporter sumReporterStrategy;

		public AggregatorBasedReportingContext()
		{
			averageReporterStrategy = new AverageAggregatorReporter();
			sumReporterStrategy = new SumAggregatorReporter();
		}

		public virtual void report(ILogger log, com.alvirel.apm.appagent.api.IMetricAndEventReporter reporter, string metricPath, NetvizMetric metric)
		{
			log.Debug("NetViz-Report-Strategy-001 : Report Metrics based on Aggregator Type");
			if (isAverageAggregator(metric.Aggregatortype))
			{
				log.Debug("NetViz-Report-Strategy-002 : Report Metrics based on Average Aggregator");
				averageReporterStrategy.report(log, reporter, metricPath, metric);
			} else
			{
				log.Debug("NetViz-Report-Strategy-003 : Report Metrics based on Sum Aggregator");
				sumReporterStrategy.report(log, reporter, metricPath, metric);
			}
		}

		private bool isAverageAggregator(string aggregatorType)
		{
			// Exact, case-sensitive match against the names of AVERAGE and ADVANCED_AVERAGE; any
			// other string goes to the sum strategy. The type string must not be null, since
			// Equals is called on it.
			return aggregatorType.Equals(MetricAggregatorType.AVERAGE.ToString()) || aggregatorType.Equals(MetricAggregatorType.ADVANCED_AVERAGE.ToString());
		}
	}
}
