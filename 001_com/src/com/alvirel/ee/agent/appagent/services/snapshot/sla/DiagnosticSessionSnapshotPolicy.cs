/*
 * Decides, for each business transaction (BT), when to open a diagnostic session that collects
 * snapshots, and whether a given request should be snapshotted. A task scheduled in the
 * constructor runs every 60 seconds. Each run lets the session holder evaluate active sessions and
 * quiet times, then scans the registered BTs. For each BT that has an SLA config, enough load and
 * no open session or quiet time, the scan checks last-minute slow and error percentages and may
 * open a session. `configure` fills the per-BT config map that both the scan and policy-failure
 * sessions read. `startSnapshot` runs per request and returns a real trigger only while the BT's
 * active session still wants snapshots and the shared request counter allows one.
 */
using com.alvirel.ee.agent.appagent.kernel.spi;
using System;
using com.alvirel.ee.agent.appagent.kernel.config.acnp;
using com.alvirel.ee.agent.appagent.services.snapshot.policy;
using com.alvirel.ee.agent.appagent.services.snapshot.sla.session;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.snapshot.callstack;
using com.alvirel.ee.rest.controller.request;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.clock;
using System.Text;
using com.alvirel.ee.util.uuid;
using com.alvirel.ee.agent.configuration.impl;

namespace com.alvirel.ee.agent.appagent.services.snapshot.sla
{


	/// <summary>
	/// This class monitors all the services and creates sla snapshots based on the sla compliance setting set by the
	/// customer
	/// </summary>
	[NodePropertyListener(id = "DiagnosticSessionSnapshotPolicy")]
	public class DiagnosticSessionSnapshotPolicy : ISnapshotPolicy
	{
		/// <summary>
		/// Static, so one logger is shared by all instances and by the nested evaluator.
		/// </summary>
		private static readonly AlviRel.Log.ILogger logger = new AlviRel.Log.LazyLogger("com.alvirel.snapshot.DiagnosticSessionSnapshotPolicy");
		/// <summary>
		/// Runnable handed to the scheduler by the first constructor. It calls the holder's two
		/// evaluation steps before the outlier scan, so the scan sees their results.
		/// </summary>
		internal class OutlierSessionEvaluator : com.alvirel.ee.util.csspecific.threads.IAgentRunnable
		{
			private readonly DiagnosticSessionSnapshotPolicy policy;

			internal OutlierSessionEvaluator(DiagnosticSessionSnapshotPolicy policy)
			{
				this.policy = policy;
			}

			public virtual void run()
			{
				// One try block covers all three steps. If an earlier step throws, the later steps
				// are skipped for that run, and the exception is logged instead of escaping into
				// the scheduler.
				try
				{
					policy.diagnosticSessionHolder.evaluateActiveSessions();
					policy.diagnosticSessionHolder.evaluateQuietTimes();
					policy.evaluateOutliersForBT();
				}
				catch (Exception e)
				{
					logger.Warn(e, "Error evaluating outlier sessions");
				}
			}
		}
		/// <summary>
		/// Starting values match the defaults declared on the node-property setters below (10, 2
		/// and false). Setters write them and the scheduled scan reads them, hence the atomic
		/// wrappers.
		/// </summary>
		private com.alvirel.ee.util.spi.IAgentAtomicInteger minLoadTriggerDiagSess = new com.alvirel.ee.util.csspecific.atomic.AgentAtomicIntegerImpl(10);
		private com.alvirel.ee.util.spi.IAgentAtomicInteger maxConcurrentDiagnosticSessions = new com.alvirel.ee.util.csspecific.atomic.AgentAtomicIntegerImpl(2);
		private com.alvirel.ee.util.spi.IAgentAtomicBoolean enablePolicySnapshots = new com.alvirel.ee.util.csspecific.atomic.AgentAtomicBooleanImpl(false);
		private readonly IEventHandler eventHandler;
		private readonly DiagnosticSessionHolder diagnosticSessionHolder;
		private readonly BusinessTransactionRegistry btRegistry;
		/// <summary>
		/// Handle to the scheduled evaluator, kept so that `stop` can cancel it. It is null when
		/// built with the second constructor.
		/// </summary>
		private readonly com.alvirel.ee.util.spi.IAgentScheduledFuture outlier;
		private readonly IRequestCounter counter;
		/// <summary>
		/// Keyed by BT id. An entry exists only for BTs whose policy enables collection on SLA
		/// violation; BTs without an entry are skipped by the outlier scan.
		/// </summary>
		private readonly ADConcurrentHashMap<long?, SnapshotCollectionConfig> slaFailureSnapshotConfig = new ADConcurrentHashMap<long?, SnapshotCollectionConfig>();

