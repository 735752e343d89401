/*
 * Holds the tunable limits and switches for transaction snapshots. Snapshot lifecycle calls go to
 * a SnapshotPolicyHandler, and class-identification lookups go to a ClassIdentificationCache.
 * Limits are loaded by configure and updated at runtime through servicePropertyChanged. Other
 * components read them through getters, several of them static and so shared by every instance.
 * start uses the configured pool sizes and concurrency limits to build two bounded scheduler
 * pools, and allServicesStarted registers an info provider MBean. A dev-mode observer lifts a
 * group of static sampling limits while saving the old values and puts them back when dev mode
 * ends; configuration changes finish by notifying registered property-change observers.
 */
using AlviRel.Log;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.kernel.config;
using com.alvirel.ee.agent.appagent.kernel.config.acnp;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.kernel.spi.data;
using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.agent.appagent.services.bciengine.spi.filters;
using com.alvirel.ee.agent.appagent.services.bciengine.spi.filters.complex.identification;
using com.alvirel.ee.agent.appagent.services.jmxservice;
using com.alvirel.ee.agent.appagent.services.snapshot;
using com.alvirel.ee.agent.appagent.services.snapshot.callstack;
using com.alvirel.ee.agent.appagent.services.snapshot.classidentification;
using com.alvirel.ee.agent.appagent.services.snapshot.interceptor;
using com.alvirel.ee.agent.appagent.services.snapshot.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.snapshot.spi;
using com.alvirel.ee.agent.appagent.services.snapshot.policy;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.agent.commonservices;
using com.alvirel.ee.agent.commonservices.eventgeneration;
using com.alvirel.ee.agent.configuration.spi;
using com.alvirel.ee.agent.util;
using com.alvirel.ee.agent.util.resource;
using com.alvirel.ee.agent.util.transactionmonitor;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.collections.bounded;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.mutable;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.util.properties;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.system;
using System;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Threading;
using EnumHelper = com.alvirel.ee.util.enums.EnumHelper;

namespace com.alvirel.ee.agent.appagent.services.snapshot {
	/// <summary>
	/// Instance fields start at the defaults below and are overwritten by configure. They are
	/// volatile so that threads reading them without a lock see the latest written value.
	/// </summary>
	public class TransactionSnapshotService : TransactionSnapshotProperty, ITransactionSnapshotService, IShutdownHook, IServicePropertyListener, Observer {
		/// <summary>
		/// Name of a system property that start parses as an integer to override the pool bound it
		/// would otherwise compute.
		/// </summary>
		private const string DEVONLY_SNAPSHOT_MAXALLOWED = "alvirel.agent.internal.devonly.snapshot.maxallowed";
		private const string DISABLED = "disabled";
		private const string ENABLED = "enabled";
		private readonly IBCIEngineService bciEngineService;
		private readonly IAgentSchedulerManager schedulerManager;
		private readonly AgentKernel kernel;
		private readonly ClassIdentificationCache identificationCache;
		private readonly IMBeanRegistrationManager mBeanRegistrationManager;
		private readonly TransactionSnapshotServiceConfig tssc;
		/// <summary>
		/// Kept as a mutable holder so getDelayBeforeSamplingStartsMins hands out the same object;
		/// configure and servicePropertyChanged call set on it rather than replacing it.
		/// </summary>
		private readonly IAgentAtomicInteger delayBeforeSamplingStartsMins = new AgentAtomicIntegerImpl(0);
		/// <summary>
		/// Stored as the ordinal of a Config3WayValue, not as the enum. isAgentFilteringEnabled and
		/// both parsing paths index the enum's value array with this number to get the current
		/// setting back.
		/// </summary>
		private volatile int agentFilteringEnabled = EnumHelper.getOrdinal((int)DEFAULT_AGENT_FILTERING_ENABLED.Value);
		private volatile bool adaptiveCallSampling = false;
		private volatile bool captureSpringBeanNames = true;
		private volatile bool enableContentionTracking = true;
		private volatile bool enableInfoPointDataInSnapshots = false;
		private volatile bool enableSampleForSavedExitCalls = false;
        private volatile bool infoProviderMBeanDisabled = false;
        private volatile bool infoProviderDetailMode = false;
        private volatile bool shouldMonitorLeak = false;
		private volatile bool shouldOptimizeCustomActivityHandOffCallForSampling = true;
		private volatile int adaptiveSamplingSnapshotThreshold = 200;
		private volatile int callSampleProcessorInterval = 20;
		private volatile int callSampleProcessorThreadPoolSize = 1;
		private volatile int callSamplerThreadPoolSize = 2;
		private volatile int callStackSamplerLockTimeout = 500;
		private volatile int callStackSamplerTryLockBoundMicroSec = 500;
		private volatile int maxCallElementsPerSnapshot = 5000;
		private volatile int maxCallSampleQueueLength = 100;
		private volatile int maxConcurrentSnapshots = 20;
		private volatile int maxContinuingSnapshotsPerMinute = 200;
		private volatile int maxContinuingConcurrentSnapshots = 100;
		private volatile int maxCustomActivityHandOffs = 200;
		private volatile int maxExitCalls = 2000;
		private volatile int maxForcedSnapshotsPerMinute = 100;
		private volatile int maxJDBCCallsPerSnapshot = 500;
		private volatile int maxJDBCCallSamplesPerCallgraph = 100;
		private volatile int maxNestedAsyncCallsInsideCustomExits = 10;
		private volatile int maxOriginatingConcurrentSnapshots = 5;
		private volatile int maxOriginatingSnapshotsPerMinute = 20;
		private volatile int maxSnapshotHoldTimeInMs = 1800000;
		private volatile int maxThreadPoolQueueSize = 100;
		/// <summary>
		/// No initializer, so this threshold is 0 until configure or a runtime change sets it.
		/// </summary>
		private volatile int minDurationForCustomActivityHandOffCallSample;
		private volatile int minDurationForExitCallSave = 50;
		private volatile int minJdbcSummaryCount = 10;
		/// <summary>
		/// Also starts at 0 until configured, unlike minJdbcSummaryCount, which starts at 10.
		/// </summary>
		private volatile int minJdbcSummaryTime;
		/// <summary>
		/// Assigned only in allServicesStarted, and only when the MBean is not disabled, so it can
		/// stay null. servicePropertyChanged checks for null before pushing detail-mode changes to
		/// it.
		/// </summary>
		private ISnapshotInfoProvider infoProvider;
		/// <summary>
		/// Raw property map captured in configure and later handed to the loop-report interceptors
		/// in start, so start depends on configure having run first.
		/// </summary>
		private ADMap<string, string> serviceProperties;
		private static readonly ILogger logger = new LazyLogger("com.alvirel.snapshot.TransactionSnapshotService");
		private SnapshotPolicyHandler snapshotPolicyhandler;
		/// <summary>
		/// Static, so observers added through registerPropertyChangeObserver are shared by all
		/// instances and are told about changes made through any of them.
		/// </summary>
		private static readonly Observable propertyChangeObservable = new PropertyChangeObservable();
		/// <summary>
		/// The static limits from here down are read through static getters without an instance.
		/// The dev-mode code saves and overrides maxErrorSnapshotsPerMinute,
		/// minDurationForJDBCCallSample, both sample rates and extendedCpuTimeCaptureEnabled.
		/// </summary>
		private static volatile IAgentAtomicInteger maxErrorSnapshotsPerMinute = new AgentAtomicIntegerImpl(5);
		private static volatile IAgentAtomicInteger maxErrorTracesPerMinute = new AgentAtomicIntegerImpl(50);
		private static volatile IAgentAtomicInteger maxSnapshotsPerIdPerMinute = new AgentAtomicIntegerImpl(20);
		private static volatile IAgentAtomicInteger maxSnapshotsPerMinute = new AgentAtomicIntegerImpl(20);
		private static volatile bool captureQueryParam = true;
		private static volatile bool extendedCpuTimeCaptureEnabled = false;
		private static volatile int maxSamplesPerHalfSecond = 100;
		private static volatile int maxSamplesPerMinute = 6000;
		/// <summary>
		/// The default 10 also acts as a marker: getAppropriateMinDurationForJDBCCallSample treats
		/// exactly 10 as not overridden and asks the policy configuration instead.
		/// </summary>
		private static volatile int minDurationForJDBCCallSample = 10;
		/// <summary>
		/// Non-null only between entering and leaving dev mode. During that time, runtime changes
		/// to the saved limits are written here instead of to the live fields, so they take effect
		/// when restore runs.
		/// </summary>
		private volatile SavedSnapshotConstraints savedSnapshotConstraints;
        /// <summary>
        /// Only stores collaborators and reads no configuration. Registering with devModeConfig
        /// makes update run whenever the dev-mode setting changes.
        /// </summary>
        public TransactionSnapshotService(IBCIEngineService bciEngineService, IAgentSchedulerManager schedulerManager, AgentKernel kernel, IMBeanRegistrationManager mBeanRegistrationManager, TransactionSnapshotServiceConfig tssc, DevModeConfig devModeConfig, SnapshotPolicyHandler snapshotPolicyHandler) {
			this.bciEngineService = bciEngineService;
			this.schedulerManager = schedulerManager;
			this.kernel = kernel;
			// Identification rules and class mappings added later through this service are all
			// kept in this cache. The cache is built around the BCI engine's transformation rule
			// engine.
			this.identificationCache = new ClassIdentificationCache(bciEngineService.geTransformationRuleEngine());
			this.mBeanRegistrationManager = mBeanRegistrationManager;
			this.tssc = tssc;
			this.snapshotPolicyhandler = snapshotPolicyHandler;

			devModeConfig.registerDevModeChangeObserver(this);
		}

