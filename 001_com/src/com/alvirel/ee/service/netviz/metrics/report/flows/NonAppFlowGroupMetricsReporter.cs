/*
 * Reports metrics of flow groups that are either controller flow groups or not app flow groups.
 * Each metric is published twice: once under a per-group path built from the group, the metric
 * category and the name, and once under the app-level path for the name. Nothing is reported while
 * isKpiMode() is true. The two-collection overload reports pid then non-pid metrics with no
 * deduplication, so a group in both collections is published twice.
 */
namespace com.alvirel.ee.service.netviz.metrics.report.flows
{
    using AlviRel.Log;
    using com.alvirel.ee.service.netviz.logging;
    using com.alvirel.ee.service.netviz.service;
    using com.alvirel.ee.service.netviz.util;
    using com.alvirel.ee.util.csspecific.collections;
    using com.alvirel.netviz.api.dto.metadata;
    using netvizagent.api.configuration;
    using System.Collections.Generic;
    using netvizagent.api.configuration.NetVizAgentCommunication;

    public class NonAppFlowGroupMetricsReporter : AFlowsMetricReporter
    {
        private readonly Utilities utils;
        private readonly NetVizMetricReporter netVizMetricReporter;
        private static readonly ILogger log = new LazyLogger(LogUtils.LOG_CONTEXT + nameof(NonAppFlowGroupMetricsReporter));

        public NonAppFlowGroupMetricsReporter(INetVizCollectorService netVizCollectorService, NetVizMetricReporter netVizMetricReporter) : base(netVizCollectorService)
        {
            utils = new Utilities();
            this.netVizMetricReporter = netVizMetricReporter;
        }

        public override void report(ICollection<com.alvirel.ee.service.netviz.dto.metrics.FlowGroupMetrics> flowGroupsMetrics)
        {
            // KPI mode suppresses the whole call, including every flow group in the collection.
            if (!isKpiMode())
            {
                foreach (com.alvirel.ee.service.netviz.dto.metrics.FlowGroupMetrics flowGroupMetrics in flowGroupsMetrics)
                {
                    FlowGroup flowGroup = flowGroupMetrics.getFlowGroup();
                    if (allChecksPassed(flowGroup))
                    {
                        foreach (NetvizMetric metric in flowGroupMetrics.getMetrics())
                        {
                            string path = utils.getNonAppFlowGroupMetricPath(flowGroup, metric.Category, metric.Name);
                            reportingContext.report(log, metricAndEventReporter, path, metric);
                            // Because the app-level path depends only on the metric name, several
                            // qualifying flow groups with a same-named metric all report to one
                            // app path.
                            reportingContext.report(log, metricAndEventReporter, utils.getAppMetricPath(metric.Name), metric);
                        }
                    }
                }
            }
        }

        public override void report(ICollection<com.alvirel.ee.service.netviz.dto.metrics.FlowGroupMetrics> pidFlowGroupsMetrics, ICollection<com.alvirel.ee.service.netviz.dto.metrics.FlowGroupMetrics> nonPidFlowGroupsMetrics)
        {
            this.report(pidFlowGroupsMetrics);
            this.report(nonPidFlowGroupsMetrics);
        }

        /// <summary>
        /// A controller flow group passes even when the registry classifies it as an app flow
        /// group.
        /// </summary>
        private bool allChecksPassed(FlowGroup flowGroup)
        {
            //If flow group is controller flow group then report the metrics
            if (isControllerFlow(flowGroup))
            {
                return true;
            }
            else if (isNonAppFlow(flowGroup))
            {
                return true;
            }
            return false;
        }

        private bool isNonAppFlow(FlowGroup flowGroup)
        {
            return !flowGroupRegistry.isAppFlowGroup(flowGroup);
        }

        /// <summary>
        /// The check matches only when both the destination IP and the port equal the host and port
        /// from the config channel. Equals is called on the destination IP, so a null IP throws
        /// here.
        /// </summary>
        private bool isControllerFlow(FlowGroup flowGroup)
        {
            //destination ip & port belong to controller configuration
		    if (flowGroup.getDestIP().Equals(netVizCollectorService.getConfigChannel().getControllerHost())
                && flowGroup.getDestPort() == netVizCollectorService.getConfigChannel().getControllerPort()) { 
			    return true;
		    }
		    return false;
        }
    }

}
