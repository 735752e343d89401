/*
 * Decides per transaction whether a diagnostic snapshot is taken, starts and finishes it, and
 * hands finished snapshots and stall reports to the request-segment-data reporter and queue. The
 * constructor stores its collaborators, and configure must run before any snapshot call, because
 * it builds the ordered policy list and the snapshot count tracker that every later method reads.
 * On an originating tier the policies are asked in list order and the first one that triggers
 * names the snapshot. On a continuing tier the incoming context decides. Finishing, stall
 * reporting and bogus snapshots all build segment data through one shared helper that attaches the
 * configured data gatherers.
 */
namespace com.alvirel.ee.agent.appagent.services.snapshot.policy
{
	using System;
	using System.Collections.Generic;

	using AgentKernel = com.alvirel.ee.agent.appagent.kernel.AgentKernel;
	using AgentProperties = com.alvirel.ee.agent.appagent.kernel.AgentProperties;
	using NodeProperty = com.alvirel.ee.agent.appagent.kernel.config.acnp.NodeProperty;
	using NodePropertyListener = com.alvirel.ee.agent.appagent.kernel.config.acnp.NodePropertyListener;
	using AgentDelegateFactory = com.alvirel.ee.agent.appagent.kernel.AgentDelegateFactory;
	using IConfigManager = com.alvirel.ee.agent.appagent.kernel.spi.IConfigManager;
	using IConfigurationChannel = com.alvirel.ee.agent.appagent.kernel.spi.IConfigurationChannel;
	using IServiceConfigListener = com.alvirel.ee.agent.appagent.kernel.nonboot.spi.IServiceConfigListener;
	using IServiceConfigListenerBase = com.alvirel.ee.agent.appagent.kernel.spi.IServiceConfigListenerBase;
	using IServicePropertyListener = com.alvirel.ee.agent.appagent.kernel.spi.IServicePropertyListener;
	using TransactionConfigChannel = com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml.TransactionConfigChannel;
	using AgentDebugEventSender = com.alvirel.ee.agent.debug.AgentDebugEventSender;
	using AgentDebugSnapshotEvent = com.alvirel.ee.agent.debug.events.AgentDebugSnapshotEvent;
	using AgentBusinessTransaction = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.AgentBusinessTransaction;
	using ICurrentRequestContext = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ICurrentRequestContext;
	using ICurrentTransactionContext = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ICurrentTransactionContext;
	using ComponentLink = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ComponentLink;
	using ComponentLinkHelper = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ComponentLinkHelper;
	using RootNode = com.alvirel.ee.agent.appagent.services.snapshot.callstack.RootNode;
	using CallGraphFilteringConfig = com.alvirel.ee.agent.appagent.services.snapshot.callstack.CallGraphFilteringConfig;
	using CallGraphConfigHandler = com.alvirel.ee.agent.appagent.services.snapshot.callstack.CallGraphConfigHandler;
	using IAnalyticsCollector = com.alvirel.ee.agent.appagent.services.analytics.IAnalyticsCollector;
	using ITransactionSnapshotService = com.alvirel.ee.agent.appagent.services.snapshot.nonboot.spi.ITransactionSnapshotService;
	using BTConfigurations = com.alvirel.ee.rest.controller.request.BTConfigurations;
	using IAppAgentConfigurationRequest = com.alvirel.ee.rest.controller.request.spi.IAppAgentConfigurationRequest;
	using SnapshotPolicy = com.alvirel.ee.controller.api.dto.transactionmonitor.SnapshotPolicy;
	using ProcessSnapshotData = com.alvirel.ee.controller.api.dto.transactionmonitor.ProcessSnapshotData;
	using RequestSegmentData = com.alvirel.ee.controller.api.dto.transactionmonitor.RequestSegmentData;
	using RequestUserExperience = com.alvirel.ee.controller.api.dto.transactionmonitor.RequestUserExperience;
	using SnapshotExitCall = com.alvirel.ee.controller.api.dto.transactionmonitor.SnapshotExitCall;
	using NameValuePair = com.alvirel.ee.controller.api.dto.NameValuePair;
	using callstack = com.alvirel.ee.agent.appagent.services.snapshot.callstack;
	using RequestSegmentDataProcessor = com.alvirel.ee.agent.appagent.services.snapshot.rsd.RequestSegmentDataProcessor;
	using RequestSegmentDataQueue = com.alvirel.ee.agent.appagent.services.snapshot.rsd.RequestSegmentDataQueue;
	using RequestSegmentDataReporter = com.alvirel.ee.agent.appagent.services.snapshot.rsd.RequestSegmentDataReporter;
	using DiagnosticSessionSnapshotPolicy = com.alvirel.ee.agent.appagent.services.snapshot.sla.DiagnosticSessionSnapshotPolicy;
	using BusinessTransactionRegistry = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.BusinessTransactionRegistry;
	using AnalyticsConfigState = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.AnalyticsConfigState;
	using DevModeConfig = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.DevModeConfig;
	using CurrentSegmentData = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.CurrentSegmentData;
	using DataGathererConfiguration = com.alvirel.ee.agent.appagent.services.transactionmonitor.config.DataGathererConfiguration;
	using HTTPDataGatherer = com.alvirel.ee.agent.appagent.services.transactionmonitor.diagnostics.userdata.HTTPDataGatherer;
	using WebServiceDataGatherer = com.alvirel.ee.agent.appagent.services.transactionmonitor.diagnostics.userdata.WebServiceDataGatherer;
	using IMatchPointPayload = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.IMatchPointPayload;
	using IRequestDataGatherer = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.IRequestDataGatherer;
	using OtelBridge = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.OtelBridge;
	using RequestCounter = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.RequestCounter;
	using IErrorObject = com.alvirel.ee.agent.appagent.services.transactionmonitor.spi.IErrorObject;
	using ServletRequest = com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request.ServletRequest;
	using SOAPPayload = com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices.SOAPPayload;
	using IAgentScheduledThreadPoolExecutor = com.alvirel.ee.util.spi.IAgentScheduledThreadPoolExecutor;
	using IAgentSchedulerManager = com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager;
	using SensitiveDataScrubber = com.alvirel.ee.agent.util.scrub.SensitiveDataScrubber;
	using ThreadUtil = com.alvirel.ee.agent.util.thread.ThreadUtil;
	using com.alvirel.ee.util.csspecific.collections;
	using EnumHelper = com.alvirel.ee.util.enums.EnumHelper;
	using ClockUtils = com.alvirel.ee.util.clock.ClockUtils;
	using PropertyReader = com.alvirel.ee.util.properties.PropertyReader;
	using CollectionHelper = com.alvirel.ee.util.collections.CollectionHelper;
	using SystemUtilsTranslateable = com.alvirel.ee.util.system.SystemUtilsTranslateable;
	using SystemUtils = com.alvirel.ee.util.system.SystemUtils;

