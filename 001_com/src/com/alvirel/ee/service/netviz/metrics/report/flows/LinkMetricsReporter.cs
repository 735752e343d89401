/*
 * Publishes link-level metrics. For each flow group, every metric is reported once per network
 * link id that the registry holds for that group, under a path built from the link id and the
 * metric name. A flow group with no registered id or no link set produces nothing. The
 * two-collection overload runs pid metrics before non-pid metrics and tracks reported flow-group
 * ids, so each id is handled at most once per call.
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

    public class LinkMetricsReporter : AFlowsMetricReporter
    {
        private readonly Utilities utils;
        private static readonly ILogger log = new LazyLogger(LogUtils.LOG_CONTEXT + nameof(LinkMetricsReporter));

        public LinkMetricsReporter(INetVizCollectorService netVizCollectorService) : base(netVizCollectorService)
        {
            utils = new Utilities();
        }

        public override void report(ICollection<com.alvirel.ee.service.netviz.dto.metrics.FlowGroupMetrics> flowGroupsMetrics)
        {
            log.Debug("NetViz-Report-006 : Reporting Link Level Metrics");

            foreach (com.alvirel.ee.service.netviz.dto.metrics.FlowGroupMetrics flowGroupMetrics in flowGroupsMetrics)
            {
                FlowGroup flowGroup = flowGroupMetrics.getFlowGroup();

                // The link set may be null at this point; if it is, the debug line logs it as
                // empty text.
                ADConcurrentHashSet<long?> networkLinkIds = flowGroupRegistry.getRegisteredNetworkLinkIds(flowGroup);

                if (log.IsDebugEnabled)
                {
                    log.Debug(
                        $"NetViz-Report-007 : Reporting Link Level Metrics for FlowGroup = {flowGroup}, LinkIds = {networkLinkIds}");
                }

                long? flowGroupId = flowGroupRegistry.getflowGroupIdByFlowGroup(flowGroup);

                // The flow-group id acts only as a gate and does not appear in the path. For
                // example, 3 link ids and 2 metrics give 6 reports.
                if (networkLinkIds != null && flowGroupId.HasValue)
                {
                    // Reports are grouped by link: all metrics for one link are published before
                    // moving to the next link.
                    foreach (long? networkLinkId in networkLinkIds)
                    {
                        foreach (NetvizMetric metric in flowGroupMetrics.getMetrics())
                        {
                            string path = utils.getLinkMetricPath(networkLinkId, metric.Name);
                            reportingContext.report(log, metricAndEventReporter, path, metric);

                            if (log.IsDebugEnabled)
                            {
                                log.Debug(
                                    $"NetViz-Report-008 : Link Level Metric Reported :  Metric Path = {path}");
                            }
                        }
                    }
                }
            }
        }

        public override void report(ICollection<com.alvirel.ee.service.netviz.dto.metrics.FlowGroupMetrics> pidFlowGroupsMetrics, ICollection<com.alvirel.ee.service.netviz.dto.metrics.FlowGroupMetrics> nonPidFlowGroupsMetrics)
        {
            log.Debug("NetViz-Report-006 : Reporting Link Level Metrics");
            // Deduplication is keyed by the registry's numeric id rather than the FlowGroup, so
            // two FlowGroup values that map to the same id are handled only once.
            ADConcurrentHashSet<long?> reportedFlowGroupIds = new ADConcurrentHashSet<long?>();
            reportedFlowGroupIds = checkAndReport(pidFlowGroupsMetrics, reportedFlowGroupIds);
            checkAndReport(nonPidFlowGroupsMetrics, reportedFlowGroupIds);
        }

        private ADConcurrentHashSet<long?> checkAndReport(ICollection<com.alvirel.ee.service.netviz.dto.metrics.FlowGroupMetrics> flowGroupsMetrics, ADConcurrentHashSet<long?> reportedFlowGroupIds)
        {
            foreach (com.alvirel.ee.service.netviz.dto.metrics.FlowGroupMetrics flowGroupMetrics in flowGroupsMetrics)
            {
                FlowGroup flowGroup = flowGroupMetrics.getFlowGroup();

                long? flowGroupId = flowGroupRegistry.getflowGroupIdByFlowGroup(flowGroup);
                // A group without an id is skipped before any link lookup happens.
                if (flowGroupId.HasValue && !reportedFlowGroupIds.contains(flowGroupId))
                {
                    ADConcurrentHashSet<long?> networkLinkIds = flowGroupRegistry.getRegisteredNetworkLinkIds(flowGroup);

                    if (log.IsDebugEnabled)
                    {
                        log.Debug(
                            $"NetViz-Report-007 : Reporting Link Level Metrics for FlowGroup = {flowGroup}, LinkIds = {networkLinkIds}");
                    }

                    // When the link set is null the id is not recorded, so a later entry with the
                    // same id in the non-pid collection is still tried.
                    if (networkLinkIds != null)
                    {
                        foreach (long? networkLinkId in networkLinkIds)
                        {
                            foreach (NetvizMetric metric in flowGroupMetrics.getMetrics())
                            {
                                string path = utils.getLinkMetricPath(networkLinkId, metric.Name);
                                reportingContext.report(log, metricAndEventReporter, path, metric);

                                if (log.IsDebugEnabled)
                                {
                                    log.Debug(
                                        $"NetViz-Report-008 : Link Level Metric Reported :  Metric Path = { path }");
                                }
                            }
                        }
                        // A non-null but empty link set still marks the id as reported, even
                        // though no metric was published for it.
                        reportedFlowGroupIds.add(flowGroupId);
                    }
                }
            }
            // The same set instance passed in is returned after being mutated.
            return reportedFlowGroupIds;
        }


    }

}
