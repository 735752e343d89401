/*
 * Pulls network metrics and events from the NetViz agent and publishes them to the controller each
 * time the metric aggregator signals the start of a run. The class is an observer: update reacts
 * to the run-begin notice and calls collectAndPublishMetrics. That method fetches flow-group
 * metrics with the v1 or v2 request, chosen once in the constructor, then host metrics, then
 * events, and hands each batch to every reporter in the matching list. start fills the three
 * reporter lists and stop empties them, so the lists and the reportingEnabled flag are the state
 * shared between lifecycle calls and aggregator-driven calls.
 */
using System;
using System.Collections.Generic;
using AlviRel.Log;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.agent.commonservices.metricgeneration;
using com.alvirel.ee.service.netviz.config.properties;
using com.alvirel.ee.service.netviz.dto.metrics;
using com.alvirel.ee.service.netviz.logging;
using com.alvirel.ee.service.netviz.metrics;
using com.alvirel.ee.service.netviz.metrics.report.events;
using com.alvirel.ee.service.netviz.metrics.report.flows;
using com.alvirel.ee.service.netviz.metrics.report.host;
using com.alvirel.ee.service.netviz.rest.agent;
using com.alvirel.ee.service.netviz.service;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.system;
namespace com.alvirel.ee.service.netviz.metrics {

	/// <summary>
	/// Report all Metric data which gets collected by Netviz Agent to the Controller as Explorer Metrics.
	/// </summary>
	public class NetVizMetricReporter : Observer {


		private static readonly ILogger log = new LazyLogger(LogUtils.LOG_CONTEXT + "NetVizMetricReporter");

		private const string PROP_UPLOAD_NON_APP_FLOWS = "netviz.upload.non.app.flows";
		private const string PROP_UPLOAD_CONTROLLER_FLOW = "netviz.metric.upload.controller";

		private const string PROP_FG_API_USE_V2 = "netviz.fg.api.use.v2";
		/// <summary>
		/// Written by start and stop and read on every aggregator run; volatile so a stop on one
		/// thread is seen by a run on another.
		/// </summary>
		private volatile bool reportingEnabled = true;

		/// <summary>
		/// Process id of this node, sent with every flow and event request.
		/// </summary>
		private readonly string appNodePid = SystemUtils.getVMPID(log);

		private NetVizPropertyReader propertyReader;

		/// <summary>
		/// Filled by initReporters and emptied by disableReporters; each collected batch goes to
		/// every reporter in list order.
		/// </summary>
		private IList<AFlowsMetricReporter> flowMetricReporters = new List<AFlowsMetricReporter>();
		private IList<IHostMetricReporter> hostMetricReporters = new List<IHostMetricReporter>();
		private IList<INetVizEventReporter> netVizEventReporters = new List<INetVizEventReporter>();

		private bool uploadNonAppFlows;
		private bool uploadControllerFlow;
		private bool useFgApiV2;
		private const bool DEAFULT_FG_API_V2 = false;

		private readonly INetVizCollectorService netvizService;
		/// <summary>
		/// Set by initReporters, so it stays zero until start has run once.
		/// </summary>
		private long applicationId;
		private long nodeId;

		private const long DEFAULT_EVENT_TIMESTAMP = 0;
		/// <summary>
		/// Lower time bound for the next event fetch: zero at first, then the start time of the
		/// last run whose event fetch succeeded.
		/// </summary>
		private long eventTimestampInMiliSec;

		public NetVizMetricReporter(INetVizCollectorService netvizService, ADMap<string, string> serviceProperties)
		{
			this.netvizService = netvizService;
			propertyReader = netvizService.getNetVizPropertyReader();
			eventTimestampInMiliSec = DEFAULT_EVENT_TIMESTAMP;
			nodeId = this.netvizService.getTxMonitor().getNodeID();
			// Either source can turn the flag on; the fallback given to safeParseBoolean is the
			// field itself, still false here, so an unreadable property leaves it off.
			uploadNonAppFlows = StringOperations.getBooleanStr(PROP_UPLOAD_NON_APP_FLOWS) ||
				StringOperations.safeParseBoolean(propertyReader.readProperty(PROP_UPLOAD_NON_APP_FLOWS, serviceProperties), this.uploadNonAppFlows);
			uploadControllerFlow = StringOperations.getBooleanStr(PROP_UPLOAD_CONTROLLER_FLOW) ||
				StringOperations.safeParseBoolean(propertyReader.readProperty(PROP_UPLOAD_CONTROLLER_FLOW, serviceProperties), this.uploadControllerFlow);
			// Read on every run to choose between the v1 and v2 flow requests, and also passed to
			// the collector service.
			useFgApiV2 = StringOperations.safeParseBoolean(propertyReader.readProperty(PROP_FG_API_USE_V2, serviceProperties), DEAFULT_FG_API_V2);
			netvizService.setUseFGApiV2(useFgApiV2);
		}

