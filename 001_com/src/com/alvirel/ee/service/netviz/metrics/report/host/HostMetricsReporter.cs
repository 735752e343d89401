/*
 * Publishes each host-level metric from the agent under a path built by
 * Utilities.getHostMetricPath. Each metric goes through an aggregator-based reporting context,
 * which picks the average or sum form of the publish call.
 */
using AlviRel.Log;
using com.alvirel.apm.appagent.api;
using com.alvirel.ee.service.netviz.dto.metrics;
using com.alvirel.ee.service.netviz.logging;
using com.alvirel.ee.service.netviz.metrics.report.strategy;
using com.alvirel.ee.service.netviz.service;
using com.alvirel.ee.service.netviz.util;

namespace com.alvirel.ee.service.netviz.metrics.report.host {

	public class HostMetricsReporter : IHostMetricReporter
	{

		private static readonly ILogger log = new LazyLogger(LogUtils.LOG_CONTEXT + "HostMetricsReporter");
		private Utilities utils;

		protected internal readonly INetVizCollectorService netVizService;
		protected internal readonly IAggregatorBasedReportingContext reportingContext;
		protected internal readonly  IMetricAndEventReporter metricAndEventReporter;

		public HostMetricsReporter(INetVizCollectorService netVizService)
		{
			this.netVizService = netVizService;
			this.metricAndEventReporter = netVizService.getAgentServiceContext().getKernel().getLifeCycleManager().getMetricAndEventPublisher();
			this.reportingContext = new AggregatorBasedReportingContext();
			utils = new Utilities();
		}

		public virtual void report(HostMetrics hostMetrics)
		{
			log.Trace("NetViz-Report-Host_001 : Reporting Host Metric");

			// Every metric in the batch is published; unlike the flow-group reporter there is no
			// mode check or duplicate check.
			foreach (var metric in hostMetrics.getMetrics()) {

				string metricPath = utils.getHostMetricPath(metric);
				// One publish call per metric, so an empty batch publishes nothing.
				reportingContext.report(log, metricAndEventReporter, metricPath, metric);

				if (log.IsDebugEnabled)
				{
					log.Debug(string.Format("NetViz-Report-Host_002 : Host Metric Reported :  Metric Path = {0}", metricPath));
				}
			}
		}
	}
}
