/*
 * Base for reporters that turn agent flow-group metrics into controller metrics. The constructor
 * takes the metric publisher and the flow-group registry from the collector service and gives each
 * instance its own aggregator-based reporting context. Subclasses then only decide which metrics
 * to report and under which paths.
 */
using System.Collections.Generic;
using AlviRel.Log;
using com.alvirel.apm.appagent.api;
using com.alvirel.ee.service.netviz.dto.metrics;
using com.alvirel.ee.service.netviz.metadata;
using com.alvirel.ee.service.netviz.metrics.report.strategy;
using com.alvirel.ee.service.netviz.service;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.stringop;
using com.alvirel.netviz.api.dto.agentconfig;
using com.alvirel.netviz.api.dto.metadata;
using netvizagent.api.configuration.NetVizAgentCommunication;
using FlowGroupMetrics = com.alvirel.ee.service.netviz.dto.metrics.FlowGroupMetrics;

namespace com.alvirel.ee.service.netviz.metrics.report.flows  {

	/// <summary>
	/// Abstract Class to report all Flow specific metrics (like FlowGroup, Link etc) to Controller.
	/// </summary>
	public abstract class AFlowsMetricReporter
	{

		protected internal readonly INetVizCollectorService netVizCollectorService;
		protected internal readonly IMetricAndEventReporter metricAndEventReporter;
		protected internal readonly INetVizFlowGroupRegistry flowGroupRegistry;
		protected internal readonly IAggregatorBasedReportingContext reportingContext;

		public AFlowsMetricReporter(INetVizCollectorService netVizCollectorService)
		{
			this.netVizCollectorService = netVizCollectorService;
			this.metricAndEventReporter = netVizCollectorService.getAgentServiceContext().getKernel().getLifeCycleManager().getMetricAndEventPublisher();
			this.flowGroupRegistry = netVizCollectorService.getFlowGroupRegistry();
			this.reportingContext = new AggregatorBasedReportingContext();
		}

		/// <summary>
		/// Receives the single collection from the v1 request.
		/// </summary>
		public abstract void report(ICollection<FlowGroupMetrics> flowGroupsMetrics);

		/// <summary>
		/// Receives both collections from the v2 request; the first comes from the call with its
		/// flag set to true.
		/// </summary>
		public abstract void report(ICollection<FlowGroupMetrics> pidFlowGroupsMetrics,
			ICollection<FlowGroupMetrics> nonPidFlowGroupsMetrics);

        public virtual NetVizDMMMode getDmmMode()
        {
			return netVizCollectorService.getDmmMode();
        }

		/// <summary>
		/// True only when the collector's DMM mode equals KPI; AppFlowGroupMetricsReporter skips
		/// all reporting in that mode.
		/// </summary>
		public virtual bool isKpiMode()
        {
			if (netVizCollectorService.getDmmMode().Equals(NetVizDMMMode.KPI))
            {
				return true;
            }
			return false;
        }
	}
}