		/// <summary>
		/// The flag is cleared first, so a run that arrives before the observer is removed returns
		/// early.
		/// </summary>
		public virtual void stop()
		{
			reportingEnabled = false;
			disableReporters();
			log.Info("NetViz: reporters are stopped");
		}

		/// <summary>
		/// initReporters appends to the lists, so start expects them empty, as left by the
		/// constructor or by stop.
		/// </summary>
		public virtual void start()
		{
			reportingEnabled = true;
			initReporters();
			log.Info("NetViz: reporters are started");
		}

		/// <summary>
		/// Inits all asynchronous network metrics reporters.
		/// </summary>
		private void initReporters()
		{
			// The three app-level flow reporters are always created; the non-app reporter is added
			// only when either upload flag is on.
			flowMetricReporters.Add(new AppFlowGroupMetricsReporter(netvizService));
			flowMetricReporters.Add(new LinkMetricsReporter(netvizService));
			flowMetricReporters.Add(new AppMetricsReporter(netvizService));
			if (isUploadNonAppFlows() || isUploadControllerFlow())
			{ // show non-app flows if controller flow is enabled
				flowMetricReporters.Add(new NonAppFlowGroupMetricsReporter(netvizService, this));
			}
			hostMetricReporters.Add(new HostMetricsReporter(netvizService));
			netVizEventReporters.Add(new NetVizEventReporter(netvizService));
			// Application and node ids are refreshed on each start and reused by every flow
			// request until the next one.
			applicationId = System.Convert.ToInt64(netvizService.getConfigChannel().getApplicationID());
			nodeId = netvizService.getTxMonitor().getNodeID();
		}

		private void disableReporters()
		{
			// Only empties the lists; the next start builds new reporter objects.
			flowMetricReporters.Clear();
			hostMetricReporters.Clear();
			netVizEventReporters.Clear();
		}

		/// <summary>
		/// Collects and  publishes all network metrics to controller.
		/// </summary>
		private void collectAndPublishMetrics()
		{
			if (!reportingEnabled)
			{
				log.Debug("NetViz-Metrics-015 : Reporter is disabled. Not uploading NetViz Metrics");
				return;
			}
			long start = ClockUtils.getCurrentTime();
			// Flows, then host metrics, then events. Each step catches its own
			// NetVizAgentException, so an agent failure in one does not skip the others; any other
			// exception ends the run and is caught in update.
			if(useFgApiV2)
            {
				collectAndReportNetworkFlowMetricsV2();
			}
            else
            {
				collectAndReportNetworkFlowMetrics();
			}
			collectAndReportNetworkHostMetrics();
			collectAndReportNetVizEvents();
			LogUtils.logTime(log, "NetViz-Metrics-017 : Took = {0}, msec = {1}", start, "++++ collectAndPublishMetrics +++");
		}

		public virtual void update(Observable observable, object o)
		{
			// Reference comparison: only the aggregator's run-begin object triggers a collection,
			// and all other notifications are ignored.
			if (o == MetricGenerationService.METRIC_AGGREGATOR_RUN_BEGIN)
			{
				try
				{
					this.collectAndPublishMetrics();
				}
				catch (Exception t)
				{
					// Failures are logged here rather than thrown back to the code that notified
					// this observer.
					LogUtils.logException(log, "NetViz-Metrics-016 : {0}, Message = {1}", t, "update");
				}
			}
		}

		public virtual bool isUploadNonAppFlows()
		{
			return uploadNonAppFlows;
		}

		public virtual bool isUploadControllerFlow()
		{
			return uploadControllerFlow;
		}

