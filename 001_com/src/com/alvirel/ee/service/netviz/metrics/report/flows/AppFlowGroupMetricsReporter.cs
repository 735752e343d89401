/*
 * Publishes per-flow-group metrics under paths built from the registry's flow-group id and, for
 * mapped groups, each registered network link id. Both report overloads publish nothing in KPI
 * mode. The v1 overload walks one collection. The v2 overload passes the pid collection and then
 * the non-pid collection through checkAndReport, which share one set of reported ids so a flow
 * group is published at most once per run.
 */
using System.Collections.Generic;
using AlviRel.Log;
using com.alvirel.ee.service.netviz.dto.metrics;
using com.alvirel.ee.service.netviz.logging;
using com.alvirel.ee.service.netviz.metadata;
using com.alvirel.ee.service.netviz.metrics.report.strategy;
using com.alvirel.ee.service.netviz.service;
using com.alvirel.ee.service.netviz.util;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.netviz.api.dto.agentconfig;
using com.alvirel.netviz.api.dto.metadata;
using netvizagent.api.configuration.NetVizAgentCommunication;
using FlowGroupMetrics = com.alvirel.ee.service.netviz.dto.metrics.FlowGroupMetrics;

namespace com.alvirel.ee.service.netviz.metrics.report.flows  {

	public class AppFlowGroupMetricsReporter : AFlowsMetricReporter
	{

		private static readonly ILogger log = new LazyLogger(LogUtils.LOG_CONTEXT + "AppFlowGroupMetricsReporter");
		private Utilities utils;

		public AppFlowGroupMetricsReporter(INetVizCollectorService netVizService) : base (netVizService)
		{
			utils = new Utilities();
		}

		public override void report(ICollection<FlowGroupMetrics> flowGroupsMetrics)
		{
			// A flow group is skipped when the registry has no id for it or returns no link-id
			// set.
			if(!isKpiMode())
				{
				log.Debug("NetViz-Report-001 : Reporting FlowGroup Level Metrics");

				foreach (FlowGroupMetrics flowGroupMetrics in flowGroupsMetrics)
				{
					FlowGroup flowGroup = flowGroupMetrics.getFlowGroup();
					ADConcurrentHashSet<long?> linkIds = flowGroupRegistry.getRegisteredNetworkLinkIds(flowGroup);
					if (log.IsDebugEnabled)
					{
						log.Debug(string.Format("NetViz-Report-002 : Reporting FlowGroup Metric for FG = {0}, linkIds = {1}", flowGroup, linkIds));
					}

					long? flowGroupId = flowGroupRegistry.getflowGroupIdByFlowGroup(flowGroup);

					if (flowGroupId.HasValue && linkIds != null)
					{
						// Mapped groups get one report per link id and metric: two links and three
						// metrics give six reports, each path carrying its link id. Unmapped
						// groups get one report per metric with a null link id in the path.
						if (flowGroupRegistry.isFlowgroupMapped(flowGroup))
						{
							foreach (long? linkId in linkIds)
							{
								foreach (NetvizMetric metric in flowGroupMetrics.getMetrics())
								{
									string metricPath = utils.getFlowGroupMetricPath(linkId, flowGroupId, metric.Name);
									reportingContext.report(log, metricAndEventReporter, metricPath, metric);
									
									if (log.IsDebugEnabled)
									{
										log.Debug($"NetViz-Report-003 : FlowGroup Metric Reported : Metric Path = {metricPath}, flowGroupId = {flowGroupId}, linkIds = {linkId}");
									}
								}
							}
						}
						else
						{
							foreach (NetvizMetric metric in flowGroupMetrics.getMetrics())
							{
								string metricPath = utils.getFlowGroupMetricPath(null, flowGroupId, metric.Name);
								reportingContext.report(log, metricAndEventReporter, metricPath, metric);

								if (log.IsDebugEnabled)
								{
									log.Debug($"NetViz-Report-004 : FlowGroup Metric Reported : Metric Path = {metricPath}, flowGroupId = {flowGroupId}");
								}
							}
						}
					}
				}
			}
		}

		public override void report(ICollection<FlowGroupMetrics> pidFlowGroupsMetrics, ICollection<FlowGroupMetrics> nonPidFlowGroupsMetrics)
		{
			if (isKpiMode())
            {
				return;
			}
			log.Debug("NetViz-Report-001 : Reporting FlowGroup Level Metrics");
			// A fresh set on every call, so duplicate checks last for one run only.
			ADConcurrentHashSet<long?> reportedFlowGroupIds = new ADConcurrentHashSet<long?>();

			// Pid data is processed first, so a flow group found in both collections is published
			// from the pid entry and its non-pid entry is skipped.
			reportedFlowGroupIds = checkAndReport(pidFlowGroupsMetrics, reportedFlowGroupIds);
			checkAndReport(nonPidFlowGroupsMetrics, reportedFlowGroupIds);
		}

		private ADConcurrentHashSet<long?> checkAndReport(ICollection<FlowGroupMetrics> flowGroupsMetrics, ADConcurrentHashSet<long?> reportedFlowGroupIds)
        {
			foreach (FlowGroupMetrics flowGroupMetrics in flowGroupsMetrics)
			{
				FlowGroup flowGroup = flowGroupMetrics.getFlowGroup();
				long? flowGroupId = flowGroupRegistry.getflowGroupIdByFlowGroup(flowGroup);
				// Also skips a repeated id within the same collection.
				if(flowGroupId.HasValue && !reportedFlowGroupIds.contains(flowGroupId))
                {
					ADConcurrentHashSet<long?> linkIds = flowGroupRegistry.getRegisteredNetworkLinkIds(flowGroup);
					if (log.IsDebugEnabled)
					{
						log.Debug(string.Format("NetViz-Report-002 : Reporting FlowGroup Metric for FG = {0}, linkIds = {1}", flowGroup, linkIds));
					}
					if (linkIds != null)
					{

						if (flowGroupRegistry.isFlowgroupMapped(flowGroup))
						{
							foreach (long? linkId in linkIds)
							{
								foreach (NetvizMetric metric in flowGroupMetrics.getMetrics())
								{
									string metricPath = utils.getFlowGroupMetricPath(linkId, flowGroupId, metric.Name);
									reportingContext.report(log, metricAndEventReporter, metricPath, metric);

									if (log.IsDebugEnabled)
									{
										log.Debug($"NetViz-Report-003 : FlowGroup Metric Reported for pid: Metric Path = {metricPath}, flowGroupId = {flowGroupId}, linkIds = {linkId}");
									}
								}
							}
						}
						else
						{
							foreach (NetvizMetric metric in flowGroupMetrics.getMetrics())
							{
								string metricPath = utils.getFlowGroupMetricPath(null, flowGroupId, metric.Name);
								reportingContext.report(log, metricAndEventReporter, metricPath, metric);

								if (log.IsDebugEnabled)
								{
									log.Debug($"NetViz-Report-004 : FlowGroup Metric Reported for pid: Metric Path = {metricPath}, flowGroupId = {flowGroupId}");
								}
							}
						}
						// An id is recorded only after its metrics were reported; a group skipped
						// for null link ids is not recorded, so a later entry for it is still
						// checked.
						reportedFlowGroupIds.add(flowGroupId);
					}
				}
			}
			// Returns the same set instance it was given, now holding the added ids.
			return reportedFlowGroupIds;
		}
	}
}