	using AlviRel.Log;

    /// <summary>
    /// Handles snapshot policy and reporting for one agent; the NodeProperty setters below take the
    /// runtime values for sampling style, minimum segment time and call graph consolidation.
    /// </summary>
    [NodePropertyListener(id = "SnapshotPolicyHandler")]
	public class SnapshotPolicyHandler : IServiceConfigListener, IServiceConfigListenerBase
	{
        /// <summary>
        /// Upper bound for processSnapshotsAndSend to wait for in-flight snapshots: 10000 ms of 500
        /// ms sleeps gives at most about 20 polls.
        /// </summary>
        private const long MAX_SHUTDOWN_SNAPSHOT_DELAY_MILLIS = 10000L;
		private static readonly ILogger logger = new LazyLogger("com.alvirel.snapshot.SnapshotPolicyHandler");

		/// <summary>
		/// Read once at class load and used as both thread ID and thread name when a transaction
		/// context has no owner thread.
		/// </summary>
		private static readonly string NOT_ASSIGNED_TO_THREAD_MESSAGE = AgentDelegateFactory.getAgentDelegate().getDefaultMessageForThread();

		/// <summary>
		/// Poll period in milliseconds for the shutdown wait loop.
		/// </summary>
		private const int SLEEP_INTERVAL = 500;

		/// <summary>
		/// Read side of a copy-on-write pair: readers iterate this list without locking, and
		/// writers swap in a fresh copy, so a loop already running keeps the list it started with.
		/// </summary>
		private volatile IList<ISnapshotPolicy> snapshotPolicies;

		/// <summary>
		/// Write side of the pair, and also the lock object; it is only changed under its own lock,
		/// and each change is copied into snapshotPolicies.
		/// </summary>
		private IList<ISnapshotPolicy> snapshotPoliciesMaster;

		/// <summary>
		/// Stays null until configure runs; it is shared with the call graph config handler, the
		/// diagnostic session policy and every call stack sampling start.
		/// </summary>
		private CallGraphFilteringConfig callGraphFilteringConfig;

		/// <summary>
		/// Kept in a field as well as in the policy list, because serviceConfigChanged passes BT
		/// rule diagnostic sessions straight to it.
		/// </summary>
		private DiagnosticSessionSnapshotPolicy diagnosticSessionPolicy;

		private readonly TransactionConfigChannel transactionConfigChannel;

		private readonly IConfigurationChannel configChannel;

		private readonly com.alvirel.ee.agent.appagent.kernel.controller.events.EventHandler eventHandler;

		private readonly IAgentSchedulerManager schedulerManager;

		private readonly IConfigManager configManager;

		private readonly SensitiveDataScrubber scrubber;

		private readonly BusinessTransactionRegistry btRegistry;

		private readonly ThreadLocalManager tlm;

		private readonly AnalyticsConfigState analyticsConfigState;

		private readonly DevModeConfig devModeConfig;

		private readonly RequestSegmentDataReporter rsdReporter;

		private readonly RequestSegmentDataProcessor rsdProcessor;

		private readonly RequestSegmentDataQueue rsdQueue;

		private readonly OtelBridge otelBridge;

		private readonly SnapshotMetricHolder metricHolder;

		/// <summary>
		/// Starts from the same property the setter below is bound to, with true as default;
		/// getSampleScheduler reads it each time a snapshot starts sampling.
		/// </summary>
		private volatile bool coalescedCallStackSampling = SystemUtilsTranslateable.getBooleanProperty("coalesced-cg-generation", true);

		/// <summary>
		/// Volatile because switchSnapshotStyle can replace the tracker while request threads are
		/// reading it; it is null until configure runs.
		/// </summary>
		private volatile callstack.ISnapshotCountTracker snapshotCountTracker;

		/// <summary>
		/// Milliseconds; read by getSnapshotProcessor, where any value above zero selects the
		/// trimming processor.
		/// </summary>
		private volatile int minSegmentTime;

		/// <summary>
		/// Only matters while minSegmentTime is zero or less, since getSnapshotProcessor checks the
		/// trim time first.
		/// </summary>
		private volatile bool enableCallgraphConsolidation = true;

		private readonly string logsDir;

		private readonly ErrorSnapshotPolicyHelper errorSnapshotPolicyHelper;

		public SnapshotPolicyHandler(AgentKernel agentKernel, TransactionConfigChannel transactionConfigChannel, IConfigurationChannel configChannel, com.alvirel.ee.agent.appagent.kernel.controller.events.EventHandler eventHandler, IAgentSchedulerManager schedulerManager, IConfigManager configManager, SensitiveDataScrubber scrubber, BusinessTransactionRegistry btRegistry, ThreadLocalManager tlm, AnalyticsConfigState analyticsConfigState, DevModeConfig devModeConfig, RequestSegmentDataQueue rsdQueue, RequestSegmentDataProcessor rsdProcessor, RequestSegmentDataReporter rsdReporter, SnapshotMetricHolder metricHolder, ErrorSnapshotPolicyHelper errorSnapshotPolicyHelper, OtelBridge otelBridge)
		{
			this.transactionConfigChannel = transactionConfigChannel;
			this.configChannel = configChannel;
			this.eventHandler = eventHandler;
			this.schedulerManager = schedulerManager;
			this.configManager = configManager;
			this.scrubber = scrubber;
			this.btRegistry = btRegistry;
			this.tlm = tlm;
			this.analyticsConfigState = analyticsConfigState;
			this.devModeConfig = devModeConfig;
			this.rsdQueue = rsdQueue;
			this.rsdProcessor = rsdProcessor;
			this.rsdReporter = rsdReporter;
			this.metricHolder = metricHolder;
			this.logsDir = agentKernel.getLogsDir();
			this.errorSnapshotPolicyHelper = errorSnapshotPolicyHelper;
			this.otelBridge = otelBridge;

			// System property default, before any node property update; for example a property
			// value of 20 means segments under 20 ms are candidates for trimming.
			minSegmentTime = SystemUtils.getPropertyAsInt("alvirel.default.minimum.segment.time", 5);

			logger.Info($"Default minimum segment time is {minSegmentTime} milliseconds");

			// Registration comes last, after every field has been assigned.
			configManager.registerConfigPropertyChangeListener(this);
		}

		/// <summary>
		/// Returns null until configure has built the config.
		/// </summary>
		public virtual CallGraphFilteringConfig getCallGraphFilteringConfig()
		{
			return callGraphFilteringConfig;
		}

		public virtual bool isCoalescedCallStackSampling()
		{
			return coalescedCallStackSampling;
		}