		public virtual string getName() {
			return "SnapshotService";
		}

		/// <summary>
		/// Subscribes this object to runtime changes of the listed keys under the service name
		/// SnapshotService; those changes arrive in servicePropertyChanged. The 128 is only the
		/// initial capacity of the set. The second call registers the same object without a key
		/// list.
		/// </summary>
		public virtual void setServiceContext(IServiceContext serviceContext) {
			ADHashSet<string> set = new ADHashSet<string>(128);
			set.add(MAX_CONCURRENT_SNAPSHOTS);
			set.add(MAX_SNAPSHOTS_PER_MINUTE);
			set.add(MAX_SNAPSHOTS_PER_ID_PER_MINUTE);
			set.add(MAX_ERROR_SNAPSHOTS_PER_MINUTE);
			set.add(MAX_ERROR_TRACES_PER_MINUTE);
			set.add(MAX_ORIGINATING_CONCURRENT_SNAPSHOTS);
			set.add(MAX_ORIGINATING_SNAPSHOTS_PER_MINUTE);
			set.add(MAX_FORCED_SNAPSHOTS_PER_MINUTE);
			set.add(MAX_JDBC_CALL_SAMPLES_PER_CALLGRAPH);
			set.add(MAX_CALLSAMPLE_QUEUE_LENGTH);
			set.add(CALLSAMPLE_THREADPOOL_SIZE);
			set.add(CALLSAMPLE_PROCESSOR_THREADPOOL_SIZE);
			set.add(CALLSAMPLE_PROCESSOR_INTERVAL);
			set.add(ADAPTIVE_CALL_SAMPLING);
			set.add(MAX_EXIT_CALLS);
			set.add(MIN_JDBC_SUMMARY_TIME);
			set.add(MIN_JDBC_SUMMARY_COUNT);
			set.add(ADAPTIVE_SAMPLING_SNAPSHOT_THRESHOLD);
			set.add(MAX_CALL_ELEMENTS_PER_SNAPSHOT);
			set.add(MAX_SNAPSHOT_HOLD_TIME_IN_MS);
			set.add(ENABLE_SAMPLE_FOR_SAVED_EXIT_CALLS);
			set.add(ENABLE_INFO_POINT_DATA_IN_SNAPSHOTS);
			set.add(ENABLE_THREAD_CONTENTION_MONITORING);
			set.add(AGENT_FILTERING_ENABLED);
			set.add(DELAY_BEFORE_SAMPLING_STARTS_MINS);
			set.add(MAX_CONTINUING_CONCURRENT_SNAPSHOTS);
			set.add(MAX_CONTINUING_SNAPSHOTS_PER_MINUTE);
			set.add(MAX_SAMPLES_PER_HALF_SECOND);
			set.add(MAX_SAMPLES_PER_MINUTE);
			set.add(MAX_CUSTOM_ACTIVITY_HANDOFFS);
			set.add(USE_PRE_3_DOT_6_STYLE_SNAPSHOTS);
			set.add(EXTENDED_CPU_TIME_CAPTURE_ENABLED);
			set.add(CAPTURE_SPRING_BEAN_NAMES);
			set.add(MAX_NESTED_ASYNC_CALLS_INSIDE_CUSTOM_EXITS);
			set.add(SHOULD_MONITOR_LEAK);
			set.add(MAX_THREAD_POOL_QUEUE_SIZE);
			set.add(CAPTURE_QUERY_PARAM);
			set.add(CALL_STACK_SAMPLER_TRY_LOCK_BOUND_MICRO_SEC);
			set.add(ENABLE_CONTENTION_TRACKING);
			set.add(INFO_PROVIDER_DETAIL_MODE);
			set.add(CALL_STACK_SAMPLER_LOCK_TIMEOUT);
			kernel.getConfigManager().registerConfigPropertyChangeListener("SnapshotService", set, this);
			kernel.getConfigManager().registerConfigPropertyChangeListener(this);
		}

