/*
 * Serves generated agent data in place of a real network agent: flow-group and host metrics with
 * random values, and one made-up agent description. Flow groups come from the flow-group registry
 * passed in. The metric names emitted depend on the mode number read from
 * PerfToolSocketCollectorService.perfToolDmmModeValue at each call. The agent description is built
 * once into a static field and then shared by every instance.
 */
using System;
using System.Collections.Generic;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.service.netviz.dto;
using com.alvirel.ee.service.netviz.dto.metrics;
using com.alvirel.ee.service.netviz.metadata;
using com.alvirel.ee.service.netviz.rest.agent;
using com.alvirel.ee.service.netviz.util;
using com.alvirel.ee.service.perftool.contants.metrics;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using netvizagent.api.configuration.NetVizAgentCommunication;
using FlowGroupMetrics = com.alvirel.ee.service.netviz.dto.metrics.FlowGroupMetrics;
using HostMetrics = com.alvirel.ee.service.netviz.dto.metrics.HostMetrics;
using Events = com.alvirel.ee.service.netviz.dto.metrics.Events;
using com.alvirel.netviz.api.dto.agentconfig;
using com.alvirel.netviz.api.dto.metadata;
using AgentState = com.alvirel.netviz.api.dto.agentconfig.AgentState;

namespace com.alvirel.ee.service.perftool
{
	/// <summary>
	/// A dummy runner class which is used to load the Application Maps with in-memory values.
	/// This is basically for Advanced networkViz
	/// </summary>
	public class PerfToolAgentRequestTaskRunner : INetVizAgentRequest
	{
		/// <summary>
		/// Integer mode values as read from configuration; getNetVizDMMMode maps them to
		/// NetVizDMMMode, and any other number falls back to KPI.
		/// </summary>
		public const int KPI_MODE_VALUE = 1;
		public const int DIAGNOSTIC_MODE_VALUE = 2;
		public const int ADVANCED_DISAGNOSTIC_MODE_VALUE = 3;
		/// <summary>
		/// Static, so the first getAgentInfo call on any instance fixes the response returned by
		/// all instances afterwards.
		/// </summary>
		private static NetVizAgentInfoResponse netVizAgentInfoResponse;
		internal readonly long? applicationId;
		internal readonly NetVizFlowGroupRegistry netvizFlowGroupRegistry;

		public PerfToolAgentRequestTaskRunner(long? applicationId, NetVizFlowGroupRegistry netvizFlowGroupRegistry)
		{
            this.applicationId = applicationId;
			this.netvizFlowGroupRegistry = netvizFlowGroupRegistry;
		}

		/// <summary>
		/// Built once at type initialization; the mode lookups below return these same list
		/// objects, not copies.
		/// </summary>
		public static readonly IList<string> KPI_FLOW_METRICS = NetVizFlowMetrics.getKpiFlowsMetrics();
		public static readonly IList<string> ALL_FLOW_METRICS = NetVizFlowMetrics.getAllFlowsMetrics();
		public static readonly IList<string> ALL_HOST_METRICS = NetVizHostMetrics.getAllHostMetrics();
		/// <summary>
		/// Defaults used by getHostMetrics and the flow-group getters; the category becomes the
		/// host metrics' category argument.
		/// </summary>
		protected internal string dynamicMetricCategory = "";
		protected internal MetricAggregatorType? aggregatorType = MetricAggregatorType.AVERAGE;
		/// <summary>
		/// Set only by getTestAgentInfo; the metric builders read the mode fresh instead of using
		/// this field.
		/// </summary>
		private NetVizDMMMode netVizDMMMode;

		/// <summary>
		/// Matches the mode by upper-cased name: KPI and DIAGNOSTIC give the KPI flow metrics,
		/// ADVANCED gives all flow metrics, and any other mode gives a new empty list, so flow
		/// groups then carry no metrics.
		/// </summary>
		private IList<string> getFlowsMetricsForDmmMode(NetVizDMMMode dmmMode)
		{
			string dmmModeStr = dmmMode.ToString().ToUpper();

			if (NetVizDMMMode.KPI.ToString().ToUpper().Equals(dmmModeStr) || NetVizDMMMode.DIAGNOSTIC.ToString().ToUpper().Equals(dmmModeStr))
			{
				return KPI_FLOW_METRICS;
			}
			else if (NetVizDMMMode.ADVANCED.ToString().ToUpper().Equals(dmmModeStr))
			{
				return ALL_FLOW_METRICS;
			}
			else
			{
				return new List<string>();
			}
		}