		/// <summary>
		/// Routed through switchCallStackSamplingPolicy so that an unchanged value only gets logged
		/// at debug level.
		/// </summary>
		[NodeProperty(key = "coalesced-cg-generation", defaultValue = "true", description = "Sets whether we will use coalesced call stack sampling or individual ones")]
		public virtual void setCoalescedCallStackSampling(bool newValue)
		{
			switchCallStackSamplingPolicy(newValue);
		}

		/// <summary>
		/// Zero or a negative value turns trimming off and lets getSnapshotProcessor fall through
		/// to consolidation.
		/// </summary>
		[NodeProperty(key = "minimum-segment-time", defaultValue = 5, description = "Minimum segment running time to avoid trimming")]
		public virtual void setMinimumSegmentTime(int minimumTimeInMillis)
		{
			minSegmentTime = minimumTimeInMillis;
		}

		[NodeProperty(key = "enable-callgraph-consolidation", defaultValue = "true", description = "Whether to consolidate callgraph across different segments belonging to the same transaction")]
		public virtual void setCallgraphConsolidationEnabled(bool enabled)
		{
			enableCallgraphConsolidation = enabled;
		}

		/// <summary>
		/// Wires up every policy and listener and the snapshot count tracker. Call it once, before
		/// any start or finish method, since those read the tracker and policy list this creates.
		/// </summary>
		public virtual void configure(ITransactionSnapshotService snapshotService, PropertyReader reader)
		{
			// The global scheduler is shared by the occurrence and time sampling policies and the
			// count tracker.
			IAgentScheduledThreadPoolExecutor testThreadPoolExecutor = schedulerManager.getAgentGlobalScheduler();

			// Defaults to 0 when the property is missing; the value becomes the filtering config's
			// sampling interval.
			int callGraphInterval = reader.getIntProperty("sampling-rate", 0, logger);
			string callGraphGranularity = reader.getStringProperty("callgraph-granularity-in-ms", logger);
			string packagesToShow = reader.getStringProperty("show-packages", logger);
			string packagesToDoNotShow = reader.getStringProperty("dont-show-packages", logger);

			// One filtering config instance is shared between the call graph handler, the
			// diagnostic session policy and every call stack sampling start, so later listener
			// updates reach all of them.
			this.callGraphFilteringConfig = new CallGraphFilteringConfig(logsDir, callGraphInterval);
			CallGraphConfigHandler callGraphConfigHandler = new CallGraphConfigHandler(callGraphFilteringConfig, callGraphGranularity, packagesToShow, packagesToDoNotShow);

			OnDemandSnapshotPolicy onDemandSnapshotPolicy = new OnDemandSnapshotPolicy(reader.getStringProperty("on-demand-snapshots", logger), devModeConfig);
			// The on-demand policy listens both to a property and to a config data stream, so it
			// can be updated either way.
			configManager.registerConfigPropertyChangeListener("SnapshotService", "on-demand-snapshots", onDemandSnapshotPolicy);
			configManager.registerConfigDataChangeListener("snapshot-on-demand-configuration", onDemandSnapshotPolicy);
			bool startupSnapshotPolicyEnabled = reader.getBooleanProperty("enable-startup-snapshot-policy", false, logger);
			// Startup snapshots default to disabled, with a window from the maximum of the
			// "seconds-duration-startup-snapshots" property, defaulting to 120 seconds.
			ApplicationStartupPolicy startupPolicy = new ApplicationStartupPolicy(configManager, startupSnapshotPolicyEnabled, reader.getMaxIntProperty("seconds-duration-startup-snapshots", 120, logger));
			configManager.registerConfigPropertyChangeListener("SnapshotService", "enable-startup-snapshot-policy", startupPolicy);

			diagnosticSessionPolicy = new DiagnosticSessionSnapshotPolicy(configManager, btRegistry, callGraphFilteringConfig, eventHandler, schedulerManager.getAgentOutlierEvaluator());
			// The policy's own current limit serves as the default, so a missing property keeps
			// whatever the policy was built with.
			int maxDiagnosticSessions = reader.getIntProperty("max-concurrent-diagnostic-sessions", diagnosticSessionPolicy.getMaxConcurrentDiagnosticSessions(), logger);
			this.diagnosticSessionPolicy.setMaxConcurrentDiagnosticSessions(maxDiagnosticSessions);

			bool policySnapshotsEnabled = reader.getBooleanProperty("enable-policy-snapshots", diagnosticSessionPolicy.isEnablePolicySnapshots(), logger);
			this.diagnosticSessionPolicy.setEnablePolicySnapshots(policySnapshotsEnabled);

			configManager.registerConfigDataChangeListener("callgraph-configuration-service", callGraphConfigHandler);
			// The call graph handler gets changes for these four properties of the snapshot
			// service.
			string[] properties = new string[] {"dont-show-packages", "show-packages", "callgraph-granularity-in-ms", "monitored-app-is-controller"};
			configManager.registerConfigPropertyChangeListener("SnapshotService", properties, callGraphConfigHandler);

			// Feeds serviceConfigChanged, which pushes BT configurations to the policies.
			configManager.registerConfigDataChangeListener("snapshot-configuration", this);

			// register configuration channel for listening to changes in snapshot transmission configuration.
			configManager.registerConfigPropertyChangeListener("SnapshotService", "snapshot-data-request", rsdReporter);

			// List order is priority order: createSnapshotIfNeededForOriginatingTier takes the
			// first policy that triggers. For example, if a transaction is both slow in flight and
			// in a diagnostic session, the slow in-flight policy names the snapshot.
			IList<ISnapshotPolicy> policies = new List<ISnapshotPolicy>();
			policies.Add(new SlowInflightTriggerPolicy());
			policies.Add(diagnosticSessionPolicy);
			policies.Add(startupPolicy);
			policies.Add(onDemandSnapshotPolicy);
			policies.Add(new OccurrenceSamplingSnapshotPolicy(testThreadPoolExecutor));
			policies.Add(new TimeSamplingSnapshotPolicy(configChannel, testThreadPoolExecutor));
			policies.Add(new SnapshotRequestByPartnerPolicy());
			policies.Add(new CrossAppSnapshotPolicy());


			this.snapshotPolicies = policies;
			// Separate copy, so that later additions and removals under lock never change the list
			// readers are iterating.
			this.snapshotPoliciesMaster = new List<ISnapshotPolicy>(policies);

			bool pre3Dot6StyleSnapshots = reader.getBooleanProperty("use-pre-3.6-style-snapshots", false, logger);
			// The delegate picks the tracker type from the style flag; switchSnapshotStyle can
			// replace it later.
			this.snapshotCountTracker = AgentDelegateFactory.getAgentDelegate().createSnapshotCountTracker(testThreadPoolExecutor, rsdReporter, snapshotService, eventHandler.getEventService(), pre3Dot6StyleSnapshots);
			logger.Debug($"Using {(pre3Dot6StyleSnapshots ? "pre" : "post")} 3.6 style snapshots");
			snapshotCountTracker.start();

			// The delegate only receives this handler after the policies and a started tracker
			// exist.
			AgentDelegateFactory.getAgentDelegate().setSnapshotPolicyHandler(this);
		}