		/// <summary>
		/// Reads each limit from the service properties, passing the field's current value as the
		/// fallback, so an absent key keeps the default declared above. tssc and the policy handler
		/// are configured first from the same reader. The method ends by starting object monitoring
		/// if it is enabled and notifying property-change observers. start reads the pool sizes,
		/// concurrency limits and serviceProperties set here.
		/// </summary>
		public virtual void configure(IServiceConfig serviceConfig) {
			serviceProperties = serviceConfig.getConfigProperties();
			PropertyReader propertyReader = new PropertyReader(serviceProperties);
			tssc.configure(propertyReader);
			snapshotPolicyhandler.configure(this, propertyReader);
			maxConcurrentSnapshots = propertyReader.getIntProperty(MAX_CONCURRENT_SNAPSHOTS, maxConcurrentSnapshots, logger);
			maxSnapshotsPerMinute.set(propertyReader.getIntProperty(MAX_SNAPSHOTS_PER_MINUTE, maxSnapshotsPerMinute.get(), logger));
			maxSnapshotsPerIdPerMinute.set(propertyReader.getIntProperty(MAX_SNAPSHOTS_PER_ID_PER_MINUTE, maxSnapshotsPerIdPerMinute.get(), logger));
			maxErrorSnapshotsPerMinute.set(propertyReader.getIntProperty(MAX_ERROR_SNAPSHOTS_PER_MINUTE, maxErrorSnapshotsPerMinute.get(), logger));
			maxErrorTracesPerMinute.set(propertyReader.getIntProperty(MAX_ERROR_TRACES_PER_MINUTE, maxErrorTracesPerMinute.get(), logger));
			maxOriginatingConcurrentSnapshots = propertyReader.getIntProperty(MAX_ORIGINATING_CONCURRENT_SNAPSHOTS, maxOriginatingConcurrentSnapshots, logger);
			maxContinuingConcurrentSnapshots = propertyReader.getIntProperty(MAX_CONTINUING_CONCURRENT_SNAPSHOTS, maxContinuingConcurrentSnapshots, logger);
			maxContinuingSnapshotsPerMinute = propertyReader.getIntProperty(MAX_CONTINUING_SNAPSHOTS_PER_MINUTE, maxContinuingSnapshotsPerMinute, logger);
			maxOriginatingSnapshotsPerMinute = propertyReader.getIntProperty(MAX_ORIGINATING_SNAPSHOTS_PER_MINUTE, maxOriginatingSnapshotsPerMinute, logger);
			maxForcedSnapshotsPerMinute = propertyReader.getIntProperty(MAX_FORCED_SNAPSHOTS_PER_MINUTE, maxForcedSnapshotsPerMinute, logger);
			maxSamplesPerHalfSecond = propertyReader.getIntProperty(MAX_SAMPLES_PER_HALF_SECOND, maxSamplesPerHalfSecond, logger);
			maxSamplesPerMinute = propertyReader.getIntProperty(MAX_SAMPLES_PER_MINUTE, maxSamplesPerMinute, logger);
			maxJDBCCallsPerSnapshot = propertyReader.getIntProperty(MAX_JDBC_CALLS_PER_SNAPSHOT, maxJDBCCallsPerSnapshot, logger);
			maxJDBCCallSamplesPerCallgraph = propertyReader.getIntProperty(MAX_JDBC_CALL_SAMPLES_PER_CALLGRAPH, maxJDBCCallSamplesPerCallgraph, logger);
			maxCallSampleQueueLength = propertyReader.getIntProperty(MAX_CALLSAMPLE_QUEUE_LENGTH, maxCallSampleQueueLength, logger);
			minDurationForJDBCCallSample = propertyReader.getIntProperty(MIN_DURATION_FOR_JDBC_CALL_SAMPLE, minDurationForJDBCCallSample, logger);
			minDurationForExitCallSave = propertyReader.getIntProperty(MIN_DURATION_FOR_EXIT_CALL_SAVE, minDurationForExitCallSave, logger);
			maxExitCalls = propertyReader.getIntProperty(MAX_EXIT_CALLS, maxExitCalls, logger);
			maxCustomActivityHandOffs = propertyReader.getIntProperty(MAX_CUSTOM_ACTIVITY_HANDOFFS, maxCustomActivityHandOffs, logger);
			minDurationForCustomActivityHandOffCallSample = propertyReader.getIntProperty(MIN_DURATION_FOR_CUSTOM_ACTIVITY_HAND_OFF_CALL_SAMPLE, minDurationForCustomActivityHandOffCallSample, logger);
			shouldOptimizeCustomActivityHandOffCallForSampling = propertyReader.getBooleanProperty(SHOULD_OPTIMIZE_CUSTOM_ACTIVITY_HAND_OFF_CALL_FOR_SAMPLING, shouldOptimizeCustomActivityHandOffCallForSampling, logger);
			callSamplerThreadPoolSize = propertyReader.getIntProperty(CALLSAMPLE_THREADPOOL_SIZE, callSamplerThreadPoolSize, logger);
			callSampleProcessorThreadPoolSize = propertyReader.getIntProperty(CALLSAMPLE_PROCESSOR_THREADPOOL_SIZE, callSampleProcessorThreadPoolSize, logger);
			callSampleProcessorInterval = propertyReader.getIntProperty(CALLSAMPLE_PROCESSOR_INTERVAL, callSampleProcessorInterval, logger);
			adaptiveCallSampling = propertyReader.getBooleanProperty(ADAPTIVE_CALL_SAMPLING, adaptiveCallSampling, logger);
			extendedCpuTimeCaptureEnabled = propertyReader.getBooleanProperty(EXTENDED_CPU_TIME_CAPTURE_ENABLED, extendedCpuTimeCaptureEnabled, logger);
			// Reads the key as text and maps it to a Config3WayValue. The current setting,
			// recovered by indexing the enum values with the stored ordinal, is the fallback. Only
			// the ordinal of the result is stored.
			agentFilteringEnabled = EnumHelper.getOrdinal((int)TransactionSnapshotPropertyHelper.get3WayConfigValue(propertyReader.getStringProperty(AGENT_FILTERING_ENABLED, logger), EnumHelper.getValues<Config3WayValue>(typeof(Config3WayValue))[agentFilteringEnabled]).Value);
			minJdbcSummaryTime = propertyReader.getIntProperty(MIN_JDBC_SUMMARY_TIME, minJdbcSummaryTime, logger);
			minJdbcSummaryCount = propertyReader.getIntProperty(MIN_JDBC_SUMMARY_COUNT, minJdbcSummaryCount, logger);
			adaptiveSamplingSnapshotThreshold = propertyReader.getIntProperty(ADAPTIVE_SAMPLING_SNAPSHOT_THRESHOLD, adaptiveSamplingSnapshotThreshold, logger);
			maxCallElementsPerSnapshot = propertyReader.getIntProperty(MAX_CALL_ELEMENTS_PER_SNAPSHOT, maxCallElementsPerSnapshot, logger);
			maxSnapshotHoldTimeInMs = propertyReader.getIntProperty(MAX_SNAPSHOT_HOLD_TIME_IN_MS, maxSnapshotHoldTimeInMs, logger);
			enableSampleForSavedExitCalls = propertyReader.getBooleanProperty(ENABLE_SAMPLE_FOR_SAVED_EXIT_CALLS, enableSampleForSavedExitCalls, logger);
			enableInfoPointDataInSnapshots = propertyReader.getBooleanProperty(ENABLE_INFO_POINT_DATA_IN_SNAPSHOTS, enableInfoPointDataInSnapshots, logger);
			captureSpringBeanNames = propertyReader.getBooleanProperty(CAPTURE_SPRING_BEAN_NAMES, captureSpringBeanNames, logger);
			// Passes null as the default, so an absent key gives null;
			// handleThreadContentionProperty acts only on non-empty values.
			String stringProperty = propertyReader.getStringProperty(ENABLE_THREAD_CONTENTION_MONITORING, null, logger);
			handleThreadContentionProperty(stringProperty);
			delayBeforeSamplingStartsMins.set(propertyReader.getIntProperty(DELAY_BEFORE_SAMPLING_STARTS_MINS, delayBeforeSamplingStartsMins.get(), logger));
			maxThreadPoolQueueSize = propertyReader.getIntProperty(MAX_THREAD_POOL_QUEUE_SIZE, maxThreadPoolQueueSize, logger);
			captureQueryParam = propertyReader.getBooleanProperty(CAPTURE_QUERY_PARAM, captureQueryParam, logger);
			shouldMonitorLeak = propertyReader.getBooleanProperty(SHOULD_MONITOR_LEAK, shouldMonitorLeak, logger);
			logger.Info($"Agent object monitoring is {(shouldMonitorLeak ? ENABLED : DISABLED)}");
			callStackSamplerTryLockBoundMicroSec = propertyReader.getIntProperty(CALL_STACK_SAMPLER_TRY_LOCK_BOUND_MICRO_SEC, callStackSamplerTryLockBoundMicroSec, logger);
			logger.Info($"CallStackSampler TryLock bounds in Micro Sec: {callStackSamplerTryLockBoundMicroSec}");
			infoProviderMBeanDisabled = propertyReader.getBooleanProperty(INFO_PROVIDER_MBEAN_DISABLED, infoProviderMBeanDisabled, logger);
			infoProviderDetailMode = propertyReader.getBooleanProperty(INFO_PROVIDER_DETAIL_MODE, infoProviderDetailMode, logger);
			callStackSamplerLockTimeout = propertyReader.getIntProperty(CALL_STACK_SAMPLER_LOCK_TIMEOUT, callStackSamplerLockTimeout, logger);
            enableContentionTracking = propertyReader.getBooleanProperty(ENABLE_CONTENTION_TRACKING, enableContentionTracking, logger);
            // The contention flag is pushed into CoalescedCallStackSampler as its own state, so it
            // is set here and again in servicePropertyChanged whenever the property changes.
            CoalescedCallStackSampler.setContentionTracking(enableContentionTracking);
            logger.Info($"Enable-Contention-Tracking property set to: {enableContentionTracking}");
            // A false value does not call stopMonitoring here; only servicePropertyChanged stops
            // monitoring, and only when the flag changes from true to false.
            if (shouldMonitorLeak) {
				ObjectMonitor.getInstance().startMonitoring();
			}
			// Every configure run notifies observers, whether or not any value actually changed.
			propertyChangeObservable.notifyObservers();
		}

		/// <summary>
		/// Applies a thread-contention monitoring value only when the text is non-empty, with
		/// unparsable text read as false. The thread management provider is switched only if its
		/// current state differs. For example, "true" when monitoring is already enabled just logs
		/// "Is already set." and calls nothing.
		/// </summary>
		protected internal virtual void handleThreadContentionProperty(string threadContentionMonitoringValue) {
			if (StringOperations.isNotEmpty(threadContentionMonitoringValue)) {
				bool enable = StringOperations.safeParseBoolean(threadContentionMonitoringValue, false);
				if (ThreadManagementBeanProviderFactory.getThreadManagementBeanProvider().isThreadContentionMonitoringEnabled() != enable) {
					logger.Info($"Setting value for Thread Contention Monitoring: {enable}");
					ThreadManagementBeanProviderFactory.getThreadManagementBeanProvider().enableThreadContentionMonitoring(enable);
				} else {
					logger.Info($"Ignoring value for Thread Contention Monitoring: {enable}. Is already set.");
				}
			}
		}

