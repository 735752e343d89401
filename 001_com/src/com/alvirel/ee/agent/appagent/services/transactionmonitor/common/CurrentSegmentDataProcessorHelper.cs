/*
 * Assembles a CurrentSegmentData record describing one segment of a business transaction from its
 * current transaction context. addToCurrentSegmentData creates the record and calls
 * addDataGatherers, which reuses gatherers already stored on the context or builds them through
 * createAndRunDataGatherers and stores them there. It then copies timing, thread, error, endpoint
 * and user-experience values onto the record. When a threshold compare result exists, it adds a
 * summary from generateCSDSummary, which prefixes either the snapshot reason or a display label
 * from the static policy map.
 */
using System;
using System.Collections.Generic;
using System.Text;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.services.analytics;
using com.alvirel.ee.agent.appagent.services.snapshot;
using com.alvirel.ee.agent.appagent.services.snapshot.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.diagnostics.userdata;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices;
using com.alvirel.ee.agent.util.collection;
using com.alvirel.ee.agent.util.scrub;
using com.alvirel.ee.agent.util.thread;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.csspecific.collections;
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	public class CurrentSegmentDataProcessorHelper
	{
		/// <summary>
		/// Keyed by SnapshotPolicy member names as produced by Enum.GetName, so lookups must pass
		/// that exact name string (for example "HOTSPOT" maps to "Slow Request").
		/// </summary>
		private static readonly ADMap<string, string> SNAPSHOT_POLICY_DISPLAY_NAME;
		private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.CurrentSegmentDataProcessorHelper");
		private TransactionConfigChannel configurationChannel;
		private ThreadLocalManager tlm;
		private AnalyticsConfigState analyticsConfigState;
		private SensitiveDataScrubber scrubber;
		
		static CurrentSegmentDataProcessorHelper() {
			SNAPSHOT_POLICY_DISPLAY_NAME = new com.alvirel.ee.util.csspecific.collections.ADHashMap<string, string>();
			SNAPSHOT_POLICY_DISPLAY_NAME.put(Enum.GetName(typeof(SnapshotPolicy), SnapshotPolicy.SLA_FAILURE), "SLA Failure");
			SNAPSHOT_POLICY_DISPLAY_NAME.put(Enum.GetName(typeof(SnapshotPolicy), SnapshotPolicy.TIME_SAMPLING), "Time Scheduling");
			SNAPSHOT_POLICY_DISPLAY_NAME.put(Enum.GetName(typeof(SnapshotPolicy), SnapshotPolicy.ERROR_SAMPLING), "Error");
			SNAPSHOT_POLICY_DISPLAY_NAME.put(Enum.GetName(typeof(SnapshotPolicy), SnapshotPolicy.STALL_SAMPLING), "Stall");
			SNAPSHOT_POLICY_DISPLAY_NAME.put(Enum.GetName(typeof(SnapshotPolicy), SnapshotPolicy.OCCURRENCE_SAMPLING), "Occurrence Scheduling");
			SNAPSHOT_POLICY_DISPLAY_NAME.put(Enum.GetName(typeof(SnapshotPolicy), SnapshotPolicy.ON_DEMAND), "Manual Diagnostic Session");
			SNAPSHOT_POLICY_DISPLAY_NAME.put(Enum.GetName(typeof(SnapshotPolicy), SnapshotPolicy.HOTSPOT), "Slow Request");
			SNAPSHOT_POLICY_DISPLAY_NAME.put(Enum.GetName(typeof(SnapshotPolicy), SnapshotPolicy.HOTSPOT_LEARN), "Transaction Startup");
			SNAPSHOT_POLICY_DISPLAY_NAME.put(Enum.GetName(typeof(SnapshotPolicy), SnapshotPolicy.APPLICATION_STARTUP), "Application Startup");
			SNAPSHOT_POLICY_DISPLAY_NAME.put(Enum.GetName(typeof(SnapshotPolicy), SnapshotPolicy.SLOW_DIAGNOSTIC_SESSION), "Slow Diagnostic");
			SNAPSHOT_POLICY_DISPLAY_NAME.put(Enum.GetName(typeof(SnapshotPolicy), SnapshotPolicy.ERROR_DIAGNOSTIC_SESSION), "Error Diagnostic");
			SNAPSHOT_POLICY_DISPLAY_NAME.put(Enum.GetName(typeof(SnapshotPolicy), SnapshotPolicy.POLICY_FAILURE_DIAGNOSTIC_SESSION), "Policy Failure Diagnostic");
			SNAPSHOT_POLICY_DISPLAY_NAME.put(Enum.GetName(typeof(SnapshotPolicy), SnapshotPolicy.DIAGNOSTIC_SESSION), "Diagnostic");
			SNAPSHOT_POLICY_DISPLAY_NAME.put(Enum.GetName(typeof(SnapshotPolicy), SnapshotPolicy.INFLIGHT_SLOW_SESSION), "Inflight Slow");
			SNAPSHOT_POLICY_DISPLAY_NAME.put(Enum.GetName(typeof(SnapshotPolicy), SnapshotPolicy.CONTINUING), "Continuing");
		}
		
		/// <summary>
		/// configurationChannel supplies gatherer configuration, tlm is used only to reach the
		/// analytics collector when gatherers must be built, and analyticsConfigState and scrubber
		/// are handed to the HTTP and web-service gatherers.
		/// </summary>
		public CurrentSegmentDataProcessorHelper(TransactionConfigChannel configChannel, ThreadLocalManager tlm, AnalyticsConfigState analyticsConfigState, SensitiveDataScrubber scrubber) {
			configurationChannel = configChannel;
			this.tlm = tlm;
			this.analyticsConfigState = analyticsConfigState;
			this.scrubber = scrubber;
		}
		
		/// <summary>
		/// Builds the list in a fixed order: HTTP gatherer, then SQL gatherer, then a web-service
		/// gatherer if the owning match point carries a SOAP payload, then the context's custom
		/// gatherers. A null configuration yields an empty list. Any exception while building is
		/// logged as a warning, and null is returned instead of a partial list.
		/// </summary>
		public virtual IList<IRequestDataGatherer> createAndRunDataGatherers(ICurrentTransactionContext currentContext, ICurrentRequestContext requestContext, IAnalyticsCollector analyticsCollector, AgentBusinessTransaction agentBT) {
			var segmentGathererList = new List<IRequestDataGatherer>();
			try {
				var gathererConfig = configurationChannel.getDataGathererConfiguration();
				logger.Debug($"DataGathererConfiguration = {gathererConfig}");
				if ( gathererConfig != null ) {
					var gathererList = gathererConfig.getGathererList(agentBT.getDataGatherers());
					// Starts from the shared empty HTTP gatherer, so the HTTP slot is filled even
					// when there is no request context.
					var httpGatherers = HTTPDataGatherer.EMPTY_HTTP_GATHERER;
					if ( requestContext != null ) {
						var input = requestContext.getServletRequest();
						httpGatherers = new HTTPDataGatherer(analyticsConfigState, analyticsCollector, scrubber, currentContext, gathererList.getHttpGatherers(), input, requestContext.getParamsForStrutsRequest());
					}

					segmentGathererList.Add(httpGatherers);
					segmentGathererList.Add(addSQLData(currentContext, gathererConfig));
					logger.Debug($"HttpDataGatherer = {httpGatherers}");
					logger.Debug($"CurrentRequestContext = {requestContext}");
					logger.Debug($"CurrentTransactionContext = {currentContext}");
					if (currentContext != null) {
						var matchPointPayload = currentContext.getOwnerMatchPointPayload();
						if (matchPointPayload != null && matchPointPayload is SOAPPayload) {
							segmentGathererList.Add(new WebServiceDataGatherer( (SOAPPayload) matchPointPayload, scrubber));
						}
						// Custom gatherers are appended after the built-in ones.
						addCustomDataGatherers(segmentGathererList, currentContext);
					}
				}

				return segmentGathererList;
			} catch (Exception ex) {
				logger.Warn(ex, "error adding data gatherer config...");
			}

			return null;
		}

		private void addCustomDataGatherers(IList<IRequestDataGatherer> segmentGathererList, ICurrentTransactionContext currentContext)
		{
			foreach(var c in currentContext.getCustomDataGatherers()) {
				segmentGathererList.Add(c);
			}
		}
		
		
		/// <summary>
		/// Gatherers are built only when the context holds none, then stored on it, so later
		/// segments from the same context reuse the same list. The list and the context's user data
		/// are then attached to the segment record.
		/// </summary>
		private void addDataGatherers(ICurrentTransactionContext currentContext, ICurrentRequestContext requestContext, AgentBusinessTransaction agentBT, CurrentSegmentData csd) {
			var dataGatherers = currentContext.getDataGatherers();
			if (dataGatherers == null) {
				var analyticsCollector = tlm.heavyDutyExtractOrCreateBTContext().getAnalyticsCollector();
				dataGatherers = createAndRunDataGatherers(currentContext, requestContext, analyticsCollector, agentBT);
				currentContext.setDataGatherers(dataGatherers);
			}

			csd.setDataGatherers(dataGatherers);
			csd.setUserData(currentContext.getUserData());
		}


		/// <summary>
		/// When snapshots are enabled, each non-null query map is handed to the snapshot service to
		/// record SQL exit calls for this context. A SQL gatherer over an empty raw-data list and
		/// all configured SQL gatherers is returned whether or not snapshots are enabled.
		/// </summary>
		private static SQLDataGatherer addSQLData(ICurrentTransactionContext currentContext, DataGathererConfiguration gathererConfig) {
			if (currentContext.isSnapshotEnabled()) {
				foreach (ADMap<string, ADMap<string, SnapshotExitCall>> map in currentContext.getQueryMaps()) {
					if (map != null) {
						TransactionMonitoringService.getTransactionMonitor().getSnapshotService().addSQLExitCalls(currentContext, map);
					}
				}
			}

			return new SQLDataGatherer(AgentCollectionHelper.emptyList<RawSQLData>(), gathererConfig.getAllSQLGatherers());
		}

		/// <summary>
		/// A query counts as too small only when it is below both minimums, both compared strictly.
		/// With a minimum time of 10 ms and a minimum count of 5, a query of 3 ms run 2 times is
		/// too small. A query of 3 ms run 6 times, or 20 ms run once, is kept. A value equal to a
		/// minimum is also kept.
		/// </summary>
		protected internal static bool isQueryTooSmallToBother(ITransactionSnapshotService snapshotService, SnapshotExitCall query) {
			return query.getTimeTakenInMillis() < snapshotService.getMinJdbcSummaryTime() && query.getCount() < snapshotService.getMinJdbcSummaryCount();
		}	
		
		/// <summary>
		/// Gatherers are attached first, before the remaining fields are copied. If the request
		/// experience is missing, an error is logged with a new exception to capture the stack. The
		/// record is then returned without user experience or summary.
		/// </summary>
		public virtual CurrentSegmentData addToCurrentSegmentData(ICurrentTransactionContext currentContext, AgentBusinessTransaction agentBT, ICurrentRequestContext currentRequestContext) {
			var currentSegmentData = new CurrentSegmentData(agentBT, currentContext.getRequestGUIDAndCreateTicIfNotExist(), currentContext.getThresholdCompareResult());
			addDataGatherers(currentContext, currentRequestContext, agentBT, currentSegmentData);
			currentSegmentData.setAsync(currentContext.isAsync());
			currentSegmentData.setCpuTimeTakenNanos(currentContext.getDataHandler().getResourceHandler().getCpuTimeTaken());
			currentSegmentData.setLocalStartTime(currentContext.getStartTime());
			// With no owner thread, thread ID and name stay unset.
			var thread = AgentDelegateFactory.getAgentDelegate().getOwnerThread(currentContext);
			if (thread != null) {
				currentSegmentData.setThreadID(Convert.ToString(ThreadUtil.getThreadId(thread)));
				currentSegmentData.setThreadName(ThreadUtil.getName(thread));
			}

			currentSegmentData.setErrors(currentContext.getErrors());
			currentSegmentData.setSnapshotEnabled(currentContext.isSnapshotEnabled());
			currentSegmentData.setServiceEndPoints(currentContext.getServiceEndPointIds());
			
			if(currentContext.getRequestExperience() == null) {
				logger.Error( new Exception(), "Request user experience is not set for CTC :" + currentContext + ", CSD :" + currentSegmentData);
				return currentSegmentData;
			}
			currentSegmentData.setUserExperience(currentContext.getRequestExperience());
			// A pending stall message overrides whatever experience the context reported.
			if (currentContext.getStallEventMsg() != null) {
				currentSegmentData.setUserExperience(RequestUserExperience.STALL);
			}

			// generateCSDSummary reads the threshold result's message unconditionally, so it is
			// called only when that result exists.
			if (currentContext.getThresholdCompareResult() != null) {
				currentSegmentData.setSummary(generateCSDSummary(currentContext));
			}

			return currentSegmentData;
		}

		/// <summary>
		/// True when the policy name contains "diagnostic" in any case, or equals the
		/// OCCURRENCE_SAMPLING or TIME_SAMPLING names. For example, "SLOW_DIAGNOSTIC_SESSION"
		/// lowers to "slow_diagnostic_session" and matches, while "HOTSPOT" does not.
		/// </summary>
		private bool shouldAppendSnapshotReason(string snapshotPolicy) {
			return StringExtensionMethods.contains(snapshotPolicy.ToLower(), "diagnostic") || snapshotPolicy.Equals(SnapshotPolicy.OCCURRENCE_SAMPLING.ToString()) || snapshotPolicy.Equals(SnapshotPolicy.TIME_SAMPLING.ToString());
		}
		
		/// <summary>
		/// Produces "&lt;reason&gt;. &lt;message&gt;" for diagnostic and sampling policies,
		/// "[&lt;display name&gt;] &lt;message&gt;" for other policies, and just "&lt;message&gt;"
		/// for INFLIGHT_SLOW_SESSION or when there is no snapshot. For example, a HOTSPOT snapshot
		/// gives "[Slow Request] " followed by the threshold message.
		/// </summary>
		private string generateCSDSummary(ICurrentTransactionContext currentContext) {
			var summary = new StringBuilder();
			var snap = currentContext.getSnapshot();
			if (snap != null) {
				if (!snap.getPolicy().Equals(SnapshotPolicy.INFLIGHT_SLOW_SESSION.ToString())) {
					if (shouldAppendSnapshotReason(snap.getPolicy())) {
						summary.Append(snap.getReason()).Append(". ");
					} else {
						summary.Append("[").Append(getDisplayNameForSnapshotPolicy(snap.getPolicy())).Append("] ");
					}
				}
			}

			summary.Append(currentContext.getThresholdCompareResult().getMessage());
			return summary.ToString();
		}
		
		/// <summary>
		/// Looks up the label for a policy given as its enum member name, the same form getPolicy
		/// returns in generateCSDSummary.
		/// </summary>
		public static string getDisplayNameForSnapshotPolicy(string policy) {
			return SNAPSHOT_POLICY_DISPLAY_NAME.get(policy);
		}
	}
}