		/// <summary>
		/// Applies controller configuration: BT configurations go to every policy, and BT rule
		/// diagnostic sessions go only to the diagnostic session policy, and only when the map is
		/// not empty. Any exception is logged as a warning and not rethrown, so one failing policy
		/// stops the ones after it from being configured.
		/// </summary>
		public virtual void serviceConfigChanged(IAppAgentConfigurationRequest serviceConfigData)
		{
			try
			{
				BTConfigurations policyConfig = serviceConfigData.getBTConfigurations();
				if (policyConfig != null)
				{
					configurePolicies(policyConfig);
				}

				ADMap<long?, ADMap<long?, string[]>> policyFailureSessions = serviceConfigData.getBTRuleDiagnosticSessions();
				if (policyFailureSessions != null && policyFailureSessions.Count > 0)
				{
					diagnosticSessionPolicy.setupPolicyFailureSessions(policyFailureSessions);
				}
			}
			catch (Exception e)
			{
				logger.Warn(e, "Error reading snapshot policy");
			}
		}

		/// <summary>
		/// Iterates the current read list, so a policy added through defineNewPolicy also gets the
		/// configuration.
		/// </summary>
		private void configurePolicies(BTConfigurations policyConfig)
		{
			foreach (ISnapshotPolicy policy in snapshotPolicies)
			{
				policy.configure(policyConfig);
			}
		}

		/// <summary>
		/// Pure check against the tracker; it neither counts nor reserves a snapshot slot.
		/// </summary>
		public virtual bool isWithinGlobalSnapshotLimits(ICurrentTransactionContext context)
		{
			return snapshotCountTracker.isWithinLimits(context);
		}

		/// <summary>
		/// Counts a snapshot and turns the context's snapshot flag on without creating any Snapshot
		/// object. When over the limit, only the flag is cleared and nothing is counted.
		/// </summary>
		public virtual void proxyStartSnapshot(ICurrentTransactionContext transactionContext)
		{
			if (!snapshotCountTracker.isWithinLimits(transactionContext))
			{
				transactionContext.setSnapshotEnabled(false);
				return;
			}
			// intended at capturing the max concurrent count of snapshot.
			snapshotCountTracker.markSnapshotStarted(transactionContext);
			transactionContext.setSnapshotEnabled(true);
		}

		/// <summary>
		/// Entry point for a transaction segment starting on a thread. The global limit gate runs
		/// first; continuing transactions then follow the incoming tier's decision, and originating
		/// ones ask the policies. The context's enabled flag always ends up set, true only when a
		/// snapshot was attached.
		/// </summary>
		public virtual void startSnapshotIfNeeded(ICurrentTransactionContext transactionContext, RootNode rootNode)
		{
			if (!snapshotCountTracker.isWithinLimits(transactionContext))
			{
				transactionContext.setSnapshotEnabled(false);
				logger.Debug($"Snapshots over limit for {transactionContext}");
				return;
			}

			// A continuing transaction never consults the policy list; the upstream tier already
			// made the decision.
			if (transactionContext.isContinuingTransaction())
			{
				startSnapshotIfNeededForContinuingTier(transactionContext, rootNode);
				return;
			}

			// We don't create a snapshot if we are not the originating tier.
			bool createSnapshot = false;

			// Let's see if we want to create/start a snapshot depending on policies
			Snapshot snapshot = createSnapshotIfNeededForOriginatingTier(transactionContext);

			// In effect, true when sampling began or the agent runs on .NET; for example, on .NET
			// with sampling not started the snapshot is still attached but not counted as started.
			bool setup;
			if (snapshot != null)
			{
				bool hasBegunCallstackSampling = snapshot.startCallStackSampling(transactionContext, rootNode, getSampleScheduler(), schedulerManager.getSampleProcessor(), snapshotCountTracker, callGraphFilteringConfig, coalescedCallStackSampling);
				setup = hasBegunCallstackSampling || AgentProperties.getInstance().isDotNet();
// Setup in .NET is always true because continuation doesn't require callstack data to be sent
				createSnapshot = setup;

				if (createSnapshot)
				{
					logger.Debug($"Snapshot started for originating tier for transaction with GUID {transactionContext.getRequestGUID()}");
					transactionContext.setSnapshot(snapshot);
				}

				// Counting is tied to sampling having begun, not to the snapshot being attached,
				// so the two can differ on .NET.
				if (hasBegunCallstackSampling)
				{
					snapshotCountTracker.markSnapshotStarted(transactionContext);
				}
			}
			else
			{
				logger.Trace($"Snapshot has not been created for originating tier for transaction with GUID {transactionContext.getRequestGUID()}");
			}

			transactionContext.setSnapshotEnabled(createSnapshot);
		}

		/// <summary>
		/// Same flow as the two-argument overload for originating tiers, but sampling is seeded
		/// with the request context's initial stack and start timestamp. This overload has no
		/// continuing-tier branch, so the policies are asked even for continuing transactions.
		/// </summary>
		public virtual void startSnapshotIfNeeded(ICurrentTransactionContext transactionContext, ICurrentRequestContext requestContext, RootNode rootNode)
		{
			if (!snapshotCountTracker.isWithinLimits(transactionContext))
			{
				transactionContext.setSnapshotEnabled(false);
				return;
			}
			// Let's see if we want to create/start a snapshot depending on policies

			Snapshot snapshot = createSnapshotIfNeededForOriginatingTier(transactionContext);

			// We don't create a snapshot if we are not the originating tier.
			bool createSnapshot = false;

			if (snapshot != null)
			{
				bool hasBegunCallstackSampling = snapshot.startCallStackSampling(transactionContext, rootNode, getSampleScheduler(), schedulerManager.getSampleProcessor(), snapshotCountTracker, callGraphFilteringConfig, requestContext.getInitialStack(), requestContext.getStartTimeStamp(), coalescedCallStackSampling);
				createSnapshot = hasBegunCallstackSampling || AgentProperties.getInstance().isDotNet();

				if (createSnapshot)
				{ // set snapshot in tranContext so it is available after threads detach
					transactionContext.setSnapshot(snapshot);
					logger.Debug($"Snapshot started for originating tier for transaction with GUID {transactionContext.getRequestGUID()}");
				}
				if (hasBegunCallstackSampling)
				{
					snapshotCountTracker.markSnapshotStarted(transactionContext);
				}
			}
			else
			{
				logger.Trace($"Snapshot has not been created for originating tier for transaction {transactionContext}");
			}

			transactionContext.setSnapshotEnabled(createSnapshot);
		}