		/// <summary>
		/// Builds two bounded scheduler pools, one for the call sampler and one for the sample
		/// processor, each with its own custom action for when the bound is exceeded. It then
		/// installs the loop-reporting interceptors. Thread counts are read from the fields at this
		/// moment; later runtime changes to those fields do not resize the pools here.
		/// </summary>
		public virtual void start() {
			string property = SystemUtils.getProperty(DEVONLY_SNAPSHOT_MAXALLOWED);
			// The bound is 1.2 times the combined continuing and originating concurrent snapshot
			// limits, truncated to int. With the defaults, (100 + 5) * 1.2 = 126.
			int computedCapacity = (int)((double)(maxContinuingConcurrentSnapshots + maxOriginatingConcurrentSnapshots) * 1.2);

			// A parsable value in the dev-only system property replaces the computed bound;
			// computedCapacity is the fallback value passed to the parser.
			int capacity = StringOperations.safeParseInteger(property, computedCapacity);

			IAgentScheduledExecutorService agentGlobalScheduler = schedulerManager.getAgentGlobalScheduler();
			if (logger.IsDebugEnabled) {
				// The message uses the system-property wording whenever the property is present at
				// all, and otherwise reports the capacity cap.
				String message = property != null ? "System property: 'alvirel.agent.internal.devonly.snapshot.maxallowed' is set to " + capacity : "Snapshot service scheduler is cap at " + capacity;
				logger.Debug(message);
			}
			IEventGenerationService eventService = kernel.getLifeCycleManager().getEventHandler().getEventService();
			// Each pool gets its own action instance, named so the two can be told apart. Both
			// actions receive the global scheduler, the event service, the config manager and this
			// service.
			TransactionSnapshotCustomAction ss = new TransactionSnapshotCustomAction("Snapshot Sampler Custom Action", agentGlobalScheduler, eventService, kernel.getConfigManager(), this);
			TransactionSnapshotCustomAction samplingProcessor = new TransactionSnapshotCustomAction("Snapshot Sample Processor Custom Action", agentGlobalScheduler, eventService, kernel.getConfigManager(), this);
			// Both pools share the same capacity and use CALL_ACTION_IF_BOUND_EXCEEDED, so going
			// over the bound runs the matching custom action.
			schedulerManager.initSnapshotServiceSamplerPool(callSamplerThreadPoolSize, capacity, BoundsPolicy.CALL_ACTION_IF_BOUND_EXCEEDED, ss, logger);
			schedulerManager.initSnapshotServiceSampleProcessorPool(callSampleProcessorThreadPoolSize, capacity, BoundsPolicy.CALL_ACTION_IF_BOUND_EXCEEDED, samplingProcessor, logger);
			LoopReportDelegate loopDelegate = new LoopReportDelegate();
			loopDelegate.addLoopReportingInterceptors(bciEngineService, serviceProperties);
		}

		/// <summary>
		/// Registers the info provider MBean unless configure read the disabling property as true.
		/// The detail mode is applied before registration. If registration throws, the error is
		/// logged and the provider is still stored in infoProvider.
		/// </summary>
		public virtual void allServicesStarted() {
			if (!infoProviderMBeanDisabled) {
				var snapshotInfoProvider = new SnapshotInfoProvider(this, logger);
				snapshotInfoProvider.setDetailMode(infoProviderDetailMode);
				try {
					mBeanRegistrationManager.registerMBean(snapshotInfoProvider, snapshotInfoProvider.getObjectName());
				} catch (Exception exc) {
					logger.Error(exc, "TSS unable to register SnapshotInfoProvider");
				}
				infoProvider = snapshotInfoProvider;
			}
		}

		public virtual void stop() {
		}

		/// <summary>
		/// Taken from the policy handler's call graph filtering configuration, not from a field of
		/// this service.
		/// </summary>
		public virtual bool showRawSQL() {
			return snapshotPolicyhandler.getCallGraphFilteringConfig().getShowRawSQL();
		}

		/// <summary>
		/// Component lookups by class name are answered by the identification cache filled through
		/// the register and add methods below.
		/// </summary>
		public virtual CallIdentificationData resolveCall(string className) {
			return identificationCache.getComponentName(className);
		}

		/// <summary>
		/// The lifecycle methods from here on forward to the policy handler, which decides whether
		/// a snapshot starts, continues or finishes. This class only adds error logging around some
		/// of them.
		/// </summary>
		public virtual void proxyStartSnapshot(ICurrentTransactionContext transactionContext) {
			snapshotPolicyhandler.proxyStartSnapshot(transactionContext);
		}

		public virtual void submitProcessSnapshot(ProcessSnapshotData processSnapshotData) {
			snapshotPolicyhandler.submitProcessSnapshot(processSnapshotData);
		}

		/// <summary>
		/// Exceptions from the handler are caught and logged with the transaction name, so a failed
		/// snapshot start does not reach the caller.
		/// </summary>
		public virtual void startSnapshotIfNeeded(ICurrentTransactionContext transactionContext, RootNode rootNode) {
			try {
				snapshotPolicyhandler.startSnapshotIfNeeded(transactionContext, rootNode);
			} catch (Exception exc) {
				logger.Error(exc, $"Error in starting snapshot for [{transactionContext.getTransactionName()}]");
			}
		}

		public virtual void startSnapshotIfNeeded(ICurrentTransactionContext transactionContext, ICurrentRequestContext requestContext, RootNode rootNode) {
			try {
				snapshotPolicyhandler.startSnapshotIfNeeded(transactionContext, requestContext, rootNode);
			} catch (Exception exc) {
				logger.Error(exc, $"Error in starting snapshot for [{transactionContext.getTransactionName()}]");
			}
		}

		/// <summary>
		/// Same catch-and-log wrapper, but the message does not include the transaction name.
		/// </summary>
		public virtual void startSnapshotForSampledError(ICurrentTransactionContext transactionContext, long registeredTransactionId) {
			try {
				snapshotPolicyhandler.startSnapshotForSampledError(transactionContext, registeredTransactionId);
			} catch (Exception exc) {
				logger.Error(exc, "Error in starting snapshot for Sampled error request");
			}
		}

		/// <summary>
		/// Unlike the start and finish wrappers, the stall finish and stall report calls let
		/// handler exceptions pass straight to the caller.
		/// </summary>
		public virtual void finishSnapshotForStall(ICurrentTransactionContext transactionContext) {
			snapshotPolicyhandler.finishSnapshotForStall(transactionContext);
		}

		public virtual void reportStallRSD(ICurrentTransactionContext transactionContext, ICurrentRequestContext requestContext, IConfigurationChannel configChannel, Thread stalledThread, string summary, int timeElapsed, bool dumpThread, long serverStartTime, int timeTakenInMilliSecs) {
			snapshotPolicyhandler.reportStallRSD(transactionContext, requestContext, configChannel, stalledThread, summary, timeElapsed, dumpThread, serverStartTime, timeTakenInMilliSecs);
		}

		public virtual void finishSnapshotIfNeeded(ICurrentTransactionContext transactionContext) {
			try {
				snapshotPolicyhandler.finishSnapshotIfNeeded(transactionContext);
			} catch (Exception exc) {
				logger.Error(exc, $"Error in finishing snapshot for [{transactionContext.getTransactionName()}]");
			}
		}

		public virtual void registerClassIdentificationRule(ClassFilter classDesc, CallType? callType) {
			identificationCache.registerIdentificationRule(classDesc, callType);
		}

		/// <summary>
		/// Wraps the plain class name in a name-matching filter, then registers it exactly like the
		/// ClassFilter overload.
		/// </summary>
		public virtual void registerClassIdentificationRule(string className, CallType? callType) {
			ClassFilter classFilter = new MatchClassNameIdentificationFilter(className);
			identificationCache.registerIdentificationRule(classFilter, callType);
		}

		public virtual bool hasMappingForClassName(string className) {
			return identificationCache.hasMappingForClassName(className);
		}

		public virtual void addClassMapping(string className, CallType? callType, string displayName) {
			identificationCache.addClassMapping(className, callType, displayName);
		}

		/// <summary>
		/// The global limit check is done entirely by the policy handler.
		/// </summary>
		public virtual bool isWithinGlobalSnapshotLimits(ICurrentTransactionContext context) {
			return snapshotPolicyhandler.isWithinGlobalSnapshotLimits(context);
		}

