/*
 * Publishes application-level flow-group metrics under paths that Utilities.getAppMetricPath
 * builds from each metric's name. Flow groups that the registry does not classify as app flow
 * groups are skipped. The two-collection overload processes pid metrics first and non-pid metrics
 * second. Both passes share one set of already-reported flow groups, so a flow group in both
 * collections is published only from the pid collection.
 */
namespace com.alvirel.ee.service.netviz.metrics.report.flows
{
	using AlviRel.Log;
	using com.alvirel.ee.service.netviz.logging;
	using com.alvirel.ee.service.netviz.service;
	using com.alvirel.ee.service.netviz.util;
	using com.alvirel.ee.util.csspecific.collections;
	using com.alvirel.netviz.api.dto.metadata;
	using System.Collections.Generic;

	using netvizagent.api.configuration.NetVizAgentCommunication;

	public class AppMetricsReporter:AFlowsMetricReporter
	{
        private static readonly ILogger log = new LazyLogger(LogUtils.LOG_CONTEXT + nameof(AppMetricsReporter)); 

		private readonly Utilities util;

		public AppMetricsReporter(INetVizCollectorService netvizService) : base(netvizService)
		{
			this.util = new Utilities();
		}

		public override void report(ICollection<com.alvirel.ee.service.netviz.dto.metrics.FlowGroupMetrics> flowGroupsMetrics)
		{
			log.Debug("NetViz-Report-003 : Reporting App Level Metrics");
			foreach (com.alvirel.ee.service.netviz.dto.metrics.FlowGroupMetrics flowGroupMetrics in flowGroupsMetrics)
			{
				FlowGroup flowGroup = flowGroupMetrics.getFlowGroup();
				if (log.IsDebugEnabled)
				{
					log.Debug(string.Format("NetViz-Report-004 : Reporting App Level Metrics for FlowGroup = {0}", flowGroup));
				}
				// In this overload, nothing records which groups were reported, so a flow group
				// that appears twice in the collection is published twice.
				if (flowGroupRegistry.isAppFlowGroup(flowGroup))
				{
					foreach (NetvizMetric metric in flowGroupMetrics.getMetrics())
					{
						// The path depends only on the metric name, so the same-named metric from
						// different app flow groups lands on one path.
						string path = util.getAppMetricPath(metric.Name);
						reportingContext.report(log, metricAndEventReporter, path, metric);
						if (log.IsDebugEnabled)
						{
							log.Debug($"NetViz-Report-003 : FlowGroup Metric Reported : Metric Path = {path}");
						}
					}
				}
			}
		}

		public override void report(ICollection<com.alvirel.ee.service.netviz.dto.metrics.FlowGroupMetrics> pidFlowGroupsMetrics, ICollection<com.alvirel.ee.service.netviz.dto.metrics.FlowGroupMetrics> nonPidFlowGroupsMetrics)
		{
			log.Debug("NetViz-Report-003 : Reporting App Level Metrics");
			// The set starts empty on every call, so deduplication covers only the two collections
			// passed in.
			ADConcurrentHashSet<FlowGroup> reportedFlowGroups = new ADConcurrentHashSet<FlowGroup>();
			// The order matters: the pid pass fills the set first, so the non-pid entry for an
			// already-reported flow group is skipped.
			reportedFlowGroups = checkAndReport(pidFlowGroupsMetrics, reportedFlowGroups);
			checkAndReport(nonPidFlowGroupsMetrics, reportedFlowGroups);
		}

		private ADConcurrentHashSet<FlowGroup> checkAndReport(ICollection<com.alvirel.ee.service.netviz.dto.metrics.FlowGroupMetrics> flowGroupsMetrics, ADConcurrentHashSet<FlowGroup> reportedFlowGroups)
		{
			foreach (com.alvirel.ee.service.netviz.dto.metrics.FlowGroupMetrics flowGroupMetrics in flowGroupsMetrics)
			{
				FlowGroup flowGroup = flowGroupMetrics.getFlowGroup();
				if (log.IsDebugEnabled)
				{
					log.Debug(string.Format("NetViz-Report-004 : Reporting App Level Metrics for non pid FlowGroup = {0}", flowGroup));
				}
				// The contains check also catches duplicates within one collection, because each
				// group is added to the set right after it is published.
				if (!reportedFlowGroups.contains(flowGroup) && flowGroupRegistry.isAppFlowGroup(flowGroup))
				{
					foreach (NetvizMetric metric in flowGroupMetrics.getMetrics())
					{
						string path = util.getAppMetricPath(metric.Name);
						reportingContext.report(log, metricAndEventReporter, path, metric);

						if (log.IsDebugEnabled)
						{
							log.Debug($"NetViz-Report-003 : FlowGroup Metric Reported for non pid: Metric Path = {path}");
						}
					}
					// Only groups that were actually published are added; groups that are not app
					// flow groups stay out of the set.
					reportedFlowGroups.add(flowGroup);
				}
			}
			// The same set instance passed in is returned after being mutated.
			return reportedFlowGroups;
		}

	}

}