		/// <summary>
		/// Decides from the incoming context alone: an already enabled snapshot continues under the
		/// CONTINUING policy name, and otherwise a slow in-flight request gets an
		/// INFLIGHT_SLOW_SESSION snapshot carrying the in-flight message as detail. With neither,
		/// the flag ends up false.
		/// </summary>
		private void startSnapshotIfNeededForContinuingTier(ICurrentTransactionContext transactionContext, RootNode rootNode)
		{
			Snapshot snapshot = null;

			if (transactionContext.isSnapshotEnabled())
			{
				string policyName = EnumHelper.getNameForEnumConstant((int)SnapshotPolicy.CONTINUING, SnapshotPolicy.CONTINUING);
				snapshot = transactionContext.createSnapshot(policyName, null, this);
			}
			else if (transactionContext.isSlowInflightRequest())
			{
				string policyName = EnumHelper.getNameForEnumConstant((int)SnapshotPolicy.INFLIGHT_SLOW_SESSION, SnapshotPolicy.INFLIGHT_SLOW_SESSION);
				snapshot = transactionContext.createSnapshot(policyName, transactionContext.getSlowInflightRequestMessage(), this);
			}

			bool createSnapshot = false;

			if (snapshot != null)
			{
				// The label is decided by the slow in-flight flag, so a request that was both
				// enabled and slow in flight is logged as in-flight even though it took the
				// CONTINUING branch.
				logger.Debug($"Created {(transactionContext.isSlowInflightRequest() ? "in-flight snapshot" : "snapshot")} for continuing transaction with GUID {transactionContext.getRequestGUID()}");
				bool hasBegunCallstackSampling = snapshot.startCallStackSampling(transactionContext, rootNode, getSampleScheduler(), schedulerManager.getSampleProcessor(), snapshotCountTracker, callGraphFilteringConfig, coalescedCallStackSampling);
				createSnapshot = hasBegunCallstackSampling || AgentProperties.getInstance().isDotNet();
				if (createSnapshot)
				{
					// Setup in .NET is always true because continuation doesn't require callstack data to be set
					logger.Debug($"Snapshot started with GUID {snapshot.getSnapshotGUID()} for transaction with GUID {transactionContext.getRequestGUID()}");
					transactionContext.setSnapshot(snapshot);
				}
				if (hasBegunCallstackSampling)
				{
					snapshotCountTracker.markSnapshotStarted(transactionContext);
				}
			}
			else
			{
				logger.Trace($"Snapshot has not been created for transaction {transactionContext}");
			}

			transactionContext.setSnapshotEnabled(createSnapshot);
		}

		/// <summary>
		/// Asks each policy in list order and returns the first triggered snapshot, or null when
		/// none triggers. The transaction's id is passed to every policy as the deep dive id.
		/// </summary>
		private Snapshot createSnapshotIfNeededForOriginatingTier(ICurrentTransactionContext transactionContext)
		{
			long deepDiveId = transactionContext.getTransaction().getId();

			foreach (ISnapshotPolicy policy in snapshotPolicies)
			{
				SnapshotTrigger trigger = policy.startSnapshot(transactionContext, deepDiveId);
				if (trigger.isTriggerSnapshot())
				{
				// The policy's own name is the default label; the trigger can override it below
				// with a different SnapshotPolicy value.
				string policyName = EnumHelper.getName((int)policy.getName().Value, policy.getName());

				SnapshotPolicy? tempVar = trigger.getSnapshotPolicy();
				if (tempVar != null)
				{
					policyName = EnumHelper.getName((int)trigger.getSnapshotPolicy().Value, trigger.getSnapshotPolicy());
				}
				
				// Logs the policy's own name, which can differ from the label used for the
				// snapshot when the trigger overrode it.
				logger.Debug($"Creating snapshot for originating transaction with GUID {transactionContext.getRequestGUID()} with policy {policy.getName()}");

				Snapshot result = transactionContext.createSnapshot(policyName, trigger.getDetail(), this);

				// The diagnostic session GUID and eligibility evaluator travel from the trigger
				// onto the snapshot and may be null when the policy set none.
				result.setDiagnosticSessionGUID(trigger.getDiagnosticSessionID());
				result.setEligibilityEvaluator(trigger.getEligibilityEvaluator());

				return result;
				}
			}

			return null;
		}

		/// <summary>
		/// Gives an errored transaction a snapshot only when it has none yet. The error request
		/// counter is tried first and, thanks to short-circuiting, is only incremented when it
		/// allows; otherwise the once-per-hour helper decides from the first error's id. The
		/// snapshot gets the context's total time immediately.
		/// </summary>
		public virtual void startSnapshotForSampledError(ICurrentTransactionContext transactionContext, long registeredTransactionId)
		{
			long? errorId = getErrorIdFromTransactionContext(transactionContext);
			if (transactionContext.getSnapshot() == null)
			{
				if (RequestCounter.getErrorRequestCounter().canStartThenIncrement(registeredTransactionId) || errorSnapshotPolicyHelper.shouldAllowOncePerHour(errorId))
				{
					string policyName = EnumHelper.getNameForEnumConstant((int)SnapshotPolicy.ERROR_SAMPLING, SnapshotPolicy.ERROR_SAMPLING);
					Snapshot snapshot = transactionContext.createSnapshot(policyName, null, this);

					transactionContext.setSnapshot(snapshot);
					snapshot.setTimeTaken(transactionContext.getTotalTime());
					transactionContext.setSnapshotEnabled(true);

					logger.Debug($"Started snapshot for sampled error for transaction with GUID {transactionContext.getRequestGUID()}");
				}
			}
		}

		/// <summary>
		/// Returns the id of the first error the context holds, or null for a null context, a null
		/// error collection or an empty one.
		/// </summary>
		private long? getErrorIdFromTransactionContext(ICurrentTransactionContext transactionContext)
		{
			if (transactionContext != null && transactionContext.getErrors() != null)
			{
				IEnumerator<IErrorObject> iterator = transactionContext.getErrors().GetEnumerator();
				if (iterator.MoveNext())
				{
					return iterator.Current.getId();
				}
			}
			return null;
		}

		/// <summary>
		/// Finishes the context's snapshot at most once. Error details are copied from the context
		/// before finishing, and the finally block ends the tracker count and marks the snapshot
		/// finished even when finishing throws.
		/// </summary>
		public virtual void finishSnapshotIfNeeded(ICurrentTransactionContext transactionContext)
		{
			Snapshot snapshot = transactionContext.getSnapshot();

			if (snapshot != null && !snapshot.isSnapshotFinished())
			{
				logger.Debug($"Finishing snapshot for transaction with GUID {transactionContext.getRequestGUID()}");
				try
				{
					if (transactionContext.isErrorInTransaction())
					{
						snapshot.setErrorOccurred(true);
						snapshot.setErrorString(transactionContext.getErrorDetail());
					}
					snapshot.finishSnapshot(transactionContext.getTotalTime());
				}
				catch (Exception e)
				{
					logger.Error(e, "Error in finishing snapshot");
				}
				finally
				{
					AgentDelegateFactory.getAgentDelegate().markSnapshotEnded(snapshotCountTracker, transactionContext);
					// needed because we want to the decrement the number of snapshots the first time it is called.
					// and possibly avoid any race condition which may result in encountering the same snapshot again for finishing.
					snapshot.setSnapshotFinished();
				}
			}
		}