		/// <summary>
		/// A transaction without an active snapshot is skipped silently; otherwise the leaf's start
		/// time is handed to its snapshot.
		/// </summary>
		public virtual void collectSampleForLeaf(ICurrentTransactionContext txnContext, long leafStartTime) {
			Snapshot snapshot = txnContext.getSnapshot();
			if (snapshot == null) {
				return;
			}
			snapshot.collectSampleForLeaf(leafStartTime);
		}

		/// <summary>
		/// Database exit calls are capped per call graph by maxJDBCCallSamplesPerCallgraph, default
		/// 100. With a count of 99 sampling pauses for the call; with a count of 100 the sample is
		/// dropped and recorded as dropped. Other exit types always pause sampling.
		/// </summary>
		public virtual void collectSampleForExitCallBegin(ICurrentTransactionContext currentTransaction, TransactionExitPointType? exitPointType, CurrentExitCall currentExitCall) {
			Snapshot snapshot = currentTransaction.getSnapshot();
			if (snapshot == null) {
				return;
			}
			if (!isExitPointToLimit(exitPointType) || snapshot.getExitCallSamplesForCallGraphCount() < maxJDBCCallSamplesPerCallgraph) {
				snapshot.pauseSamplingForExitCallBegin();
			} else {
				snapshot.exitCallSampleDropped();
			}
		}

		/// <summary>
		/// Only database exit point types count against maxJDBCCallSamplesPerCallgraph; every other
		/// type is sampled without that cap.
		/// </summary>
		private bool isExitPointToLimit(TransactionExitPointType? exitPointType) {
			return EntryExitPointTypeUtils.isDatabaseType(exitPointType);
		}

		/// <summary>
		/// Three cases follow. Calls of a non-database type, or calls with nested async calls, are
		/// sampled without touching the counter. Database calls under the cap are sampled and
		/// counted. Database calls over the cap mark the exit call summary as truncated instead of
		/// being sampled. A null snapshot is logged as a warning and nothing else happens.
		/// </summary>
		public virtual void collectSampleForExitCallEnd(ICurrentTransactionContext currentTransaction, SnapshotExitCall snapshotExitCall, TransactionExitPointType? exitPointType, CurrentExitCall currentExitCall) {
			Snapshot snapshot = currentTransaction.getSnapshot();
			if (snapshot == null) {
				logger.Warn($"In collectSampleForExitCallEnd snapshot is null for ctx {currentTransaction}");
				return;
			}
			if (!isExitPointToLimit(exitPointType) || snapshotExitCall.hasNestedAsyncCalls()) {
				snapshot.collectSampleForExitCallEnd(snapshotExitCall, currentExitCall);
			} else if (snapshot.getExitCallSamplesForCallGraphCount() < maxJDBCCallSamplesPerCallgraph || snapshotExitCall.hasNestedAsyncCalls()) {
				// The counter goes up only when the snapshot reports the sample was kept, so a
				// rejected sample does not use up part of the cap.
				if (snapshot.collectSampleForExitCallEnd(snapshotExitCall, currentExitCall)) {
					snapshot.incrementExitCallSamplesForCallGraphCount();
				}
			} else {
				// Over the cap: no sample is taken, the summary is flagged as truncated and the
				// skipped call is counted as not reported.
				snapshot.getExitCallSummary().setDataTruncated(true);
				snapshot.getExitCallSummary().incrementJDBCCallsOfSignificanceNotReported();
			}
			// Database exit calls are not added to the exit call summary here; every other type is
			// added whichever branch ran above.
			if (!EntryExitPointTypeUtils.isDatabaseType(exitPointType)) {
				snapshot.getExitCallSummary().addToExitCalls(snapshotExitCall);
			}
		}

		/// <summary>
		/// Adds a single exit call to the summary. A missing snapshot is logged as a warning and
		/// the call is not recorded anywhere.
		/// </summary>
		public virtual void addExitCall(ICurrentTransactionContext currentTransaction, SnapshotExitCall snapshotExitCall) {
			Snapshot snapshot = currentTransaction.getSnapshot();
			if (snapshot == null) {
				logger.Warn($"In addExitCall snapshot is null for ctx {currentTransaction}");
			} else {
				snapshot.getExitCallSummary().addToExitCalls(snapshotExitCall);
			}
		}

		/// <summary>
		/// A missing snapshot is logged only at debug level here, unlike addExitCall and
		/// addSQLExitCalls, which warn. The time taken is passed along with the call.
		/// </summary>
		public virtual void addTurboExitCall(ICurrentTransactionContext currentTransaction, SnapshotExitCall snapshotExitCall, int timeTaken) {
			Snapshot snapshot = currentTransaction.getSnapshot();
			if (snapshot == null) {
				if (logger.IsDebugEnabled) {
					logger.Debug($"In addExitCall snapshot is null for ctx {currentTransaction}");
				}
			} else {
				snapshot.getExitCallSummary().addTurboExitCall(snapshotExitCall, timeTaken);
			}
		}

		/// <summary>
		/// queries is a two-level map from string keys to exit calls, handed to the exit call
		/// summary unchanged.
		/// </summary>
		public virtual void addSQLExitCalls(ICurrentTransactionContext currentTransaction, ADMap<string, ADMap<string, SnapshotExitCall>> queries) {
			Snapshot snapshot = currentTransaction.getSnapshot();
			if (snapshot == null) {
				logger.Warn($"In addExitCall snapshot is null for ctx {currentTransaction}");
			} else {
				snapshot.getExitCallSummary().addSQLExitCalls(queries);
			}
		}

		/// <summary>
		/// Pause and resume do nothing when the transaction has no snapshot, so they are safe to
		/// call on any transaction context.
		/// </summary>
		public virtual void pauseSnapshot(ICurrentTransactionContext transactionContext) {
			Snapshot snapshot = transactionContext.getSnapshot();
			if (snapshot != null) {
				snapshot.pauseCallStackSampling();
			}
		}

		public virtual void resumeSnapshot(ICurrentTransactionContext transactionContext) {
			Snapshot snapshot = transactionContext.getSnapshot();
			if (snapshot != null) {
				snapshot.resumeSampling();
			}
		}