		/// <summary>
		/// The first evaluation is scheduled 60,000 ms after construction and then repeats 60,000
		/// ms after each run ends. Registering as a config property listener comes last, after
		/// every field is assigned.
		/// </summary>
		public DiagnosticSessionSnapshotPolicy(com.alvirel.ee.agent.appagent.kernel.spi.IConfigManager configManager, BusinessTransactionRegistry btRegistry, CallGraphFilteringConfig filteringConfig, IEventHandler eventHandler, com.alvirel.ee.util.spi.IAgentScheduledExecutorService scheduler)
		{
			this.btRegistry = btRegistry;
			this.outlier = scheduler.scheduleWithFixedDelay(new OutlierSessionEvaluator(this), (long)(1000 * 60), (long)(1000 * 60), com.alvirel.ee.util.spi.AgentTimeUnit.MILLISECONDS);
			diagnosticSessionHolder = new com.alvirel.ee.agent.appagent.services.snapshot.sla.session.DiagnosticSessionHolder(filteringConfig);
			this.eventHandler = eventHandler;
			this.counter = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.RequestCounter.getDiagnosticRequestCounter();
			configManager.registerConfigPropertyChangeListener(this);
		}

		/// <summary>
		/// Builds an instance from just a session holder and a request counter. The BT registry,
		/// scheduled task and event handler stay null, so only code that touches the holder and
		/// counter has what it needs.
		/// </summary>
		public DiagnosticSessionSnapshotPolicy(DiagnosticSessionHolder sessionHolder, com.alvirel.ee.agent.appagent.services.transactionmonitor.common.IRequestCounter diagnosticRequestCounter)
		{
			this.btRegistry = null;
			this.outlier = null;
			this.diagnosticSessionHolder = sessionHolder;
			this.eventHandler = null;
			this.counter = diagnosticRequestCounter;
		}

		/// <summary>
		/// `doEvaluate` compares this value with the BT's total calls in the last minute. With the
		/// default of 10, a BT with 9 calls is not evaluated.
		/// </summary>
		[NodeProperty(key = "min-load-per-minute-diagnostic-session-trigger", defaultValue = 10, description = "The minimum load that would trigger a diagnostic session")]
		public virtual void setMinLoadTriggerDiagSess(int newValue)
		{
			this.minLoadTriggerDiagSess.set(newValue);
		}

		public virtual int getMinLoadTriggerDiagSess()
		{
			return minLoadTriggerDiagSess.get();
		}

		/// <summary>
		/// The holder gets the same cap. The local copy is read back here only through the getter,
		/// which the scan uses in its log messages.
		/// </summary>
		[NodeProperty(key = "max-concurrent-diagnostic-sessions", defaultValue = 2, description = "The number of concurrent diagnostic sessions permitted")]
		public virtual void setMaxConcurrentDiagnosticSessions(int maxConcurrentDiagnosticSessions)
		{
			this.maxConcurrentDiagnosticSessions.set(maxConcurrentDiagnosticSessions);
			diagnosticSessionHolder.setMaxConcurrentDiagSess(maxConcurrentDiagnosticSessions);
		}

		public virtual int getMaxConcurrentDiagnosticSessions()
		{
			return maxConcurrentDiagnosticSessions.get();
		}