		/// <summary>
		/// Segment data is built without a request context, so the HTTP gatherer slot holds the
		/// empty gatherer. The experience is forced to STALL before the shared finish path runs.
		/// </summary>
		public virtual void finishSnapshotForStall(ICurrentTransactionContext transactionContext)
		{
			Snapshot snapshot = transactionContext.getSnapshot();
			if (snapshot != null)
			{
				AgentBusinessTransaction bt = transactionContext.getTransaction();
				CurrentSegmentData segmentData = createCurrentSegmentData(transactionContext, bt, null);
				segmentData.setUserExperience(RequestUserExperience.STALL);
				snapshot.setCurrentSegmentData(segmentData);
				finishSnapshotIfNeeded(transactionContext);
			}
		}

		/// <summary>
		/// Builds a placeholder snapshot and returns it without attaching it to the context or
		/// counting it. Without a previous snapshot it uses the fixed policy text and SLOW; with
		/// one, it takes over the previous policy and, when present, the previous segment's user
		/// experience.
		/// </summary>
		public virtual Snapshot createBogusSnapshot(ICurrentTransactionContext transactionContext, Snapshot previous, string reason)
		{
			logger.Debug($"Creating a bogus snapshot for transaction UUID={transactionContext.getRequestGUID()} REASON={reason}");

			// user experience for normal/bogus snapshot depends on user experience of
			// previous snapshot.

			string policy = "Bogus snapshot created by agent";
			RequestUserExperience? experience = RequestUserExperience.SLOW;
			if (previous != null)
			{
				policy = previous.getPolicy();
				if (previous.getCurrentSegmentData() != null)
				{
					experience = previous.getCurrentSegmentData().getUserExperience();
				}
			}

			Snapshot newSnapshot = new Snapshot(transactionContext, policy, reason, scrubber);
			// create currentSegmentData
			AgentBusinessTransaction bt = transactionContext.getTransaction();
			CurrentSegmentData segmentData = createCurrentSegmentData(transactionContext, bt, null);
			segmentData.setUserExperience(experience);
			newSnapshot.setCurrentSegmentData(segmentData);

			return newSnapshot;
		}

		/// <summary>
		/// Builds a request segment data record for a stalled request and submits it straight to
		/// the reporter, without a Snapshot object. The stack dump is included only when dumpThread
		/// is true, and the record always claims to be first in the call chain.
		/// </summary>
		public virtual void reportStallRSD(ICurrentTransactionContext transactionContext, ICurrentRequestContext requestContext, IConfigurationChannel configChannel, System.Threading.Thread stalledThread, string summary, int timeElapsed, bool dumpThread, long serverStartTime, int timeTakenInMilliSecs)
		{
			// report the activity.
			AgentBusinessTransaction bt = transactionContext.getTransaction();
			RequestSegmentData rsd = new RequestSegmentData();
			// The server start time is adjusted by the config channel's skew handler; the local
			// start time below comes unadjusted from the context.
			rsd.setServerStartTime(configChannel.getSkewHandler().adjustWithSkew(serverStartTime));
			rsd.setTimeTakenInMilliSecs(timeTakenInMilliSecs);
			RequestUserExperience? stallExperience = RequestUserExperience.STALL;
			rsd.setUserExperience(EnumHelper.getName((int)stallExperience.Value, stallExperience));
			rsd.setLocalStartTime(transactionContext.getStartTime());
			rsd.setRequestGUID(transactionContext.getRequestGUID());
			rsd.setDelayedDeepDiveOffSet(timeElapsed);
			rsd.setBusinessTransactionId(bt.getId());
			if (dumpThread)
			{
				rsd.setStallDump(ThreadUtil.getStackSummary(stalledThread));
			}
			rsd.setThreadID(Convert.ToString(ThreadUtil.getThreadId(stalledThread)));
			rsd.setThreadName(ThreadUtil.getName(stalledThread));
			rsd.setSummary(summary);
			// Placeholder empty array, replaced below by the queries of the request data store
			// once the gatherer data has been added.
			rsd.setSnapshotExitCalls(new SnapshotExitCall[0]);
			rsd.setApplicationComponentId(configChannel.getComponentID());
			rsd.setApplicationComponentNodeId(configChannel.getNodeID());
			IList<ComponentLink> componentLinks = transactionContext.getCallerComponentList();
			// The call chain is left unset when there are no caller component links.
			if (componentLinks.Count != 0)
			{
				rsd.setCallChain(ComponentLinkHelper.convertToString(componentLinks));
			}
			rsd.setFirstInChain(true);
			CurrentSegmentData csd = createCurrentSegmentData(transactionContext, bt, requestContext);
			csd.setUserExperience(RequestUserExperience.STALL);
			rsdProcessor.addDataFromGatherers(rsd, csd);

			// set snapshot exit calls explicitly from RDS collected from current segment.
			SnapshotExitCall[] sef = CollectionHelper.collectionToArray(transactionContext.getRequestDataStore().getQueries(), new SnapshotExitCall[0]);
			rsd.setSnapshotExitCalls(sef);

			// set business data from the transaction context
			ADMap<string,string> userData = transactionContext.getUserData();
			// An empty user data map is sent as the shared empty array rather than a converted
			// empty map.
			if (userData.Count == 0)
			{
				rsd.setBusinessData(NameValuePair.EMPTY_NAME_VALUE_PAIR_ARRAY);
			}
			else
			{
				rsd.setBusinessData(NameValuePair.convertMap(userData));
			}

			logger.Debug($"Submitting stall RSD with request GUID [{rsd.getRequestGUID()}] to reporter");
			rsdReporter.submit(rsd);
		}