		/// <summary>
		/// Applies one runtime property change. Boolean and special keys are matched first, each
		/// parsed with its current value as the fallback. The exception is ADAPTIVE_CALL_SAMPLING,
		/// which uses Convert.ToBoolean: that accepts only "true" or "false" in any case, returns
		/// false for null and throws FormatException for other text. Any other key is parsed as an
		/// integer and then matched against the integer limits.
		/// </summary>
		public virtual void servicePropertyChanged(String serviceName, String propertyName, String newPropertyValue) {
			logger.Info($"Reset {propertyName} with new value {newPropertyValue}");
			if (propertyName.Equals(ADAPTIVE_CALL_SAMPLING)) {
				adaptiveCallSampling = Convert.ToBoolean(newPropertyValue);
			} else if (propertyName.Equals(ENABLE_SAMPLE_FOR_SAVED_EXIT_CALLS)) {
				enableSampleForSavedExitCalls = StringOperations.safeParseBoolean(newPropertyValue, enableSampleForSavedExitCalls);
			} else if (propertyName.Equals(ENABLE_INFO_POINT_DATA_IN_SNAPSHOTS)) {
				enableInfoPointDataInSnapshots = StringOperations.safeParseBoolean(newPropertyValue, enableInfoPointDataInSnapshots);
			} else if (propertyName.Equals(ENABLE_THREAD_CONTENTION_MONITORING)) {
				handleThreadContentionProperty(newPropertyValue);
			} else if (propertyName.Equals(AGENT_FILTERING_ENABLED)) {
				agentFilteringEnabled = EnumHelper.getOrdinal((int)TransactionSnapshotPropertyHelper.get3WayConfigValue(newPropertyValue, EnumHelper.getValues<Config3WayValue>(typeof(Config3WayValue))[agentFilteringEnabled]).Value);
			} else if (propertyName.Equals(SHOULD_OPTIMIZE_CUSTOM_ACTIVITY_HAND_OFF_CALL_FOR_SAMPLING)) {
				shouldOptimizeCustomActivityHandOffCallForSampling = StringOperations.safeParseBoolean(newPropertyValue, shouldOptimizeCustomActivityHandOffCallForSampling);
			} else if (propertyName.Equals(USE_PRE_3_DOT_6_STYLE_SNAPSHOTS)) {
				bool usePre3Dot6StyleSnapshots = StringOperations.safeParseBoolean(newPropertyValue, false);
				snapshotPolicyhandler.switchSnapshotStyle(usePre3Dot6StyleSnapshots);
			} else if (propertyName.Equals(EXTENDED_CPU_TIME_CAPTURE_ENABLED)) {
				extendedCpuTimeCaptureEnabled = StringOperations.safeParseBoolean(newPropertyValue, extendedCpuTimeCaptureEnabled);
			} else if (propertyName.Equals(CAPTURE_SPRING_BEAN_NAMES)) {
				captureSpringBeanNames = StringOperations.safeParseBoolean(newPropertyValue, captureSpringBeanNames);
			} else if (propertyName.Equals(CAPTURE_QUERY_PARAM)) {
				captureQueryParam = StringOperations.safeParseBoolean(newPropertyValue, captureQueryParam);
			} else if (propertyName.Equals(ENABLE_CONTENTION_TRACKING)) {
				enableContentionTracking = StringOperations.safeParseBoolean(newPropertyValue, enableContentionTracking);
				CoalescedCallStackSampler.setContentionTracking(enableContentionTracking);
			} else if (propertyName.Equals(SHOULD_MONITOR_LEAK)) {
				// Monitoring is started or stopped only when the parsed value differs from the
				// current flag, so repeating the same value neither restarts it nor logs anything.
				bool monitorLeak = StringOperations.safeParseBoolean(newPropertyValue, shouldMonitorLeak);
				if (shouldMonitorLeak != monitorLeak) {
					shouldMonitorLeak = monitorLeak;
					if (shouldMonitorLeak) {
						ObjectMonitor.getInstance().startMonitoring();
					} else {
						ObjectMonitor.getInstance().stopMonitoring();
					}
					logger.Info($"Agent object monitoring is {(shouldMonitorLeak ? ENABLED : DISABLED)}");
				}
            } else if(propertyName.Equals(CALL_STACK_SAMPLER_TRY_LOCK_BOUND_MICRO_SEC)) {
                // The new bound is logged only when it actually changes; an unparsable value keeps
                // the current one.
                int tempStackSamplerTryLockBoundMicroSec = StringOperations.safeParseInteger(newPropertyValue, callStackSamplerTryLockBoundMicroSec);
				if (callStackSamplerTryLockBoundMicroSec != tempStackSamplerTryLockBoundMicroSec) {
					callStackSamplerTryLockBoundMicroSec = tempStackSamplerTryLockBoundMicroSec;
					logger.Info($"CallStackSampler TryLock bounds in Micro Sec: {callStackSamplerTryLockBoundMicroSec}");
				}
            } else if(propertyName.Equals(INFO_PROVIDER_DETAIL_MODE)) {
				// The field is updated even when no provider exists yet, so a provider created
				// later by allServicesStarted picks up the latest mode.
				infoProviderDetailMode = StringOperations.safeParseBoolean(newPropertyValue, infoProviderDetailMode);
				if (infoProvider != null) {
					infoProvider.setDetailMode(infoProviderDetailMode);
				}
            } else if(propertyName.Equals(CALL_STACK_SAMPLER_LOCK_TIMEOUT)) {
				callStackSamplerLockTimeout = StringOperations.safeParseInteger(newPropertyValue, callStackSamplerLockTimeout);
            } else {
				// Generic integer path. For example, "-1" for any key below logs a warning and
				// returns before the final notifyObservers, while "0" is accepted and stored.
				int value = StringOperations.safeParseInteger(newPropertyValue);
				if (value < 0) {
					logger.Warn($"Invalid input value {propertyName}, {newPropertyValue}");
					return;
				}
				if (propertyName.Equals(MAX_CONCURRENT_SNAPSHOTS)) {
					maxConcurrentSnapshots = value;
				} else if (propertyName.Equals(MAX_SNAPSHOTS_PER_MINUTE)) {
					maxSnapshotsPerMinute.set(value);
				} else if (propertyName.Equals(MAX_SNAPSHOTS_PER_ID_PER_MINUTE)) {
					maxSnapshotsPerIdPerMinute.set(value);
				} else if (propertyName.Equals(MAX_ERROR_SNAPSHOTS_PER_MINUTE)) {
					// While dev mode is active, the new value goes into savedSnapshotConstraints
					// and the lifted live value stays in force until dev mode ends and restore
					// copies the saved value back.
					if (savedSnapshotConstraints != null) {
						savedSnapshotConstraints.setMaxErrorSnapshotsPerMinute(value);
					} else {
						maxErrorSnapshotsPerMinute.set(value);
					}
				} else if (propertyName.Equals(MAX_ERROR_TRACES_PER_MINUTE)) {
					maxErrorTracesPerMinute.set(value);
				} else if (propertyName.Equals(MAX_ORIGINATING_CONCURRENT_SNAPSHOTS)) {
					maxOriginatingConcurrentSnapshots = value;
				} else if (propertyName.Equals(MAX_CONTINUING_CONCURRENT_SNAPSHOTS)) {
					maxContinuingConcurrentSnapshots = value;
				} else if (propertyName.Equals(MAX_CONTINUING_SNAPSHOTS_PER_MINUTE)) {
					maxContinuingSnapshotsPerMinute = value;
				} else if (propertyName.Equals(MAX_ORIGINATING_SNAPSHOTS_PER_MINUTE)) {
					maxOriginatingSnapshotsPerMinute = value;
				} else if (propertyName.Equals(MAX_FORCED_SNAPSHOTS_PER_MINUTE)) {
					maxForcedSnapshotsPerMinute = value;
				} else if (propertyName.Equals(MAX_SAMPLES_PER_HALF_SECOND)) {
					// Same dev-mode redirection as for error snapshots: the live sample rate stays
					// unbounded until restore.
					if (savedSnapshotConstraints != null) {
						savedSnapshotConstraints.setMaxSamplesPerHalfSecond(value);
					} else {
						maxSamplesPerHalfSecond = value;
					}
				} else if (propertyName.Equals(MAX_SAMPLES_PER_MINUTE)) {
					if (savedSnapshotConstraints != null) {
						savedSnapshotConstraints.setMaxSamplesPerMinute(value);
					} else {
						maxSamplesPerMinute = value;
					}
				} else if (propertyName.Equals(MAX_JDBC_CALLS_PER_SNAPSHOT)) {
					maxJDBCCallsPerSnapshot = value;
				} else if (propertyName.Equals(MAX_JDBC_CALL_SAMPLES_PER_CALLGRAPH)) {
					maxJDBCCallSamplesPerCallgraph = value;
				} else if (propertyName.Equals(MAX_CALLSAMPLE_QUEUE_LENGTH)) {
					maxCallSampleQueueLength = value;
				} else if (propertyName.Equals(MIN_DURATION_FOR_JDBC_CALL_SAMPLE)) {
					if (savedSnapshotConstraints != null) {
						savedSnapshotConstraints.setMinDurationForJDBCCallSample(value);
					} else {
						minDurationForJDBCCallSample = value;
					}
				} else if (propertyName.Equals(CALLSAMPLE_THREADPOOL_SIZE)) {
					// Changing the pool sizes at runtime updates only these fields; the pools
					// built in start keep their original sizes.
					callSamplerThreadPoolSize = value;
				} else if (propertyName.Equals(CALLSAMPLE_PROCESSOR_THREADPOOL_SIZE)) {
					callSampleProcessorThreadPoolSize = value;
				} else if (propertyName.Equals(CALLSAMPLE_PROCESSOR_INTERVAL)) {
					callSampleProcessorInterval = value;
				} else if (propertyName.Equals(MIN_DURATION_FOR_EXIT_CALL_SAVE)) {
					minDurationForExitCallSave = value;
				} else if (propertyName.Equals(MAX_EXIT_CALLS)) {
					maxExitCalls = value;
				} else if (propertyName.Equals(MAX_CUSTOM_ACTIVITY_HANDOFFS)) {
					maxCustomActivityHandOffs = value;
				} else if (propertyName.Equals(MIN_DURATION_FOR_CUSTOM_ACTIVITY_HAND_OFF_CALL_SAMPLE)) {
					minDurationForCustomActivityHandOffCallSample = value;
				} else if (propertyName.Equals(MIN_JDBC_SUMMARY_TIME)) {
					minJdbcSummaryTime = value;
				} else if (propertyName.Equals(MIN_JDBC_SUMMARY_COUNT)) {
					minJdbcSummaryCount = value;
				} else if (propertyName.Equals(ADAPTIVE_SAMPLING_SNAPSHOT_THRESHOLD)) {
					adaptiveSamplingSnapshotThreshold = value;
				} else if (propertyName.Equals(MAX_CALL_ELEMENTS_PER_SNAPSHOT)) {
					maxCallElementsPerSnapshot = value;
				} else if (propertyName.Equals(MAX_SNAPSHOT_HOLD_TIME_IN_MS)) {
					maxSnapshotHoldTimeInMs = value;
				} else if (propertyName.Equals(DELAY_BEFORE_SAMPLING_STARTS_MINS)) {
					delayBeforeSamplingStartsMins.set(value);
				} else if (propertyName.Equals(MAX_NESTED_ASYNC_CALLS_INSIDE_CUSTOM_EXITS)) {
					maxNestedAsyncCallsInsideCustomExits = value;
				} else if (propertyName.Equals(MAX_THREAD_POOL_QUEUE_SIZE)) {
					maxThreadPoolQueueSize = value;
				} else {
					// An unknown name is logged but still falls through to notifyObservers below.
					logger.Info($"Unknown property name [{propertyName}], failed to set value.");
				}
			}
			// Reached for every change except a rejected negative integer, so observers can
			// re-read whichever limits they use.
			propertyChangeObservable.notifyObservers();
		}