		/// <summary>
		/// Gates only `setupPolicyFailureSessions`. Slow and error sessions and `startSnapshot`
		/// ignore this flag.
		/// </summary>
		[NodeProperty(key = "enable-policy-snapshots", defaultValue = false, description = "Whether we enable policy snapshots")]
		public virtual void setEnablePolicySnapshots(bool newVal)
		{
			enablePolicySnapshots.set(newVal);
		}

		public virtual bool isEnablePolicySnapshots()
		{
			return enablePolicySnapshots.get();
		}

		/// <summary>
		/// Cancels this instance's scheduled task, then shuts down the outlier evaluator executor
		/// obtained from `AgentSchedulerManager`.
		/// </summary>
		public virtual void stop(bool interrupt)
		{
			this.outlier.cancel(interrupt);
			com.alvirel.ee.agent.configuration.impl.AgentSchedulerManager.getAgentOutlierEvaluator().shutdownNow();
		}

		public virtual SnapshotPolicy? getName()
		{
			return SnapshotPolicy.DIAGNOSTIC_SESSION;
		}

		/// <summary>
		/// Entries change only for BTs listed in the given configurations. A BT missing from the
		/// input keeps whatever entry it had before.
		/// </summary>
		public virtual void configure(BTConfigurations globalSnapshotConfig)
		{
			foreach (long btid in globalSnapshotConfig.getConfigurations().Keys)
			{
				SnapshotCollectionPolicy policy = globalSnapshotConfig.getConfigurations().get(btid).getPolicy();
				if (policy.isCollectSnapshotOnSLAViolationEnabled())
				{

					// Total snapshots for one violation is per-minute count times duration. For
					// example, 5 per minute over 10 minutes gives 50.
					int maxCollections = policy.getNumberOfSnapshotsToCollectOnSLAViolation() * policy.getOnSLAViolationSnapshotCollectionDurationInMinutes();
					SnapshotCollectionConfig config = new SnapshotCollectionConfig(maxCollections, policy.getOnSLAViolationSnapshotCollectionDurationInMinutes(), policy.getAutomaticSlowVolumePercentageThreshold(), policy.getAutomaticErrorVolumePercentageThreshold());

					config.setCollectOutliersOnly(policy.isCollectOutliersOnlyOnSLAViolation());

					// by default max attempts per min will be same as max number of snapshots that can be collected in a min (based on policy).
					config.setMaxAttemptsPerMin(policy.getNumberOfSnapshotsToCollectOnSLAViolation());

					// Outlier attempts per minute come from their own policy value rather than
					// from the per-minute snapshot count above.
					config.setMaxAttemptsPerMinForOutliers(policy.getMaxAttemptsForOutliersOnSLAViolation());
					if (logger.IsDebugEnabled)
					{
						logger.Debug("Snapshot Collection Config for BT [" + btid + " = " + globalSnapshotConfig.getConfigurations().get(btid) + "] Max Collections [" + (policy.getNumberOfSnapshotsToCollectOnSLAViolation() * policy.getOnSLAViolationSnapshotCollectionDurationInMinutes()) + "]" + "  Duration [" + policy.getOnSLAViolationSnapshotCollectionDurationInMinutes() + "] Slow percentage threshold [" + policy.getAutomaticSlowVolumePercentageThreshold() + "]" + "Error percentage threshold [" + policy.getAutomaticErrorVolumePercentageThreshold() + "]");
					}
					// Entries are added or replaced here, and removed below when a BT's violation
					// collection is disabled.
					slaFailureSnapshotConfig.put(btid, config);
				}
				else
				{
					slaFailureSnapshotConfig.remove(btid);
				}
			}
		}

