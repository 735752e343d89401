/*
 * Reads the perf-tool settings from the service configuration into public static fields that other
 * classes read, such as the mode value used by the agent request runner. It also sets up managers
 * where the agent connection, configuration channel and socket event managers are perf-tool
 * versions. initServiceProperties runs the base initialization before reading serviceConfig's
 * properties.
 */
using System.Collections.Generic;
using com.alvirel.ee.service.netviz.logging;
using com.alvirel.ee.service.netviz.metadata;
using com.alvirel.ee.service.netviz.metrics.report;
using com.alvirel.ee.service.netviz.service;
using com.alvirel.ee.service.perftool.manager;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.stringop;

namespace com.alvirel.ee.service.perftool
{
	using LazyLogger = AlviRel.Log.LazyLogger;
	using ILogger = AlviRel.Log.ILogger;

	public class PerfToolSocketCollectorService : NetVizSocketCollectorService
	{

		private static readonly ILogger log = new LazyLogger(LogUtils.LOG_CONTEXT + "PerfToolSocketCollectorService");

        // The below properties has been made public, only for convenience. Shouldn't / may not be the case in actual product.
        public static bool perfTool = false;
		public static int perfToolFlowGroupCount = 1;
		/// <summary>
		/// Starts at 0, which the runner maps to KPI mode until configuration sets another value.
		/// </summary>
		public static int perfToolDmmModeValue = 0;

        public static string perfToolLBVIPs = "";

		private const string PROP_PERF_TOOL = "netviz.perf.tool";
		private const string PROP_PERF_TOOL_FG_COUNT = "netviz.perf.tool.flowgroups.count";
        private const string PROP_PERF_TOOL_DMM_MODE = "netviz.perf.tool.dmm.mode";
        private const string PROP_PERF_TOOL_LB_VIPS = "netviz.perf.tool.vips";

        protected internal override void initServiceProperties()
		{
			base.initServiceProperties();
			ADMap<string, string> configProperties = serviceConfig.getConfigProperties();

            // True when getBooleanStr on the property name returns true; otherwise the configured
            // value is parsed with the current value passed as fallback.
            perfTool = StringOperations.getBooleanStr(PROP_PERF_TOOL) || StringOperations.safeParseBoolean(configProperties.get(PROP_PERF_TOOL), perfTool);
			// The current value is passed as the fallback, which is 1 flow group and mode 0 on
			// first initialization.
			perfToolFlowGroupCount = StringOperations.safeParseInteger(configProperties.get(PROP_PERF_TOOL_FG_COUNT), perfToolFlowGroupCount);
			perfToolDmmModeValue = StringOperations.safeParseInteger(configProperties.get(PROP_PERF_TOOL_DMM_MODE), perfToolDmmModeValue);

            // Without the key the VIP list is reset to empty, so a later initialization drops a
            // previously configured value.
            if (configProperties.containsKey(PROP_PERF_TOOL_LB_VIPS))
            {
				perfToolLBVIPs = configProperties.get(PROP_PERF_TOOL_LB_VIPS);
			}
			else
			{
				perfToolLBVIPs = "";
			}

        }

        protected internal virtual void initManagers(ADMap<string, string> serviceProperties)
		{
			// A disabled service gets no managers and no listener list from this method.
			if (!isServiceEnabled)
			{
				return;
			}
			flowGroupRegistry = new NetVizFlowGroupRegistry(this, serviceProperties);
			netVizAgentConnectionManager = new PerfToolAgentConnectionManager(this, serviceProperties);
			configChannelManager = new PerfToolConfigChannelManager(this, serviceProperties);
			socketEventManager = new PerfToolSocketEventManager(this, serviceProperties);
			metricsReportersManager = new NetVizMetricReportersManager(this, serviceProperties);

			// A new list replaces any previous one on each call, with the registry first and the
			// metric reporters last.
			serviceLifeCycleListeners = new List<INetVizServiceLifeCycleListener>();
			serviceLifeCycleListeners.Add(flowGroupRegistry);
			serviceLifeCycleListeners.Add(configChannelManager);
			serviceLifeCycleListeners.Add(netVizAgentConnectionManager);
			serviceLifeCycleListeners.Add(socketEventManager);
			serviceLifeCycleListeners.Add(metricsReportersManager);
            log.Info("PerfTool-NetViz: Completed initialization of managers");
        }

    }
}