		/// <summary>
		/// Stops snapshot reporting in the handler and empties the static resolved-call and
		/// call-element caches. hotEnable only turns reporting back on and does not touch those
		/// caches.
		/// </summary>
		public virtual void hotDisable() {
			snapshotPolicyhandler.disableSnapshotReporting();
			ResolvedCallCache.clear();
			CallElementCache.clear();
		}

		public virtual void hotEnable() {
			snapshotPolicyhandler.enableSnapshotReporting();
		}

		/// <summary>
		/// Static, so observers can subscribe before or without a service instance; they are
		/// notified after configure and after each accepted runtime change.
		/// </summary>
		public static void registerPropertyChangeObserver(Observer observer) {
			propertyChangeObservable.addObserver(observer);
		}

		/// <summary>
		/// Returns the configured value unless it still equals the default 10, in which case the
		/// policy's call graph filtering minimum is used. For example, a configured 25 returns 25,
		/// while a configured 10 returns whatever the policy says. After clearConstraints the field
		/// is Int32.MinValue, which is returned as is.
		/// </summary>
		public virtual int getAppropriateMinDurationForJDBCCallSample() {
			if (minDurationForJDBCCallSample != 10) {
				return minDurationForJDBCCallSample;
			}
			return snapshotPolicyhandler.getCallGraphFilteringConfig().getMinDurationForJDBCCalls();
		}

		public virtual void setIsCapacityReached(bool value) {
			snapshotPolicyhandler.setIsCapacityReached(value);
		}

		public virtual void sendSnapshotDebugEvent() {
			snapshotPolicyhandler.sendSnapshotDebugEvent();
		}

		public virtual bool isDiagSessionActiveForBT(long btID) {
			return snapshotPolicyhandler.isDiagSessionActiveForBT(btID);
		}

		/// <summary>
		/// Flushing means asking the policy handler to process the pending snapshots and send them.
		/// </summary>
		public virtual void flush() {
			snapshotPolicyhandler.processSnapshotsAndSend();
		}

		public virtual void defineNewPolicy(ISnapshotPolicy newPolicy) {
			snapshotPolicyhandler.defineNewPolicy(newPolicy);
		}

		public virtual void removePolicy(ISnapshotPolicy policy) {
			snapshotPolicyhandler.removePolicy(policy);
		}

		/// <summary>
		/// Synchronized on this instance, so two dev-mode changes cannot save and restore the
		/// constraints at the same time. Only ADBoolean payloads are acted on; anything else is
		/// ignored.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public virtual void update(Observable observable, object o) {
			if (o is ADBoolean) {
				var value = ((ADBoolean)o).get();
				logger.Info($"dev mode set to {Convert.ToString(value)}");
				if (value) {
					// Saves the current static values first, because clearConstraints overwrites
					// them right after.
					savedSnapshotConstraints = new SavedSnapshotConstraints();
					clearConstraints();
				} else {
					// Turning dev mode off when no values were saved does nothing. Otherwise the
					// saved values are written back and the saved object is dropped, so runtime
					// changes go to the live fields again.
					if (savedSnapshotConstraints != null) {
						savedSnapshotConstraints.restore();
						savedSnapshotConstraints = null;
					}
				}
			}
		}

		/// <summary>
		/// Lifts the dev-mode limits: error snapshots and both sample rates become Int32.MaxValue,
		/// the minimum JDBC sample duration becomes Int32.MinValue and extended CPU capture turns
		/// on. maxErrorSnapshotsPerMinute gets a new holder object instead of a set call on the old
		/// one.
		/// </summary>
		protected internal virtual void clearConstraints() {
			maxErrorSnapshotsPerMinute = new AgentAtomicIntegerImpl(Int32.MaxValue);
			minDurationForJDBCCallSample = Int32.MinValue;
			maxSamplesPerHalfSecond = Int32.MaxValue;
			maxSamplesPerMinute = Int32.MaxValue;
			extendedCpuTimeCaptureEnabled = true;
		}

		/// <summary>
		/// These protected internal setters replace the handler, saved constraints or info provider
		/// directly, bypassing configure and the dev-mode observer.
		/// </summary>
		protected internal virtual void setSnapshotPolicyHandler(SnapshotPolicyHandler snapshotPolicyHandler) {
			snapshotPolicyhandler = snapshotPolicyHandler;
		}

		protected internal virtual void setSavedSnapshotConstraints(SavedSnapshotConstraints savedSnapshotConstraints) {
			this.savedSnapshotConstraints = savedSnapshotConstraints;
		}

		protected internal virtual void setInfoProvider(ISnapshotInfoProvider infoProvider) {
			this.infoProvider = infoProvider;
		}

		/// <summary>
		/// Turns the stored ordinal back into the enum value by indexing the enum's value array.
		/// </summary>
		public virtual Config3WayValue? isAgentFilteringEnabled() {
			return EnumHelper.getValues<Config3WayValue>(typeof(Config3WayValue))[agentFilteringEnabled];
		}

		public static bool isCaptureQueryParam() {
			return captureQueryParam;
		}

		public virtual bool isCaptureSpringBeanNames() {
			return captureSpringBeanNames;
		}

		public virtual void setCaptureSpringBeanNames(bool captureSpringBeanNames) {
			this.captureSpringBeanNames = captureSpringBeanNames;
		}

		/// <summary>
		/// Returns false whatever the configuration says; no property in this class controls it.
		/// </summary>
		public virtual bool isEnableHotspotSnapshots() {
			return false;
		}

		public virtual bool isEnableInfoPointDataInSnapshots() {
			return enableInfoPointDataInSnapshots;
		}

		public virtual bool isEnableSampleForSavedExitCalls() {
			return enableSampleForSavedExitCalls;
		}

		/// <summary>
		/// Static readers like this expose the single shared value, which reflects the dev-mode
		/// override while dev mode is active.
		/// </summary>
		public static bool isExtendedCpuTimeCaptureEnabled() {
			return extendedCpuTimeCaptureEnabled;
		}

		public virtual bool isShouldMonitorLeak() {
			return shouldMonitorLeak;
		}

		public virtual bool isShouldOptimizeCustomActivityHandOffCallForSampling() {
			return shouldOptimizeCustomActivityHandOffCallForSampling;
		}

		public virtual int getAdaptiveSamplingSnapshotThreshold() {
			return adaptiveSamplingSnapshotThreshold;
		}

		public virtual int getCallSampleProcessorInterval() {
			return callSampleProcessorInterval;
		}

		public virtual int getCallStackSamplerLockTimeout() {
			return callStackSamplerLockTimeout;
		}

		public virtual int getCallStackSamplerTryLockBoundMicroSec() {
			return callStackSamplerTryLockBoundMicroSec;
		}