		/// <summary>
		/// Outer key is BT id and inner key is policy id. Element 0 of each string array is
		/// appended to the session description, and element 1 is kept as the name passed to the
		/// holder. BTs the registry doesn't know are skipped, as are BTs with an open session or in
		/// quiet time.
		/// </summary>
		public virtual void setupPolicyFailureSessions(ADMap<long?, ADMap<long?, string[]>> policyFailureSessions)
		{
			if (!isEnablePolicySnapshots())
			{
				return;
			}

			foreach (long btId in policyFailureSessions.Keys)
			{
				// Lookup BT here
				com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.AgentBusinessTransaction bt = btRegistry.getBusinessTransactionForID(btId);
				if (bt != null)
				{
					if (diagnosticSessionHolder.hasActiveSession(btId) || diagnosticSessionHolder.isInQuietTime(btId))
					{
						logger.Info("BT [" + btId + "] already has an active session, or is in quiet time.");
					}
					else
					{
						// The SLA config lookup below can return null for a BT with no violation
						// config, and the value is passed on as is.
						ADMap<long?, string[]> policySessions = policyFailureSessions.get(btId);

						StringBuilder policySb = new StringBuilder();
						policySb.Append("Diagnostic Session for Failed Policy(s) [");
						string policyName = null;
						// Names are added in the inner map's iteration order, each followed by a
						// comma. For example, entries with element 0 "A" and "B" give "Diagnostic
						// Session for Failed Policy(s) [A,B,]". The name kept from element 1 is
						// the one from the last entry visited.
						foreach (long? policyId in policySessions.Keys)
						{
							policySb.Append(policySessions.get(policyId)[0] + ",");
							policyName = policySessions.get(policyId)[1];
						}
						policySb.Append("]");

						logger.Info("Starting Policy Failure driven session for BT [" + btId + "]");
						diagnosticSessionHolder.startDiagnosticSession(SnapshotPolicy.POLICY_FAILURE_DIAGNOSTIC_SESSION, bt, policySb.ToString(), slaFailureSnapshotConfig.get(btId), policyName);
					}
				}
			}
		}

		/// <summary>
		/// The global limit is checked before looking up the session, so a saturated counter
		/// returns the empty trigger without touching the holder.
		/// </summary>
		public virtual SnapshotTrigger startSnapshot(ICurrentTransactionContext currentTransactionContext, long btID)
		{
			if (counter.isGlobalLimitReached())
			{
				return SnapshotTrigger.EMPTY_TRIGGER;
			}

			DiagnosticRequestCaptureSession activeSesion = diagnosticSessionHolder.getActiveSession(btID);
			if (activeSesion != null)
			{
				if (logger.IsDebugEnabled)
				{
					logger.Debug("Diagnostic Session Found for BT ID - " + btID);
				}
				// Short-circuit order matters here: the counter is incremented only when the
				// session still wants a snapshot. `addToCollections` then runs before the trigger
				// is returned, and the trigger carries the session and its id.
				if (activeSesion.isSnapshotNeeded() && counter.canStartThenIncrement(btID))
				{
					if (logger.IsDebugEnabled)
					{
						logger.Debug("Returning snapshot trigger " + activeSesion.getSummaryMessage() + " snapshot policy [" + activeSesion.getSnapshotPolicy() + "]");
					}
					activeSesion.addToCollections();
					return new SnapshotTrigger(true, activeSesion.getSummaryMessage(), activeSesion.getSnapshotPolicy(), activeSesion, activeSesion.getDiagnosticSessionId());
				}
			}
			return SnapshotTrigger.EMPTY_TRIGGER;
		}