		/// <summary>
		/// Each of the three known modes gives the full host metric list; only an unknown mode
		/// gives an empty list.
		/// </summary>
		private IList<string> getHostMetricsForDmmMode(NetVizDMMMode dmmMode)
		{
			string dmmModeStr = dmmMode.ToString().ToUpper();

			if (NetVizDMMMode.KPI.ToString().ToUpper().Equals(dmmModeStr) || NetVizDMMMode.DIAGNOSTIC.ToString().ToUpper().Equals(dmmModeStr) || NetVizDMMMode.ADVANCED.ToString().ToUpper().Equals(dmmModeStr))
			{
				return ALL_HOST_METRICS;
			}
			else
			{
				return new List<string>();
			}
		}

		/// <summary>
		/// {@inheritDoc} </summary>
		virtual public ICollection<FlowGroupMetrics> getFlowGroupMetrics(string appNodePid, long applicationId, long nodeId)
		{
			// hard-coded logic to simulate midway prepare logic
			ICollection<FlowGroup> flowGroups = netvizFlowGroupRegistry.getRegisteredNetworkLinksByFlowGroup().Keys;

			// The three id arguments are not used; every flow group in the registry gets metrics,
			// built with this instance's aggregatorType.
			return createFlowGroupMetrics(flowGroups, aggregatorType);
		}

		/// <summary>
		/// {@inheritDoc} </summary>
		virtual public ICollection<FlowGroupMetrics> getFlowGroupMetricsV2(string appNodePid, long applicationId, long nodeId, bool isAppContext)
		{
			// hard-coded logic to simulate midway prepare logic
			ICollection<FlowGroup> flowGroups = netvizFlowGroupRegistry.getRegisteredNetworkLinksByFlowGroup().Keys;

			// Same result as getFlowGroupMetrics; isAppContext and the ids do not change it.
			return createFlowGroupMetrics(flowGroups, aggregatorType);
		}

		/// <summary>
		/// Returns one FlowGroupMetrics per flow group, in the collection's order. Example: 3
		/// registered groups in mode 3 give 3 entries, each with one metric per name in
		/// ALL_FLOW_METRICS.
		/// </summary>
		public virtual IList<FlowGroupMetrics> createFlowGroupMetrics(ICollection<FlowGroup> flowGroups, MetricAggregatorType? dynamicMetricAggregationType)
		{
			IList<FlowGroupMetrics> flowGroupMetricsList = new List<FlowGroupMetrics>(flowGroups.Count);

			foreach (FlowGroup flowGroup in flowGroups)
			{
				IList<NetvizMetric> flowMetrics = new List<NetvizMetric>();
				// The mode is read from the loaded settings on each call, so it does not depend on
				// whether this instance built the agent info.
				IList<string> metricNames = getFlowsMetricsForDmmMode(getNetVizDMMMode(PerfToolSocketCollectorService.perfToolDmmModeValue));
				for (int i = 0; i < metricNames.Count; i++)
				{
					// Each metric gets a fresh value from getRandomValueBetween(1, 100), AVERAGE
					// aggregation, INDIVIDUAL rollup, category "TCP" and the Flows path; only the
					// dynamic aggregation comes from the caller.
					NetvizMetric metric = NetVizAgentCommunicationHelper.netvizMetricToProto(metricNames[i], getRandomValueBetween(1, 100), MetricAggregatorType.AVERAGE.ToString(), MetricClusterRollupType.INDIVIDUAL.ToString(), dynamicMetricAggregationType.ToString(), "TCP", "ADVANCED_NETWORK|Flows|", 1L, 100L, 1L);
					flowMetrics.Add(metric);
				}
				FlowGroupMetrics flowGroupMetrics = new FlowGroupMetrics(flowGroup, flowMetrics);
				flowGroupMetricsList.Add(flowGroupMetrics);
			}

			return flowGroupMetricsList;
		}

		virtual public HostMetrics getHostMetrics()
		{
			return createHostMetrics(aggregatorType, dynamicMetricCategory);
		}

		/// <summary>
		/// Builds one COLLECTIVE-rollup metric per host metric name for the current mode, each with
		/// its own random value and the caller's category and aggregation.
		/// </summary>
		public virtual HostMetrics createHostMetrics(MetricAggregatorType? dynamicMetricAggregationType, string dynamicMetricCategory)
		{
			IList<NetvizMetric> hostMetrics = new List<NetvizMetric>();
			IList<string> metricNames = getHostMetricsForDmmMode(getNetVizDMMMode(PerfToolSocketCollectorService.perfToolDmmModeValue));
			for (int i = 0; i < metricNames.Count; i++)
			{
				NetvizMetric metric = NetVizAgentCommunicationHelper.netvizMetricToProto(metricNames[i], getRandomValueBetween(1, 100), MetricAggregatorType.AVERAGE.ToString(), MetricClusterRollupType.COLLECTIVE.ToString(), dynamicMetricAggregationType.ToString(), dynamicMetricCategory, "ADVANCED_NETWORK|Host|", 1L, 100L, 1L);
				hostMetrics.Add(metric);
			}
			return new HostMetrics(hostMetrics);
		}