		public virtual ISnapshotInfoProvider getInfoProvider() {
			return infoProvider;
		}

		public virtual int getMaxCallElementsPerSnapshot() {
			return maxCallElementsPerSnapshot;
		}

		public virtual int getMaxCallSampleQueueLength() {
			return maxCallSampleQueueLength;
		}

		public virtual int getMaxConcurrentSnapshots() {
			return maxConcurrentSnapshots;
		}

		public virtual int getMaxContinuingConcurrentSnapshots() {
			return maxContinuingConcurrentSnapshots;
		}

		public virtual int getMaxContinuingSnapshotsPerMinute() {
			return maxContinuingSnapshotsPerMinute;
		}

		public virtual int getMaxCustomActivityHandOffs() {
			return maxCustomActivityHandOffs;
		}

		/// <summary>
		/// Returns the current holder object. clearConstraints and restore swap in a new object, so
		/// a holder obtained earlier keeps its old value after the swap.
		/// </summary>
		public static IAgentAtomicInteger getMaxErrorSnapshotsPerMinute() {
			return maxErrorSnapshotsPerMinute;
		}

		public static IAgentAtomicInteger getMaxErrorTracesPerMinute() {
			return maxErrorTracesPerMinute;
		}

		public virtual int getMaxExitCalls() {
			return maxExitCalls;
		}

		public virtual int getMaxForcedSnapshotsPerMinute() {
			return maxForcedSnapshotsPerMinute;
		}

		public virtual int getMaxJDBCCallSamplesPerCallgraph() {
			return maxJDBCCallSamplesPerCallgraph;
		}

		public static IAgentAtomicInteger getMaxSnapshotsPerMinute() {
			return maxSnapshotsPerMinute;
		}

		public static IAgentAtomicInteger getMaxSnapshotsPerIdPerMinute() {
			return maxSnapshotsPerIdPerMinute;
		}

		public virtual int getMaxThreadPoolQueueSize() {
			return maxThreadPoolQueueSize;
		}

		public virtual int getMaxJDBCCallsPerSnapshot() {
			return maxJDBCCallsPerSnapshot;
		}

		public virtual int getMaxNestedAsyncCallsInsideCustomExits() {
			return maxNestedAsyncCallsInsideCustomExits;
		}

		public virtual int getMaxOriginatingConcurrentSnapshots() {
			return maxOriginatingConcurrentSnapshots;
		}

		public static int getMaxSamplesPerHalfSecond() {
			return maxSamplesPerHalfSecond;
		}

		public static int getMaxSamplesPerMinute() {
			return maxSamplesPerMinute;
		}

		public virtual int getMaxSnapshotHoldTimeInMs() {
			return maxSnapshotHoldTimeInMs;
		}

		public virtual int getMinDurationForCustomActivityHandOffCallSample() {
			return minDurationForCustomActivityHandOffCallSample;
		}

		public virtual int getMinDurationForExitCallSave() {
			return minDurationForExitCallSave;
		}

		/// <summary>
		/// Returns the raw field. getAppropriateMinDurationForJDBCCallSample applies the fallback
		/// to the policy value when the field still equals 10.
		/// </summary>
		public static int getMinDurationForJDBCCallSample() {
			return minDurationForJDBCCallSample;
		}

		public virtual int getMinJdbcSummaryCount() {
			return minJdbcSummaryCount;
		}

		public virtual int getMinJdbcSummaryTime() {
			return minJdbcSummaryTime;
		}

		/// <summary>
		/// Returns the shared holder, so later set calls from configure or servicePropertyChanged
		/// are visible through it.
		/// </summary>
		public virtual IAgentAtomicInteger getDelayBeforeSamplingStartsMins() {
			return delayBeforeSamplingStartsMins;
		}

		public virtual bool isEnableContentionTracking() {
			return enableContentionTracking;
		}

        /// <summary>
        /// Copy of the five dev-mode-affected static values, taken when it is constructed. restore
        /// writes them back to the static fields. The setters let runtime changes made during dev
        /// mode replace the saved values, so restore applies the newest settings.
        /// </summary>
        protected internal class SavedSnapshotConstraints {
			private int maxErrorSnapshotsPerMinute;
			private int minDurationForJDBCCallSample;
			private int maxSamplesPerHalfSecond;
			private int maxSamplesPerMinute;
			private bool extendedCpuTimeCaptureEnabled;

			protected internal SavedSnapshotConstraints() {
				maxErrorSnapshotsPerMinute = TransactionSnapshotService.maxErrorSnapshotsPerMinute.get();
				minDurationForJDBCCallSample = TransactionSnapshotService.minDurationForJDBCCallSample;
				maxSamplesPerHalfSecond = TransactionSnapshotService.maxSamplesPerHalfSecond;
				maxSamplesPerMinute = TransactionSnapshotService.maxSamplesPerMinute;
				extendedCpuTimeCaptureEnabled = TransactionSnapshotService.extendedCpuTimeCaptureEnabled;
			}

			protected internal virtual void restore() {
				// Restores the error snapshot limit into a new holder, mirroring clearConstraints,
				// rather than setting the current holder.
				TransactionSnapshotService.maxErrorSnapshotsPerMinute = new AgentAtomicIntegerImpl(maxErrorSnapshotsPerMinute);
				TransactionSnapshotService.minDurationForJDBCCallSample = minDurationForJDBCCallSample;
				TransactionSnapshotService.maxSamplesPerHalfSecond = maxSamplesPerHalfSecond;
				TransactionSnapshotService.maxSamplesPerMinute = maxSamplesPerMinute;
				TransactionSnapshotService.extendedCpuTimeCaptureEnabled = extendedCpuTimeCaptureEnabled;
			}

			public virtual void setMaxErrorSnapshotsPerMinute(int maxErrorSnapshotsPerMinute) {
				this.maxErrorSnapshotsPerMinute = maxErrorSnapshotsPerMinute;
			}

			public virtual void setMinDurationForJDBCCallSample(int minDurationForJDBCCallSample) {
				this.minDurationForJDBCCallSample = minDurationForJDBCCallSample;
			}

			public virtual void setMaxSamplesPerHalfSecond(int maxSamplesPerHalfSecond) {
				this.maxSamplesPerHalfSecond = maxSamplesPerHalfSecond;
			}

			public virtual void setMaxSamplesPerMinute(int maxSamplesPerMinute) {
				this.maxSamplesPerMinute = maxSamplesPerMinute;
			}

			public virtual void setExtendedCpuTimeCaptureEnabled(bool extendedCpuTimeCaptureEnabled) {
				this.extendedCpuTimeCaptureEnabled = extendedCpuTimeCaptureEnabled;
			}
		}
        /// <summary>
        /// Marks the state as changed before delegating to the base notifyObservers, so every call
        /// is treated as a change and passed on to the registered observers.
        /// </summary>
        private class PropertyChangeObservable : Observable {
            public override void notifyObservers() {
                setChanged();
                base.notifyObservers();
            }
        }

        /// <summary>
        /// NodeProperty attributes give the key, default and description for these setters. The
        /// defaults match the field initializers above: 500, 50 and 10.
        /// </summary>
        [NodeProperty(key = "max-jdbc-calls-per-snapshot", defaultValue = 500, description = "Maximum JDBC Calls collected per snapshot")]
		public virtual void setMaxJDBCCallsPerSnapshot(int newValue) {
			maxJDBCCallsPerSnapshot = newValue;
		}

		[NodeProperty(key = "min-duration-for-exit-call-save-in-ms", defaultValue = 50, description = "Minimum exit call duration for which a call stack sample will be collected")]
		public virtual void setMinDurationForExitCallSave(int minDurationForExitCallSave) {
			this.minDurationForExitCallSave = minDurationForExitCallSave;
		}

		/// <summary>
		/// Static setter that writes the live field directly, even while dev mode holds a saved
		/// value. Setting it to 10 makes getAppropriateMinDurationForJDBCCallSample fall back to
		/// the policy configuration.
		/// </summary>
		[NodeProperty(key = "min-duration-for-jdbc-call-in-ms", defaultValue = 10, description = "Minimum exit call duration for which a jdbc call stack sample will be collected")]
		public static void setMinDurationForJDBCCallSample(int value) {
			minDurationForJDBCCallSample = value;
		}
	}
}