		/// <summary>
		/// Runs on the scheduler thread. At most one session is started per BT per run.
		/// </summary>
		private void evaluateOutliersForBT()
		{
			if (logger.IsTraceEnabled)
			{
				logger.Trace("Evaluating for BT Outliers");
			}

			// Checked once up front to skip the whole scan when the cap is already reached.
			if (diagnosticSessionHolder.isConcurrentDiagnosticSessionMaxedOut())
			{
				if (logger.IsDebugEnabled)
				{
					logger.Debug("Maximum concurrent diagnostic session limit [" + getMaxConcurrentDiagnosticSessions() + "] reached. Will not trigger any new diagnostic session");
				}
				return;
			}

			// Taken once, so every report in this run carries the same timestamp.
			long currentTime = com.alvirel.ee.util.clock.ClockUtils.getCurrentTime();
			foreach (long? btID in btRegistry.getAllBusinessTransactionIDs())
			{
				long btIDValue = btID.Value;
				if (logger.IsTraceEnabled)
				{
					logger.Trace("checking for outlier volumes for BT [" + btIDValue + "] at " + ClockUtilsHelper.getDateFromLong(currentTime));
				}
				// Checked again on every BT because a session started for an earlier BT in this
				// loop may have filled the cap.
				if (diagnosticSessionHolder.isConcurrentDiagnosticSessionMaxedOut())
				{
					if (logger.IsDebugEnabled)
					{
						logger.Debug("Maximum concurrent diagnostic session limit [" + getMaxConcurrentDiagnosticSessions() + "] reached. Will not trigger any new diagnostic session");
					}
					break;
				}

				com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.AgentBusinessTransaction agentBT = btRegistry.getBusinessTransactionForID(btIDValue);

				// The BT returned for a registered id is used without a null check.
				BTPerformanceDataHolder performanceDataHolder = agentBT.getPerformanceDataHolder();

				SnapshotCollectionConfig config = slaFailureSnapshotConfig.get(btIDValue);
				if (config != null)
				{
					long totalRequestForLastMinute = performanceDataHolder.getTotalCallsForLastMinute();
					if (logger.IsTraceEnabled)
					{
						logger.Trace("total calls for last minute for BT [" + btIDValue + "]  - " + totalRequestForLastMinute);
					}

					// this will call check threshold also
					if (doEvaluate(btIDValue, performanceDataHolder))
					{
						// Slow requests take priority. The error check runs only when no slow
						// report was produced, so one run never starts both kinds of session for a
						// BT.
						bool foundSlow = false;
						string slowReport = isTooManySlowRequests(btIDValue, totalRequestForLastMinute, performanceDataHolder, config.getSlowVolumePercentageThreshold(), currentTime);
						if (slowReport != null)
						{
							startSlowReqDiagnosticSession(btIDValue, slowReport, agentBT, config);
							foundSlow = true;
						}
						if (!foundSlow)
						{
							string errorReport = isTooManyErrors(btIDValue, totalRequestForLastMinute, performanceDataHolder, config.getErrorVolumePercentageThrehold(), currentTime);
							if (errorReport != null)
							{
								startErrorReqDiagnoticSession(btIDValue, errorReport, agentBT, config);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns a human-readable report when the slow share exceeds the threshold, otherwise
		/// null. A total or threshold of zero turns the check off, which also prevents dividing by
		/// zero.
		/// </summary>
		private string isTooManySlowRequests(long btID, long totalRequests, BTPerformanceDataHolder perfDataHolder, int automaticSlowVolumePercentageThreshold, long currentTime)
		{
			if (totalRequests == 0 || automaticSlowVolumePercentageThreshold == 0)
			{
				if (logger.IsTraceEnabled)
				{
					logger.Trace("Not evaluating outliers ,Total Requests [" + totalRequests + "]   Percentage Threshold [" + automaticSlowVolumePercentageThreshold + "]");
				}
				return null;
			}
			// Slow, extremely slow and stalled requests together count as slow.
			long slowRequestsForLastMinute = perfDataHolder.getSlowRequestsForLastMinute() + perfDataHolder.getExtremelySlowRequestsForLastMinute() + perfDataHolder.getTotalStallsForLastMinute();
			// A slow count above the total would give a share above 100%, so the BT is skipped and
			// a warning is logged.
			if (slowRequestsForLastMinute > totalRequests)
			{
				logger.Warn("Not evaluating outliers ,Slow Requests [" + slowRequestsForLastMinute + "]   Greater than total requests [" + totalRequests + "] !");
				return null;
			}
			float? slownessPercentage = ((float)slowRequestsForLastMinute / totalRequests) * 100;

			if (logger.IsDebugEnabled)
			{
				logger.Debug("Checking on violation for BT [" + btID + "]");
				logger.Debug("Total Requests [" + totalRequests + "] slow requests [" + slowRequestsForLastMinute + "]  Slow percentage [" + (int) slownessPercentage.Value + "] Slow volume percentage [" + automaticSlowVolumePercentageThreshold + "]");
			}

			// The share is truncated to an int and must be strictly greater than the threshold.
			// For example, with threshold 30, 12 of 40 gives 30.0 and does not trigger, while 13
			// of 40 gives 32.5, truncated to 32, and does.
			if ((int) slownessPercentage.Value > automaticSlowVolumePercentageThreshold)
			{
				logger.Info("BT ID [" + btID + "] had slower requests than acceptable in the last minute. Total Calls [" + totalRequests + "] Slow Requests [" + slowRequestsForLastMinute + "]");
				// For 13 of 40 the report begins "32% (13/40) of requests were slow in the last
				// minute starting" followed by the local timestamp.
				return ((int) slownessPercentage.Value).ToString() + "% (" + slowRequestsForLastMinute + "/" + totalRequests + ") of requests were slow in the last minute starting " + ClockUtilsHelper.getTimestampStringInCurrentTimeZone(currentTime) + " local time";
			}
			return null;
		}

		/// <summary>
		/// Same flow as the slow check, using the last minute's total errors. It returns null when
		/// the total or threshold is zero or when errors exceed the total.
		/// </summary>
		private string isTooManyErrors(long btID, long totalRequests, BTPerformanceDataHolder perfDataHolder, int automaticErrorVolumePercentageThreshold, long currentTime)
		{
			if (totalRequests == 0 || automaticErrorVolumePercentageThreshold == 0)
			{
				if (logger.IsDebugEnabled)
				{
					logger.Debug("Not evaluating outliers ,Total Requests [" + totalRequests + "]  Percentage Threshold [" + automaticErrorVolumePercentageThreshold + "]");
				}
				return null;
			}
			long failedRequests = perfDataHolder.getTotalErrorsForLastMinute();
			if (failedRequests > totalRequests)
			{
				if (logger.IsDebugEnabled)
				{
					logger.Warn("Not evaluating outliers ,Failed Requests [" + failedRequests + "]   Greater than total requests [" + totalRequests + "] !");
				}
				return null;
			}
			float? errorPercentage = ((float)failedRequests/totalRequests) * 100;

			if (logger.IsDebugEnabled)
			{
				logger.Debug("Checking on violation for BT [" + btID + "]");
				logger.Debug("Total Requests [" + totalRequests + "] failed requests [" + failedRequests + "] error percentage   [" + errorPercentage + "] Error Volume Threshold                                                        [" + automaticErrorVolumePercentageThreshold + "]");
			}

			// The same truncation and strict comparison apply. For example, 7 errors in 50 calls
			// is 14.0%, which triggers only for thresholds of 13 or lower.
			if ((int)errorPercentage.Value > automaticErrorVolumePercentageThreshold)
			{
				logger.Info("BT ID [" + btID + "] had more errors than acceptable in the last minute. Total Calls [" + totalRequests + "] Failed Requests [" + failedRequests + "]");
				return ((int)errorPercentage.Value).ToString() + "% (" + failedRequests + "/" + totalRequests + ") of requests had errors in the last minute starting " + ClockUtilsHelper.getTimestampStringInCurrentTimeZone(currentTime) + " local time";
			}
			return null;
		}

		/// <summary>
		/// Returns true only when the BT has a request threshold, last-minute calls are at least
		/// the minimum load, no session is active and the BT is not in quiet time. Checks run in
		/// that order and stop at the first failure.
		/// </summary>
		private bool doEvaluate(long btID, BTPerformanceDataHolder performanceDataHolder)
		{
			if (logger.IsTraceEnabled)
			{
				logger.Trace("Checking on evaluate for BT [" + btID + "]");
			}

			// A BT with no request threshold yet is never evaluated, whatever its load.
			if (performanceDataHolder.getRequestThreshold() == null)
			{
				if (logger.IsDebugEnabled)
				{
					logger.Debug("Not evaluating , Threshold null");
				}
				return false;
			}
			if (performanceDataHolder.getTotalCallsForLastMinute() < getMinLoadTriggerDiagSess())
			{
				if (logger.IsTraceEnabled)
				{
					logger.Trace("Not evaluating,  total calls for min [" + performanceDataHolder.getTotalCallsForLastMinute() + "] Min load [" + getMinLoadTriggerDiagSess() + "]");
				}
				return false;
			}
			if (diagnosticSessionHolder.hasActiveSession(btID))
			{
				if (logger.IsDebugEnabled)
				{
					logger.Debug("Not evaluating , active diagnostic session");
				}
				return false;
			}
			if (diagnosticSessionHolder.isInQuietTime(btID))
			{
				if (logger.IsDebugEnabled)
				{
					logger.Debug("Not evaluating , is in quiet time");
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// One fresh id and timestamp are shared by the event and the new session. The event goes
		/// out before the holder starts the session. The event's reason has the explanatory prefix,
		/// while the holder receives the bare report.
		/// </summary>
		private void startSlowReqDiagnosticSession(long btID, string slowReqReport, com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.AgentBusinessTransaction agentBT, SnapshotCollectionConfig config)
		{
			string diagReason = "Starting Diagnostic Session after series of slow requests for a Business Transaction " + slowReqReport;

			logger.Info("Starting Diagnostic session for slow requests for BT [" + btID + "]");
			long currentTime = com.alvirel.ee.util.clock.ClockUtils.getCurrentTime();
			string newDiagnosticSessionId = createNewDiagnosticSessionId();

			SnapshotServiceHelper.sendSlowDiagSessionEvent(eventHandler, btID, config, diagReason, currentTime, newDiagnosticSessionId);

			diagnosticSessionHolder.startDiagnosticSession(SnapshotPolicy.SLOW_DIAGNOSTIC_SESSION, agentBT, slowReqReport, config, newDiagnosticSessionId);
		}

		/// <summary>
		/// Mirrors the slow case for errors. Here the log line is written after the event is sent
		/// rather than before.
		/// </summary>
		private void startErrorReqDiagnoticSession(long btID, string errorReqReport, com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.AgentBusinessTransaction agentBT, SnapshotCollectionConfig config)
		{
			string diagReason = "Starting Diagnostic Session after series of errors for a Business Transaction " + errorReqReport;
			long currentTime = com.alvirel.ee.util.clock.ClockUtils.getCurrentTime();

			string newDiagnosticSessionId = createNewDiagnosticSessionId();

			SnapshotServiceHelper.sendErrorDiagSessionEvent(this.eventHandler, btID, config, diagReason, currentTime, newDiagnosticSessionId);

			logger.Info("Starting Diagnostic session for erroneous requests for BT [" + btID + "]");
			diagnosticSessionHolder.startDiagnosticSession(SnapshotPolicy.ERROR_DIAGNOSTIC_SESSION, agentBT, errorReqReport, config, newDiagnosticSessionId);
		}

		/// <summary>
		/// Each call returns a new random UUID, so each session started by the scan gets its own
		/// id.
		/// </summary>
		private string createNewDiagnosticSessionId()
		{
			return com.alvirel.ee.util.uuid.UUIDUtils.getRandomUUID();
		}

		/// <summary>
		/// Returns null when the BT has no active session.
		/// </summary>
		public virtual string getDiagnosticSessionId(long btId)
		{
			DiagnosticRequestCaptureSession activeSesion = diagnosticSessionHolder.getActiveSession(btId);
			if (activeSesion != null)
			{
				return activeSesion.getDiagnosticSessionId();
			}
			return null;
		}
	}

}