		/// <summary>
		/// Shared builder for stall, finish and bogus snapshot segment data. Gatherers and user
		/// data are attached first, then async flag, start time, thread, errors, snapshot flag and
		/// experience. The context's experience becomes STALL whenever a stall event message
		/// exists, whatever it was before.
		/// </summary>
		private CurrentSegmentData createCurrentSegmentData(ICurrentTransactionContext currentContext, AgentBusinessTransaction agentBT, ICurrentRequestContext crc)
		{
			// The request GUID comes from a getter that creates it if missing, so building segment
			// data can assign the context a GUID.
			CurrentSegmentData currentSegmentData = new CurrentSegmentData(agentBT, currentContext.getRequestGUIDAndCreateTicIfNotExist(), currentContext.getThresholdCompareResult());

			addDataGatherers(currentContext, crc, agentBT, currentSegmentData);

			currentSegmentData.setAsync(currentContext.isAsync());
			currentSegmentData.setLocalStartTime(currentContext.getStartTime());

			System.Threading.Thread ownerThread = AgentDelegateFactory.getAgentDelegate().getOwnerThread(currentContext);
			// Defaults to the delegate's message when the context has no owner thread; an owner
			// thread replaces both values.
			string threadID = NOT_ASSIGNED_TO_THREAD_MESSAGE;
			string threadName = NOT_ASSIGNED_TO_THREAD_MESSAGE;
			if (ownerThread != null)
			{
				threadID = Convert.ToString(ThreadUtil.getThreadId(ownerThread));
				threadName = ThreadUtil.getName(ownerThread);
			}

			currentSegmentData.setThreadID(threadID);
			currentSegmentData.setThreadName(threadName);

			currentSegmentData.setErrors(currentContext.getErrors());
			currentSegmentData.setSnapshotEnabled(currentContext.isSnapshotEnabled());
			currentSegmentData.setUserExperience(currentContext.getRequestExperience());

			if (currentContext.getStallEventMsg() != null)
			{
				currentSegmentData.setUserExperience(RequestUserExperience.STALL);
			}

			return currentSegmentData;
		}

		/// <summary>
		/// Collects the gatherers for a segment from the BT's data gatherer list. With no gatherer
		/// configuration no gatherer list is set, though user data is still copied. Any exception
		/// is logged and swallowed, which can leave the segment without gatherers or user data.
		/// </summary>
		private void addDataGatherers(ICurrentTransactionContext currentContext, ICurrentRequestContext requestContext, AgentBusinessTransaction agentBT, CurrentSegmentData currentSegmentData)
		{
			List<IRequestDataGatherer> dataGatherers = new List<IRequestDataGatherer>();
			try
			{
				DataGathererConfiguration dataGathererConfiguration = transactionConfigChannel.getDataGathererConfiguration();
				logger.Debug($"DataGathererConfiguration = {dataGathererConfiguration}");
				if (dataGathererConfiguration != null)
				{
					DataGathererConfiguration.GathererList list = dataGathererConfiguration.getGathererList(agentBT.getDataGatherers());
					// The empty HTTP gatherer stands in when there is no request context, so the
					// list always has an HTTP entry whenever a configuration exists.
					HTTPDataGatherer httpDataGatherer = HTTPDataGatherer.EMPTY_HTTP_GATHERER;

					if (requestContext != null)
					{
						ServletRequest servletRequest = requestContext.getServletRequest();
						IAnalyticsCollector analyticsCollector = tlm.heavyDutyExtractOrCreateBTContext().getAnalyticsCollector();

						httpDataGatherer = new HTTPDataGatherer(analyticsConfigState, analyticsCollector, scrubber, currentContext, list.getHttpGatherers(), servletRequest, requestContext.getParamsForStrutsRequest());
					}
					dataGatherers.Add(httpDataGatherer);
					logger.Debug($"HttpDataGatherer = {httpDataGatherer}");
					logger.Debug($"CurrentRequestContext = {requestContext}");
					logger.Debug($"CurrentTransactionContext = {currentContext}");
					if (currentContext != null)
					{
						IMatchPointPayload payload = currentContext.getOwnerMatchPointPayload();
						// Only a SOAP match point payload adds a web service gatherer; other
						// payload types add nothing.
						if (payload is SOAPPayload)
						{
							dataGatherers.Add(new WebServiceDataGatherer((SOAPPayload) payload, scrubber));
						}
					}
					currentSegmentData.setDataGatherers(dataGatherers);
				}
				if (currentContext != null)
				{
					currentSegmentData.setUserData(currentContext.getUserData());
				}
			}
			catch (Exception e)
			{
				logger.Warn(e, "Error adding data gatherer config");
			}
		}

		public virtual void updateAppAgentConfigurationRequest(IAppAgentConfigurationRequest appAgentConfigRequest)
		{
		}

		/// <summary>
		/// Forwards the capacity flag to the current tracker, which applies it in its own limit
		/// checks.
		/// </summary>
		public virtual void setIsCapacityReached(bool value)
		{
			snapshotCountTracker.setIsCapacityReached(value);
		}

		/// <summary>
		/// Stops reporting and clears the tracker's counts; enableSnapshotReporting below
		/// re-enables the reporter and queue without restoring those counts.
		/// </summary>
		public virtual void disableSnapshotReporting()
		{
			rsdReporter.disable();

			snapshotCountTracker.reset();

			rsdQueue.disable();
		}

		public virtual void enableSnapshotReporting()
		{
			rsdReporter.enable();

			rsdQueue.enable();
		}

		/// <summary>
		/// Sends a debug event only when snapshot listeners exist, describing the current thread's
		/// transaction as started or failed to start depending on whether it holds a snapshot. Any
		/// failure is logged, never thrown.
		/// </summary>
		public virtual void sendSnapshotDebugEvent()
		{
			if (AgentDebugEventSender.hasSnapshotListeners)
			{
				try
				{
					ICurrentTransactionContext transactionContext = tlm.heavyDutyExtractOrCreateBTContext().getCurrentTransaction();

					if (transactionContext != null)
					{
						Snapshot snapshot = transactionContext.getSnapshot();
						if (snapshot != null)
						{
							AgentDebugEventSender.getInstance().onEvent(new AgentDebugSnapshotEvent("snapshot_started", snapshotCountTracker.ToString(), transactionContext.isContinuingTransaction() ? "continuing" : "originating", transactionContext.getRequestGUID(), snapshot.getDiagnosticSessionGUID(), transactionContext.getTransaction().toDTO(), snapshot.getPolicy()));
						}
						else
						{
							AgentDebugEventSender.getInstance().onEvent(new AgentDebugSnapshotEvent("snapshot_failed_to_start", snapshotCountTracker.ToString(), transactionContext.isContinuingTransaction() ? "continuing" : "originating", transactionContext.getRequestGUID(), null, transactionContext.getTransaction().toDTO(), null));
						}
					}
				}
				catch (Exception e)
				{
					logger.Error(e, e.ToString());
				}
			}
		}

		public virtual void submit(Snapshot snapshot)
		{
			rsdReporter.submit(snapshot);
		}

		public virtual void submitProcessSnapshot(ProcessSnapshotData snapshot)
		{
			rsdReporter.submit(snapshot);
		}

		/// <summary>
		/// The originating flag tells the tracker which counter to decrement.
		/// </summary>
		public virtual void decrementCounters(bool isOriginatingTxn)
		{
			snapshotCountTracker.markSnapshotEnded(isOriginatingTxn);
		}