		/// <summary>
		/// Collects and reports NetViz Agent FlowGroup Metric data.
		/// </summary>
		internal virtual void collectAndReportNetworkFlowMetrics()
		{
			try
			{
				long start = ClockUtils.getCurrentTime();
				// One request returns every flow-group metric for this process, application and
				// node, and that same collection goes to every flow reporter.
				ICollection<FlowGroupMetrics> flowGroupMetrics = netvizService.getAsyncNetworkAgentRequest().getFlowGroupMetrics(appNodePid, applicationId, nodeId);
				foreach (AFlowsMetricReporter reporter in flowMetricReporters)
				{
					reporter.report(flowGroupMetrics);
				}

				LogUtils.logTime(log, "NetViz-Metrics-017 : Took = {0}, msec = {1}", start, "collectAndReportNetworkFlowMetrics");
			}
			catch (NetVizAgentException e1)
			{ // handled inside [to avoid maintenance overhead of the reporter framework]
				LogUtils.logException(log, "NetViz-Metrics-016 : {0}, Message = {1}", e1, "collectAndReportNetworkFlowMetrics");
			}
		}

		/// <summary>
		/// Collects and reports NetViz Agent FlowGroup Metric data V2version.
		/// </summary>
		internal virtual void collectAndReportNetworkFlowMetricsV2()
		{
			try
			{
				long start = ClockUtils.getCurrentTime();
				// The v2 request is made twice, with the flag true and then false; every reporter
				// receives both collections and decides how to combine them.
				ICollection<FlowGroupMetrics> pidFlowGroupMetrics =
					netvizService.getAsyncNetworkAgentRequest().getFlowGroupMetricsV2(appNodePid, applicationId, nodeId, true);
				ICollection<FlowGroupMetrics> nonPidFlowGroupMetrics =
					netvizService.getAsyncNetworkAgentRequest().getFlowGroupMetricsV2(appNodePid, applicationId, nodeId, false);
				foreach (AFlowsMetricReporter reporter in flowMetricReporters)
				{
					reporter.report(pidFlowGroupMetrics, nonPidFlowGroupMetrics);
				}

				LogUtils.logTime(log, "NetViz-Metrics-017 : Took = {0}, msec = {1}", start, "collectAndReportNetworkFlowMetricsV2");
			}
			catch (NetVizAgentException e1)
			{ // handled inside [to avoid maintenance overhead of the reporter framework]
				LogUtils.logException(log, "NetViz-Metrics-016 : {0}, Message = {1}", e1, "collectAndReportNetworkFlowMetricsV2");
			}
		}

		private void collectAndReportNetworkHostMetrics()
		{
			long start = ClockUtils.getCurrentTime();
			try
			{

				HostMetrics hostMetrics = netvizService.getAsyncNetworkAgentRequest().getHostMetrics();
				foreach (IHostMetricReporter reporter in hostMetricReporters)
				{
					reporter.report(hostMetrics);
				}

				LogUtils.logTime(log, "NetViz-Metrics-017 : Took = {0}, msec = {1}", start, "collectAndReportNetworkHostMetrics");
			}
			catch (NetVizAgentException e1)
			{
				LogUtils.logException(log, "NetViz-Metrics-016 : {0}, Message = {1}", e1, "collectAndReportNetworkHostMetrics");
			}
		}
		private void collectAndReportNetVizEvents()
		{
			long start = ClockUtils.getCurrentTime();
			try
			{

				// Asks for events since the last successful fetch; on the first run the bound is
				// zero.
				ICollection<Events> eventsInMiliSec = netvizService.getAsyncNetworkAgentRequest()
										.getNetVizEvents(appNodePid, eventTimestampInMiliSec);

				foreach (INetVizEventReporter reporter in netVizEventReporters)
				{
					reporter.report(eventsInMiliSec);
				}

				// Advanced only after all event reporters ran, and to the time taken before the
				// fetch. Example: a run starting at 5000 fetches from the old bound, then sets the
				// bound to 5000. If the fetch throws, the bound stays and the next run asks for
				// the same window again.
				this.eventTimestampInMiliSec = start;
				LogUtils.logTime(log, "NetViz-Metrics-017 : Took = {0}, msec = {1}", start, "collectAndReportNetVizEvents");
			}
			catch (NetVizAgentException e1)
			{
				LogUtils.logException(log, "NetViz-Metrics-016 : {0}, Message = {1}", e1, "collectAndReportNetVizEvents");
			}

		}
	}
}