		/// <summary>
		/// The timestamp is ignored; the cached response is returned, built on first use by
		/// getTestAgentInfo.
		/// </summary>
		virtual public NetVizAgentInfoResponse getAgentInfo(long? timestamp)
		{
			if (null == netVizAgentInfoResponse)
			{
				netVizAgentInfoResponse = getTestAgentInfo();
			}
			return netVizAgentInfoResponse;
		}

		/// <summary>
		/// Fills a response with made-up values tied together by one random number, so for 42 the
		/// host id is "unique-hostid-42", the host name "perfTool-Host-42" and the install
		/// directory "/installdir42".
		/// </summary>
		virtual public NetVizAgentInfoResponse getTestAgentInfo()
		{
			NetVizAgentInfoResponse agentInfo = new NetVizAgentInfoResponse();
			int uniqueId = getRandomValueBetween(1, 100000);

			netVizDMMMode = getNetVizDMMMode(PerfToolSocketCollectorService.perfToolDmmModeValue);

			agentInfo.setUniqueHostId("unique-hostid-" + uniqueId);
			agentInfo.setHostName("perfTool-Host-" + uniqueId);
			agentInfo.setVersion("perfTool-v1");
			agentInfo.setOsName("perf-OS");
			agentInfo.setOsVersion("v1");
			agentInfo.setLastStart(ClockUtils.getCurrentTime());

			agentInfo.setInstallDir("/installdir" + uniqueId);
			// Install time lies 10000 to 50000 clock units before now and the last update 1000 to
			// 5000 before now, so the install time comes out earlier than the last update.
			agentInfo.setInstallTime(ClockUtils.getCurrentTime() - Convert.ToInt64(getRandomValueBetween(10000, 50000)));
			agentInfo.setProcessID(getRandomValueBetween(1, 100));
			agentInfo.setLastUpdateTimestamp(ClockUtils.getCurrentTime() - Convert.ToInt64(getRandomValueBetween(1000, 5000)));

			agentInfo.setNetVizDmmMode(netVizDMMMode);
			agentInfo.setState(AgentState.ENABLED);
			return agentInfo;
		}

		/// <summary>
		/// 1, 2 and 3 select KPI, DIAGNOSTIC and ADVANCED; every other value, including the
		/// setting's default 0, selects KPI.
		/// </summary>
		protected internal virtual NetVizDMMMode getNetVizDMMMode(int dmmModeValue)
		{
			switch (dmmModeValue)
			{
			case KPI_MODE_VALUE:
				return NetVizDMMMode.KPI;
			case DIAGNOSTIC_MODE_VALUE:
				return NetVizDMMMode.DIAGNOSTIC;
			case ADVANCED_DISAGNOSTIC_MODE_VALUE:
				return NetVizDMMMode.ADVANCED;
			default:
				return NetVizDMMMode.KPI;
			}
		}

		virtual public NetVizAgentConfigActionStatus configureAgent(NetVizAgentConfigAction netvizAgentConfiguration, string appNodePid)
		{
			return null;
		}

		virtual public ADMap<long?, NetVizAgentConfigActionStatus> getNetVizConfigStatus(ADConcurrentSet<long?> inProgressConfigActionIds)
		{
			return null;
		}

		virtual public NetVizMetadataResponse configureMetadata(long timestamp, string appNodePid, NetVizMetadataConfiguration metadataConfiguration, ICollection<NetVizIPMetadata> ipMetadataFilterSet, long componentId, long appId)
		{
			return null;
		}

		virtual public ICollection<Events> getNetVizEvents(string appNodePid, long eventTimestampInSecs)
		{
			// Returns an empty list whatever the arguments.
			return CollectionHelper.emptySerializableList<Events>();
		}

		/// <summary>
		/// Passes max + 1 as the upper bound to Next, so getRandomValueBetween(1, 100) calls
		/// Next(1, 101).
		/// </summary>
		public static int getRandomValueBetween(int min, int max)
		{
			return ThreadLocalRandom.current().Next(min, max + 1);
		}
	}
}