		/// <summary>
		/// Replaces the tracker only when the requested style differs from the current tracker's
		/// type; for example, requesting pre-3.6 while a SnapshotCountTracker is active swaps it
		/// for whatever switchStyle returns and starts that tracker. Any other tracker type is left
		/// as it is.
		/// </summary>
		public virtual void switchSnapshotStyle(bool usePre3Dot6StyleSnapshots)
		{
			// if we are switching styles
			if (((usePre3Dot6StyleSnapshots) && (snapshotCountTracker is callstack.SnapshotCountTracker)) || ((!usePre3Dot6StyleSnapshots) && (snapshotCountTracker is callstack.Pre3Dot6SnapshotCountTracker)))
			{
				snapshotCountTracker = snapshotCountTracker.switchStyle();
				snapshotCountTracker.start();
				logger.Info($"Switched snapshots to {(usePre3Dot6StyleSnapshots ? "pre" : "post")} 3.6 style");
			}
		}

		/// <summary>
		/// The new flag takes effect for the next snapshot that starts sampling, through
		/// getSampleScheduler; snapshots already sampling are left as they are.
		/// </summary>
		public virtual void switchCallStackSamplingPolicy(bool coalescedCallStackSampling)
		{
			if (coalescedCallStackSampling != this.coalescedCallStackSampling)
			{
				this.coalescedCallStackSampling = coalescedCallStackSampling;
				logger.Info($"Switched CoalescedCallStackSampling to: {coalescedCallStackSampling}");
			}
			else
			{
				logger.Debug($"Coalesced call stack sampling remained {coalescedCallStackSampling}");
			}
		}

		/// <summary>
		/// This is a plugin point which allows our agent delegate to inject policies.
		/// </summary>
		public virtual void defineNewPolicy(ISnapshotPolicy newPolicy)
		{
			// The new policy goes at the end of the list, so it has the lowest priority for
			// originating snapshots. The read list is swapped for a fresh copy, and lookups
			// already running keep the old one.
			lock (this.snapshotPoliciesMaster)
			{
				this.snapshotPoliciesMaster.Add(newPolicy);
				this.snapshotPolicies = new List<ISnapshotPolicy>(this.snapshotPoliciesMaster);
			}
		}

		/// <summary>
		/// Same as above in its purpose, but to remove a policy.
		/// </summary>
		public virtual void removePolicy(ISnapshotPolicy policy)
		{
			// Removes only the first equal entry, then publishes a fresh copy like
			// defineNewPolicy.
			lock (this.snapshotPoliciesMaster)
			{
				this.snapshotPoliciesMaster.Remove(policy);
				this.snapshotPolicies = new List<ISnapshotPolicy>(this.snapshotPoliciesMaster);
			}
		}

		public virtual bool isDiagSessionActiveForBT(long btID)
		{
			return getIDForDiagSession(btID) != null;
		}

		/// <summary>
		/// Only diagnostic session and on-demand policies can answer; the first non-null session ID
		/// in list order wins, so with the default order a diagnostic session beats an on-demand
		/// one for the same BT. Null means no policy has an active session for that BT.
		/// </summary>
		public virtual string getIDForDiagSession(long btID)
		{
			string diagID = null;


			foreach (ISnapshotPolicy sp in this.snapshotPolicies)
			{
				if (sp is DiagnosticSessionSnapshotPolicy)
				{
					diagID = ((DiagnosticSessionSnapshotPolicy)sp).getDiagnosticSessionId(btID);
				}
				else if (sp is OnDemandSnapshotPolicy)
				{
					diagID = ((OnDemandSnapshotPolicy)sp).getDiagSessionGUIDForBT(btID);
				}

				if (diagID != null)
				{
					break;
				}
			}

			return diagID;
		}

		/// <summary>
		/// Waits during shutdown, polling every 500 ms, until no snapshots are in flight or 10
		/// seconds pass. Anything still in flight is only logged, then the reporter flushes what it
		/// holds. Exceptions from Sleep are swallowed so the loop keeps waiting.
		/// </summary>
		public virtual void processSnapshotsAndSend()
		{
			long timeout = ClockUtils.getCurrentTime() + MAX_SHUTDOWN_SNAPSHOT_DELAY_MILLIS;
			// we wait for up to 10 secs to allow all snapshots finish processing
			while (snapshotCountTracker.getInFlightSnapshotCount() > 0 && timeout > ClockUtils.getCurrentTime())
			{
				try
				{
					System.Threading.Thread.Sleep(SLEEP_INTERVAL);
				}
				catch (Exception)
				{
				}
			}

			int inFlight = snapshotCountTracker.getInFlightSnapshotCount();
			if (inFlight > 0)
			{
				logger.Info($"{inFlight} snapshot(s) still has not finished and will not be reported.");
			}

			rsdReporter.processRemainingSnapshotsAndSend();
		}

		/// <summary>
		/// Adds snapshot to RSD queue </summary>
		/// <param name="snapshot"> the snaphsot
		/// @return </param>
		public virtual bool addSnapshotInRSDQueue(Snapshot snapshot)
		{
			// Returns the queue's own add result.
			return rsdQueue.add(snapshot);
		}

		/// <summary>
		/// The coalescable scheduler is used while coalesced sampling is on, otherwise the
		/// individual sampler.
		/// </summary>
		private IAgentScheduledThreadPoolExecutor getSampleScheduler()
		{
			return coalescedCallStackSampling ? schedulerManager.getCoalescableScheduler() : schedulerManager.getSampler();
		}

		public virtual SensitiveDataScrubber getSensitiveDataScrubber()
		{
			return scrubber;
		}

		/// <summary>
		/// Chooses how a snapshot cluster is processed. A positive minimum segment time picks
		/// trimming whatever the consolidation flag says; for example, with 5 ms the trimmer is
		/// returned. With 0 and consolidation on, the consolidator is returned, and with both off
		/// the result is null.
		/// </summary>
		public virtual SnapshotCluster.Processor getSnapshotProcessor()
		{

			// The volatile field is read once, so the check and the constructor argument see the
			// same value.
			var minimumTimeToTrim = minSegmentTime;
			if (minimumTimeToTrim > 0)
			{
				return new SnapshotTrimmerAndFixer(metricHolder, minimumTimeToTrim);
			}
			else if (enableCallgraphConsolidation)
			{
				return new SnapshotCallGraphConsolidator(metricHolder);
			}

			return null;
        }

		/// <summary>
		/// Snapshot processing runs on the same global scheduler that configure passes to the
		/// sampling policies and the count tracker.
		/// </summary>
		public virtual IAgentScheduledThreadPoolExecutor getSnapshotProcessingScheduler()
		{
			return schedulerManager.getAgentGlobalScheduler();
		}

		public virtual OtelBridge getOtelBridge()
		{
			return otelBridge;
		}
	}
}
