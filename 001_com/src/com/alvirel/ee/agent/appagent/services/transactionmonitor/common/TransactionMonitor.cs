/*
 * Tracks business transactions for the node and is the object that entry-point interceptors,
 * exit-call code and async correlation call into. Setup runs in a fixed order: the constructor,
 * then initializeInjectedDependencies stores collaborators, initialize builds the reporters and
 * monitors that need them, and configure applies service properties and registers for later
 * changes. Each thread's transaction context (CTC) and request context (CRC) live in a BT context
 * fetched through the thread-local manager, and most per-request methods read or replace them
 * there. A volatile disabled flag is checked on nearly every path; while it is set, those paths
 * clear the thread's request or transaction state instead of building new state. Property changes
 * are applied by name in servicePropertyChanged, and every call there also notifies the
 * config-change observers.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common {
	using System;
	using System.Collections.Generic;
	using System.Runtime.CompilerServices;
	using AlviRel.Log;
	using com.alvirel.ee.util.csspecific.collections;
	using Thread = System.Threading.Thread;
	using Observable = AlviRel.Utils.Wrappers.Observable;
	using Observer = AlviRel.Utils.Wrappers.Observer;
	using IServicePropertyListener = com.alvirel.ee.agent.appagent.kernel.spi.IServicePropertyListener;
	using IConfigManager = com.alvirel.ee.agent.appagent.kernel.spi.IConfigManager;
	using IServiceContext = com.alvirel.ee.agent.appagent.kernel.spi.IServiceContext;
	using IAgentProperties = com.alvirel.ee.agent.appagent.kernel.spi.IAgentProperties;
	using IConfigurationChannel = com.alvirel.ee.agent.appagent.kernel.spi.IConfigurationChannel;
	using IServiceConfig = com.alvirel.ee.agent.appagent.kernel.spi.data.IServiceConfig;
	using IMetricHandler = com.alvirel.ee.agent.appagent.kernel.nonboot.spi.IMetricHandler;
	using EventHandler = com.alvirel.ee.agent.appagent.kernel.controller.events.EventHandler;
	using AgentDelegateFactory = com.alvirel.ee.agent.appagent.kernel.AgentDelegateFactory;
	using AgentEventChannel = com.alvirel.ee.agent.appagent.kernel.AgentEventChannel;
	using AgentProperties = com.alvirel.ee.agent.appagent.kernel.AgentProperties;
	using LifeCycleManager = com.alvirel.ee.agent.appagent.kernel.LifeCycleManager;
	using NodeProperty = com.alvirel.ee.agent.appagent.kernel.config.acnp.NodeProperty;
	using NodePropertyListener = com.alvirel.ee.agent.appagent.kernel.config.acnp.NodePropertyListener;
	using IBCIEngineService = com.alvirel.ee.agent.appagent.services.bciengine.spi.IBCIEngineService;
	using IAgentEventDataHandler = com.alvirel.ee.agent.appagent.services.bciengine.spi.IAgentEventDataHandler;
	using Snapshot = com.alvirel.ee.agent.appagent.services.snapshot.Snapshot;
	using RootNode = com.alvirel.ee.agent.appagent.services.snapshot.callstack.RootNode;
	using ITransactionSnapshotService = com.alvirel.ee.agent.appagent.services.snapshot.nonboot.spi.ITransactionSnapshotService;
	using TransactionSnapshotProperty = com.alvirel.ee.agent.appagent.services.snapshot.spi.TransactionSnapshotProperty;
	using TransactionSnapshotPropertyHelper = com.alvirel.ee.agent.appagent.services.snapshot.spi.TransactionSnapshotPropertyHelper;
	using IAnalyticsCollector = com.alvirel.ee.agent.appagent.services.analytics.IAnalyticsCollector;
	using LogGuidInjectionManager = com.alvirel.ee.agent.appagent.services.logmonitoring.guidmonitor.LogGuidInjectionManager;
	using LogAppenderRuleApplier = com.alvirel.ee.agent.appagent.services.logmonitoring.guidmonitor.LogAppenderRuleApplier;
	using EnrichedLogMetadataInjectionManager = com.alvirel.ee.agent.appagent.services.logmonitoring.guidmonitor.EnrichedLogMetadataInjectionManager;
	using AsyncCorrelationADDRepository = com.alvirel.ee.agent.appagent.services.transactionmonitor.@async.correlation.AsyncCorrelationADDRepository;
	using AsyncMetricReporter = com.alvirel.ee.agent.appagent.services.transactionmonitor.@async.correlation.AsyncMetricReporter;
	using LatencyMonitor = com.alvirel.ee.agent.appagent.services.transactionmonitor.@async.messageprocessing.LatencyMonitor;
	using AsyncPayloadContextMap = com.alvirel.ee.agent.appagent.services.transactionmonitor.async2.AsyncPayloadContextMap;
	using ETELatencyCorrelationDelegator = com.alvirel.ee.agent.appagent.services.transactionmonitor.async2.ETELatencyCorrelationDelegator;
	using BackendDiscoveryConfiguration = com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig.BackendDiscoveryConfiguration;
	using TransactionMonitorBootExtension = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.boot.TransactionMonitorBootExtension;
	using CustomActivityUtil = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity.CustomActivityUtil;
	using BackendDataCache = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.BackendDataCache;
	using CorrelationEntryHeaderType = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.CorrelationEntryHeaderType;
	using ExitCallMonitoringConfiguration = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.ExitCallMonitoringConfiguration;
	using TransactionCorrelatorInstance = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.TransactionCorrelatorInstance;
	using BackendResolutionDelegate = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.resolution.BackendResolutionDelegate;
	using LargeProfileBackendResolver = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.resolution.LargeProfileBackendResolver;
	using ApplicationMetricReporter = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.ApplicationMetricReporter;
	using BackendMetricReporter = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.BackendMetricReporter;
	using BTOverflowCounter = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.BTOverflowCounter;
	using BTThresholdCalculator = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.BTThresholdCalculator;
	using ComponentMetricReporter = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.ComponentMetricReporter;
	using CrossAppMetricPropertyListener = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.CrossAppMetricPropertyListener;
	using CrossAppMetricReporter = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.CrossAppMetricReporter;
	using InfoPointMetricReporter = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.InfoPointMetricReporter;
	using TransactionMetricReporter = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.TransactionMetricReporter;
	using LocalSegmentContext = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.segment.LocalSegmentContext;
	using SegmentOriginInfo = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.segment.SegmentOriginInfo;
	using TraceContext = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.tracing.TraceContext;
	using SlowAndStallRequestMonitor = com.alvirel.ee.agent.appagent.services.transactionmonitor.diagnostics.stalls.SlowAndStallRequestMonitor;
	using InflightTransactionInfo = com.alvirel.ee.agent.appagent.services.transactionmonitor.diagnostics.stalls.InflightTransactionInfo;
	using DeadlockDetector = com.alvirel.ee.agent.appagent.services.transactionmonitor.diagnostics.thread.DeadlockDetector;
	using IDeadlockDetector = com.alvirel.ee.agent.appagent.services.transactionmonitor.diagnostics.thread.spi.IDeadlockDetector;
	using BoundedCollectionOverFlowHandler = com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.BoundedCollectionOverFlowHandler;
	using ErrorMonitor = com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.ErrorMonitor;
	using IEndUserDataContext = com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.IEndUserDataContext;
	using FederationFriendsAccountVsAppsMappingContainer = com.alvirel.ee.agent.appagent.services.transactionmonitor.federation.FederationFriendsAccountVsAppsMappingContainer;
	using HeapCountingControlAttributesImpl = com.alvirel.ee.agent.appagent.services.transactionmonitor.heapcount.HeapCountingControlAttributesImpl;
	using AsyncExitCorrelationInfo = com.alvirel.ee.agent.appagent.services.transactionmonitor.http.correlation.@async.AsyncExitCorrelationInfo;
	using DBConnectionInspector = com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc.DBConnectionInspector;
	using ResultSetTracker = com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc.cache.ResultSetTracker;
	using SqlCacheHolder = com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc.cache.SqlCacheHolder;
	using SocketEventManager = com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents.SocketEventManager;
	using RMICorelationHolder = com.alvirel.ee.agent.appagent.services.transactionmonitor.rmi.RMICorelationHolder;
	using AgentBusinessTransaction = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.AgentBusinessTransaction;
	using ComponentLink = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ComponentLink;
	using IBTContext = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IBTContext;
	using IBTLogger = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IBTLogger;
	using IBTThresholdCalculator = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IBTThresholdCalculator;
	using IBusinessTransactionRegistry = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IBusinessTransactionRegistry;
	using ICurrentRequestContext = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ICurrentRequestContext;
	using ICurrentTransactionContext = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ICurrentTransactionContext;
	using IExitPointDelegate = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IExitPointDelegate;
	using IHeapCountingControlAttributes = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IHeapCountingControlAttributes;
	using ISegmentManager = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ISegmentManager;
	using ITransactionContinuationInfo = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ITransactionContinuationInfo;
	using ITransactionMonitor = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ITransactionMonitor;
	using ITransactionMonitorBase = com.alvirel.ee.agent.appagent.services.transactionmonitor.spi.ITransactionMonitorBase;
	using IBootTransactionContext = com.alvirel.ee.agent.appagent.boot.transactionmonitor.IBootTransactionContext;
	using INonBootTransactionMonitor = com.alvirel.ee.agent.appagent.boot.transactionmonitor.INonBootTransactionMonitor;
	using TransactionMonitorBoot = com.alvirel.ee.agent.appagent.boot.transactionmonitor.TransactionMonitorBoot;
	using BaseMethodInterceptorDelegatorBoot = com.alvirel.ee.agent.appagent.entrypoint.bciengine.BaseMethodInterceptorDelegatorBoot;
	using IAgentSchedulerManager = com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager;
	using IEventGenerationService = com.alvirel.ee.agent.commonservices.eventgeneration.IEventGenerationService;
	using BoundsOverFlowHandlerDelegate = com.alvirel.ee.agent.util.bounded.collections.BoundsOverFlowHandlerDelegate;
	using AgentCollectionHelper = com.alvirel.ee.agent.util.collection.AgentCollectionHelper;
	using ADLong = com.alvirel.ee.agent.util.javalang.ADLong;
	using AgentReflectionUtility = com.alvirel.ee.agent.util.reflect.AgentReflectionUtility;
	using ReflectionUtilityNodeProperty = com.alvirel.ee.agent.util.reflect.ReflectionUtility.ReflectionUtilityNodeProperty;
	using ThreadManagementBeanProviderFactory = com.alvirel.ee.agent.util.resource.ThreadManagementBeanProviderFactory;
	using ThreadUtil = com.alvirel.ee.agent.util.thread.ThreadUtil;
	using TransactionMonitorProperty = com.alvirel.ee.config.TransactionMonitorProperty;
	using EventType = com.alvirel.ee.controller.api.constants.EventType;
	using NotificationSeverity = com.alvirel.ee.controller.api.constants.NotificationSeverity;
	using ILogAppenderConfig = com.alvirel.ee.controller.api.dto.ILogAppenderConfig;
	using BusinessTransactionType = com.alvirel.ee.controller.api.dto.transactionmonitor.BusinessTransactionType;
	using TransactionEntryPointTypeString = com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionEntryPointTypeString;
	using IMatchPointRule = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.IMatchPointRule;
	using DiscoveryNamingConfig = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.DiscoveryNamingConfig;
	using AgentEventData = com.alvirel.ee.events.AgentEventData;
	using UnresolvedComponentUtil = com.alvirel.ee.metrics.UnresolvedComponentUtil;
	using ClockUtils = com.alvirel.ee.util.clock.ClockUtils;
	using ClockUtilsHelper = com.alvirel.ee.util.clock.ClockUtilsHelper;
	using CollectionHelper = com.alvirel.ee.util.collections.CollectionHelper;
	using EnumHelper = com.alvirel.ee.util.enums.EnumHelper;
	using IAgentScheduledExecutorService = com.alvirel.ee.util.spi.IAgentScheduledExecutorService;
	using StringOperations = com.alvirel.ee.util.stringop.StringOperations;
	using SystemUtils = com.alvirel.ee.util.system.SystemUtils;
	using IRequestThread = com.alvirel.ee.util.thread.IRequestThread;

	[NodePropertyListener(id = "TransactionMonitor")]
	public class TransactionMonitor : IServicePropertyListener, IBTDataLifecycleListener, ITransactionMonitor, ITransactionMonitorBase, INonBootTransactionMonitor {
		/// <summary>
		/// Lazy logger shared by every method; several paths check IsDebugEnabled or IsTraceEnabled
		/// before building costly messages.
		/// </summary>
		private readonly ILogger logger = new LazyLogger("com.alvirel.tm.TransactionMonitor");
		private const string TX_MONITOR_IS_DISABLED = "Transaction Monitoring is disabled.";
		private const string TX_MONITOR_IS_ENABLED = "Transaction Monitoring is enabled.";
		/// <summary>
		/// Starting value for maxBackendHostNameLength; a configured value may raise it, but
		/// servicePropertyChanged caps it at MAX_BACKEND_HOST_NAME_LIMIT.
		/// </summary>
		private const int DEFAULT_MAX_BACKEND_HOST_NAME_LENGTH = 50;
		private const int DEFAULT_SLOW_REQUEST_MONITOR_INTERVAL = 100;
		/// <summary>
		/// Observers join through registerMaxTransactionListener.
		/// </summary>
		private readonly TMObservable maxTransactionsObservable = new TMObservable();
		private const int DEFAULT_MAX_INPROCESS_SEGMENTS_PER_BT = 200;
		private const int DEFAULT_SLOW_REQUEST_THRESHOLD = 300;
		private const int DEFAULT_MAX_CORRELATION_HEADER_SIZE = 4096;
		/// <summary>
		/// Measured in seconds: disable() multiplies it by 1000, so the default of 5 makes the
		/// disabling thread sleep 5000 ms.
		/// </summary>
		private const int PAUSE_BEFORE_RESET_DEFAULT_VALUE = 5;
		/// <summary>
		/// Count at which isNumMaxCorrelationHeaderSizeWarningsHit starts returning true; once 50
		/// warnings are counted, the answer stays true until a hot disable resets the counter to
		/// zero.
		/// </summary>
		private const int MAX_CORRELATION_HEADER_LIMIT_WARNING = 50;
		private const int MAX_BACKEND_HOST_NAME_LIMIT = 256;
		/// <summary>
		/// Incremented by incrementNumCorrelationHeaderSizeWarnings, compared with
		/// MAX_CORRELATION_HEADER_LIMIT_WARNING, and zeroed in onTransactionMonitorHotDisable.
		/// </summary>
		private volatile int nCorrelationHeaderSizeWarnings;
		/// <summary>
		/// Starts at 300 and is read once in initialize to build the slow-and-stall monitor, before
		/// configure has applied properties; the two slow-request properties later replace the
		/// value and reschedule the slow checker.
		/// </summary>
		private readonly com.alvirel.ee.util.spi.IAgentAtomicInteger slowRequestThreshold = new com.alvirel.ee.util.csspecific.atomic.AgentAtomicIntegerImpl(DEFAULT_SLOW_REQUEST_THRESHOLD);
		private volatile int maxCorrelationHeaderSize = DEFAULT_MAX_CORRELATION_HEADER_SIZE;
		private volatile int httpBackendResolutionFirstNSegments;
		private volatile int httpBackendResolutionLastNSegments;
		/// <summary>
		/// Holds the ordinal of a Config3WayValue, not the enum itself; setEnableAsyncRSDErrorProp
		/// stores an ordinal here and isEnableAllRSDErrorProp uses it as an index into the enum's
		/// value array.
		/// </summary>
		private volatile int enableAsyncRSDErrorProp = EnumHelper.getOrdinal((int)TransactionMonitorProperty.ENABLE_ASYNC_RSD_ERROR_PROPAGATION_DEFAULT.Value);
		/// <summary>
		/// Stays 0 until "max-saved-exit-calls" is applied; an unparsable value then keeps the
		/// current number.
		/// </summary>
		private int maxSavedExitCalls;
		private volatile int maxInProcessSegmentsPerBT = DEFAULT_MAX_INPROCESS_SEGMENTS_PER_BT;
		private volatile int maxDeferredExitCallCount = 10;
		private volatile int maxLogMessagesPerSnapshot = 50;
		/// <summary>
		/// When true, isDownstreamTransactionDetectionDisabled returns false whatever the thread's
		/// BT context says.
		/// </summary>
		private volatile bool downstreamTxDetectionEnabledOverride;
		private volatile bool correlateTransaction = true;
		private volatile bool enableDefaultHTTPErrorCode = true;
		private volatile bool captureErrorURLs = true;
		private volatile bool enableBackendResponseDecoration;
		private volatile bool enableBTCpuTimeMonitoring = true;
		private volatile bool enableJMSReceiveCorrelation;
		private volatile bool enableCompletionListenerCorrelation;
		private volatile bool collectUserDataSync;
		private volatile bool enableAxis2TransportCorrelation = true;
		private volatile bool enableBtBlockWaitTimeMonitoring;
		private volatile bool ignoreExitCallOnReEntry = true;
		private volatile bool fallBackToWebServiceUri = true;
		private volatile bool correlationSplitDisabled;
		private volatile bool useOldServletSplitOnGetParameterRule;
		private volatile bool localOnlySQLCache;
		private volatile bool enableSpringIntegrationEntryPoints = true;
		private volatile bool renameAsyncSegmentsOnRun = true;
		/// <summary>
		/// Set by setPause or "pause-transaction-monitoring", and cleared to false by
		/// onTransactionMonitorHotDisable.
		/// </summary>
		private volatile bool paused;
		/// <summary>
		/// Checked at the start of most per-request methods; disable() sets it and enable() clears
		/// it.
		/// </summary>
		private volatile bool disabled;
		private volatile int maxMetricNameLength = 750;
		private volatile bool poolableHashMapEnabled;
		/// <summary>
		/// Changed only through setDevMode; when true it also makes isBTCpuTimeMonitoringEnabled
		/// return true even if CPU timing was turned off.
		/// </summary>
		private volatile bool devMode;
		private bool enableSoapHeaderCorrelation;
		/// <summary>
		/// Seconds that disable() waits with entry-point interceptors switched off; zero or a
		/// negative value skips both the wait and the interceptor toggle.
		/// </summary>
		private volatile int pauseBeforeReset = PAUSE_BEFORE_RESET_DEFAULT_VALUE;
		/// <summary>
		/// Receives the new dev-mode value each time setDevMode changes it.
		/// </summary>
		private readonly TMObservable devModeObservable;
		/// <summary>
		/// Notified with this monitor after every servicePropertyChanged call, including calls for
		/// property names that match no branch.
		/// </summary>
		private readonly TMObservable configChangeObservable;
		/// <summary>
		/// Overhead limit handed to the CPU-time measurement in setupBTCPUCalculator; changing it
		/// through its property runs the measurement again.
		/// </summary>
		private int threadCPUTimeTakenThresholdInMillis = 10;
		private int minARTToCaptureBTCPU = 10;
		private volatile int minSlowRequestCaptureTime = 200;
		private int maxDataGatherer = 100;
		private int maxDataPointsPerGatherer = 100;
		private int maxDataLengthPerGatherer = 2000;
		private int maxBackendHostNameLength = DEFAULT_MAX_BACKEND_HOST_NAME_LENGTH;
		private bool saveAllExitCalls = true;
		private readonly MetricAggregatorBackgroundTaskHandler metricAggregatorBackgroundTaskHandler;
		private readonly TransactionCorrelatorInstance txCorrelator;
		private readonly TransactionMonitorHelperLanguageSpecific tmhls;
		/// <summary>
		/// Parsed as a long from "delete-orphaned-crc-after"; this class only stores it and returns
		/// it through getDeleteOrphanedCRCsAfter.
		/// </summary>
		private long deleteOrphanedCRCsAfter = 5000;
		private readonly DevModeConfigHandler devModeConfigHandler;
		/// <summary>
		/// Fetched lazily by getInfoProvider; it may stay null, so callers check it before
		/// incrementing counters.
		/// </summary>
		private volatile ITransactionMonitorInfoProvider infoProvider;
		private volatile com.alvirel.ee.rest.controller.request.AsyncTransactionConfigs asyncTransactionConfigs;
		/// <summary>
		/// Never changed in place: each heap-count property builds a new attributes object that
		/// keeps the other two settings and swaps in one.
		/// </summary>
		private IHeapCountingControlAttributes heapCountingControlAttributes = HeapCountingControlAttributesImpl.DEFAULT_HEAP_COUNTING_CONTROL_ATTRIBUTES;

		private LogGuidInjectionManager logGuidInjectionManager;
		private EnrichedLogMetadataInjectionManager enrichedLogMetadataInjectionManager;

		private SocketEventManager socketEventManager;

		private DevModeMonitor devModeMonitor;
		private IMetricHandler metricHandler;
		private EventHandler eventHandler;
		private IEventGenerationService eventService;
		private IConfigManager configManager;
		private IBCIEngineService bciEngine;
		private ITransactionIdManager idManager;
		private SqlCacheHolder sqlCacheHolder;
		private IAgentProperties agentProperties;
		private AsyncCorrelationADDRepository asyncCorrelationADDRepository;
		private IAgentSchedulerManager schedulerManager;
		private IAgentEventDataHandler agentEventDataHandler;
		/// <summary>
		/// Must be set through setExitPointDelegates before configure, because setServiceProperties
		/// passes them into the new ExitCallMonitoringConfiguration.
		/// </summary>
		private IExitPointDelegate[] exitPointDelegates;
		private ADConcurrentHashMap<string, IExitPointDelegate> genericExitPointDelegates;
		private ABusinessTransactionRegistry businessTransactionRegistry;
		private SlowAndStallRequestMonitor slowAndStallMonitor;
		private IBTThresholdCalculator thresholdCalculator;
		private IDeadlockDetector deadlockDetector;
		private ExitCallMonitoringConfiguration exitCallMonitoringConfig;
		private ErrorMonitor errorMonitor;
		private BackendDiscoveryConfiguration backendDiscoveryConfiguration;
		private FederationFriendsAccountVsAppsMappingContainer federationFriendsAccountVsAppsMappingContainer;
		private ITransactionSnapshotService snapshotService;
		private ComponentMetricReporter componentMetricReporter;
		private ApplicationMetricReporter applicationMetricReporter;
		private AsyncMetricReporter asyncMetricReporter;
		private TransactionMetricReporter transactionMetricReporter;
		private InfoPointMetricReporter infoPointMetricReporter;
		private BackendMetricReporter backendMetricReporter;
		private BackendCallHandler backendCallHandler;
		private CrossAppMetricReporter crossAppMetricReporter;
		private CrossAppMetricPropertyListener crossAppMetricPropertyListener;
		private IBTLogger btLogger;
		private LatencyMonitor endToEndLatencyMonitor;
		private ToggleNodePropertyHandler togglePropertyHandler;
		private DevModeConfig devModeConfig;
		private AnalyticsConfigState analyticsConfigState;
		private CurrentSegmentDataProcessorHelper csdProcessorHelper;
		private AgentEventChannel agentEventChannel;
		private ThreadLocalManager threadLocalManager;
		private ISegmentManager segmentManager;
		private AsyncInstrumentationStrategy asyncInstrumentationStrategy;
		private BackendDataCache backendDataCache;
		private IServiceContext serviceContext;
		private AsyncPayloadContextMap asyncPayloadContextMap;
		private BTOverflowCounter btOverflowCounter;
		private BackendResolutionDelegate backendResolutionDelegate;
		private com.alvirel.ee.util.selfmonitoring.AgentSelfMonitoringManager agentSelfMonitoringManager;
		private OtelBridge otelBridge;
		/// <summary>
		/// Null until configure runs; getConfiguredProperty, isPropertyEnabled and
		/// parseCommaSeparatedProperty all dereference it.
		/// </summary>
		private ADMap<string, string> serviceProperties;
		/// <summary>
		/// Last set received by setExcludedBusinessTransactions, kept as given for getExcludedBTs.
		/// </summary>
		private ADHashSet<com.alvirel.ee.rest.controller.request.ExcludedBT> excludedBTs;
		/// <summary>
		/// Lookup built from excludedBTs that maps a BT name to the entry-point types excluded
		/// under it; null when nothing is excluded.
		/// </summary>
		private ADMap<string, ADHashSet<string>> excludedBtNames;
		/// <summary>
		/// Null when the last set given was null or empty, so isBackgroundTransaction answers false
		/// without a set lookup.
		/// </summary>
		private ADHashSet<long?> backgroundBTs;

		/// <summary>
		/// The constructor builds only objects that need no injected service. Everything else
		/// arrives through initializeInjectedDependencies, then initialize, then configure, and
		/// most methods assume all three have run.
		/// </summary>
		/// <summary>
		/// The monitor the transaction monitoring service created for this process.
		/// </summary>
		public static TransactionMonitor instance() {
			// Goes through the static service accessor, so it returns whatever monitor the service
			// holds, possibly null before the service has created one.
			return TransactionMonitoringService.getTransactionMonitor();
		}

		public TransactionMonitor() {
			// Only objects that need no injected service are built here; the helper gets this
			// monitor so it can call back into it.
			this.tmhls = new TransactionMonitorHelperLanguageSpecific(this);
			this.metricAggregatorBackgroundTaskHandler = new MetricAggregatorBackgroundTaskHandler();
			txCorrelator = new TransactionCorrelatorInstance();
			devModeObservable = new TMObservable();
			configChangeObservable = new TMObservable();
			devModeConfigHandler = new DevModeConfigHandler();
			federationFriendsAccountVsAppsMappingContainer = new FederationFriendsAccountVsAppsMappingContainer();
		}

		public virtual void setupBootTransactionMonitor() {
			// Registers this monitor with both boot-side singletons so boot-layer interceptor code
			// can reach the non-boot implementation; until this runs they have no monitor to call.
			TransactionMonitorBootExtension.getInstance().setTransactionMonitor(this);
			TransactionMonitorBoot.getInstance().setNonBootTransactionMonitor(this);
		}

		public virtual void fillSnapshotWithCSD(ICurrentTransactionContext context, ICurrentRequestContext currentRequestContext) {
			// The segment data is built and attached only when the context already has both a
			// snapshot and a transaction; otherwise nothing changes.
			Snapshot snapshot = context.getSnapshot();
			if (snapshot != null) {
				AgentBusinessTransaction transaction = context.getTransaction();
				if (transaction != null) {
					CurrentSegmentData csd = csdProcessorHelper.addToCurrentSegmentData(context, transaction, currentRequestContext);
					snapshot.setCurrentSegmentData(csd);
				}
			}
		}

		/// <summary>
		/// Get this transaction's current exit call.  If there are no active exit calls, this returns null.
		/// </summary>
		/// <returns></returns>
		public virtual CurrentExitCall getCurrentExitCall() {
			// A thread's transaction context takes precedence; the request context is asked only
			// when no transaction is current, for example before a BT has been identified.
			if (getCurrentTransaction() != null) {
				return getCurrentTransaction().getCurrentExitCall();
			} else {
				if (getCurrentRequestContext() != null) {
					return getCurrentRequestContext().getCurrentExitCall();
				}
			}
			return null;
		}

		public virtual void initializeInjectedDependencies(IBCIEngineService bciEngine, IConfigManager configManager, SqlCacheHolder sqlCacheHolder, ITransactionSnapshotService snapshotService, ITransactionIdManager idManager, IAgentProperties agentProperties, ComponentMetricReporter componentMetricReporter, TransactionMetricReporter transactionMetricReporter, ApplicationMetricReporter applicationMetricReporter, AsyncCorrelationADDRepository asyncCorrelationADDRepository, DevModeConfig devModeConfig, BackendDataCache backendDataCache, EventHandler eventHandler, IAgentSchedulerManager schedulerManager, IAgentEventDataHandler eventDataHandler, IMetricHandler metricHandler, AsyncPayloadContextMap asyncPayloadContextMap, BTOverflowCounter btOverflowCounter, BusinessTransactionRegistry btRegistry, BTLogger btLogger, BTThresholdCalculator btThresholdCalculator, ErrorMonitor errorMonitor, ThreadLocalManager threadLocalManager, ISegmentManager segmentManager, AsyncInstrumentationStrategy asyncInstrumentationStrategy, AnalyticsConfigState analyticsConfigState, CurrentSegmentDataProcessorHelper csdProcessorHelper, AgentEventChannel agentEventChannel, ToggleNodePropertyHandler togglePropertyHandler, BackendDiscoveryConfiguration backendDiscoveryConfiguration, SocketEventManager socketEventManager, CrossAppMetricPropertyListener crossAppMetricPropertyListener, com.alvirel.ee.util.selfmonitoring.AgentSelfMonitoringManager agentSelfMonitoringManager, OtelBridge otelBridge) {
			// Only stores references; nothing is started, so this must run before initialize,
			// which builds objects around these collaborators.
			this.configManager = configManager;
			this.sqlCacheHolder = sqlCacheHolder;
			this.snapshotService = snapshotService;
			this.bciEngine = bciEngine;
			this.idManager = idManager;
			this.agentProperties = agentProperties;
			this.componentMetricReporter = componentMetricReporter;
			this.transactionMetricReporter = transactionMetricReporter;
			this.applicationMetricReporter = applicationMetricReporter;
			this.asyncCorrelationADDRepository = asyncCorrelationADDRepository;
			this.devModeConfig = devModeConfig;
			this.backendDataCache = backendDataCache;
			this.eventHandler = eventHandler;
			// The event service is taken from the event handler right away, so the event handler
			// passed in must not be null.
			eventService = eventHandler.getEventService();
			this.schedulerManager = schedulerManager;
			agentEventDataHandler = eventDataHandler;
			this.metricHandler = metricHandler;
			this.asyncPayloadContextMap = asyncPayloadContextMap;
			this.btOverflowCounter = btOverflowCounter;
			businessTransactionRegistry = btRegistry;
			this.btLogger = btLogger;
			thresholdCalculator = btThresholdCalculator;
			this.errorMonitor = errorMonitor;
			this.threadLocalManager = threadLocalManager;
			this.segmentManager = segmentManager;
			this.asyncInstrumentationStrategy = asyncInstrumentationStrategy;
			this.analyticsConfigState = analyticsConfigState;
			this.csdProcessorHelper = csdProcessorHelper;
			this.agentEventChannel = agentEventChannel;
			this.togglePropertyHandler = togglePropertyHandler;
			this.backendDiscoveryConfiguration = backendDiscoveryConfiguration;
			this.socketEventManager = socketEventManager;
			this.crossAppMetricPropertyListener = crossAppMetricPropertyListener;
			this.agentSelfMonitoringManager = agentSelfMonitoringManager;
			this.otelBridge = otelBridge;
		}

		[Obsolete]
		public virtual void initialize(IServiceContext serviceContext) {
			// Needs the references stored by initializeInjectedDependencies; the reporters built
			// here wrap the injected metric handler and reporters.
			this.serviceContext = serviceContext;

			asyncMetricReporter = new AsyncMetricReporter(componentMetricReporter, transactionMetricReporter);
			infoPointMetricReporter = new InfoPointMetricReporter(metricHandler);
			backendMetricReporter = new BackendMetricReporter(metricHandler);
			backendCallHandler = new BackendCallHandler(componentMetricReporter, transactionMetricReporter);
			crossAppMetricReporter = new CrossAppMetricReporter(metricHandler, this, crossAppMetricPropertyListener);

			IAgentScheduledExecutorService scheduler = schedulerManager.getAgentGlobalScheduler();

			// The slow threshold read here is still 300 unless something changed it earlier,
			// because configure applies properties after this method.
			slowAndStallMonitor = AgentDelegateFactory.getAgentDelegate().createSlowAndStallMonitor(scheduler, slowRequestThreshold.get(), thresholdCalculator, configManager, snapshotService, eventService, asyncPayloadContextMap);
			// Gives the segment manager the stall monitor built just above, so this call must
			// follow the creation of slowAndStallMonitor.
			segmentManager.setStallRequestMonitor(slowAndStallMonitor.getStallRequestMonitor());
			deadlockDetector = new DeadlockDetector(eventService, configManager.getIConfigChannel(), scheduler);
			// Replaces the process-wide overflow handler used by bounded collections, so
			// collection overflows are reported through the error monitor and event data handler.
			BoundsOverFlowHandlerDelegate.getInstance().setOverFlowMonitor(new BoundedCollectionOverFlowHandler(errorMonitor, agentEventDataHandler));

			endToEndLatencyMonitor = new LatencyMonitor(configManager, bciEngine);

			// Measures CPU-time capture overhead once at startup and overwrites
			// enableBTCpuTimeMonitoring with the result.
			setupBTCPUCalculator();

			logGuidInjectionManager = new LogGuidInjectionManager();
			enrichedLogMetadataInjectionManager = new EnrichedLogMetadataInjectionManager(configManager.getIConfigChannel());
			var agentLogMetadataInjector = new global::AlviRel.Agent.Injectors.Log.AgentLogMetadataInjector();
			// The injector is not stored in a field; it is reachable only as a registered
			// property-change listener and registration-complete listener.
			configManager.registerConfigPropertyChangeListener(agentLogMetadataInjector);
			configManager.getIConfigChannel().registerRegistrationCompleteListener(agentLogMetadataInjector);
			// The system property turns enrichment on at startup only when it parses as true; the
			// "enable-log-metadata-enrichment" node property can change it later.
			if (StringOperations.safeParseBoolean(SystemUtils.getProperty("alvirel.enable.log.metadata.enrichment"), false)) {
				enrichedLogMetadataInjectionManager.setEnabled(true);
			}

			LogAppenderRuleApplier logAppenderRuleApplier = new LogAppenderRuleApplier(bciEngine);
			// Appender rules are applied once, when the monitor initializes.
			logAppenderRuleApplier.applyRules();
		}

		public virtual SlowAndStallRequestMonitor getSlowAndStallRequestMonitor() {
			return slowAndStallMonitor;
		}

		public virtual IBTThresholdCalculator getThresholdCalculator() {
			return thresholdCalculator;
		}

		public virtual bool isDisabled() {
			return disabled;
		}

		public virtual bool isPaused() {
			return paused;
		}

		public virtual void setPause(bool pause) {
			// Sets the pause flag directly; the same flag is also written by the
			// "pause-transaction-monitoring" property and by a hot disable.
			paused = pause;
		}

		public virtual void setBackendResolutionDelegate(BackendResolutionDelegate backendResolutionDelegate) {
			this.backendResolutionDelegate = backendResolutionDelegate;
		}

		/// <summary>
		/// Disable the transaction monitor.
		/// </summary>
		public virtual void disable() {
			// disabled is set before anything else so that new transactions and request contexts
			// are refused while the rest of the shutdown runs.
			logger.Debug(TX_MONITOR_IS_DISABLED);
			// Records whether this call turned the interceptors off, so the finally block turns
			// them back on only in that case and leaves them alone if they were already off.
			bool doReEnable = false;
			disabled = true;
			// Tells the async correlation repository about the hot disable before the optional
			// pause starts.
			asyncCorrelationADDRepository.onHotDisable();
			try {
				if (pauseBeforeReset > 0) {
					// turn off the entry point interceptors
					if (!BaseMethodInterceptorDelegatorBoot.isDisabled()) {
						BaseMethodInterceptorDelegatorBoot.disable();
						doReEnable = true;
						logger.Debug("MethodInterceptorDelegators have been disabled");
					}

					// allow existing transactions time to finish
					try {
						// With the default of 5 this blocks the calling thread for 5000 ms so
						// transactions already in progress can finish; an interrupt only ends the
						// wait early and is logged.
						Thread.Sleep(pauseBeforeReset * 1000);
					} catch (System.Threading.ThreadInterruptedException e) {
						logger.Debug(e, "InterruptedException caught pausing during hotDisableServices()");
					}
				}
			} catch (Exception t) {
				logger.Warn(t, "Cannot clear BT Context thread local map - TM disable may not clear out all existing request data");
			} finally {
				// Runs even when the pause throws, so interceptors that this call switched off are
				// switched back on; the monitor itself stays disabled until enable() runs.
				if (doReEnable) {
					BaseMethodInterceptorDelegatorBoot.enable();
					logger.Debug("MethodInterceptorDelegatorBoot have been re-enabled");
				}
			}
		}

		/// <summary>
		/// Re-enable the transaction monitor.
		/// </summary>
		public virtual void enable() {
			logger.Debug(TX_MONITOR_IS_ENABLED);
			// Only clears the flag and informs the async repository; interceptors were already
			// switched back on at the end of disable().
			disabled = false;
			asyncCorrelationADDRepository.onHotEnable();
		}

		/// <summary>
		/// Each component is null-checked because this may run before initialize has built them;
		/// the top-backends processor is fetched from the injector without a check.
		/// </summary>
		public virtual void onTransactionMonitorHotDisable() {
			if (businessTransactionRegistry != null) {
				logger.Debug("Hot disabling BT Registry");
				businessTransactionRegistry.onTransactionMonitorHotDisable();
			}

			if (componentMetricReporter != null) {
				componentMetricReporter.onTransactionMonitorHotDisable();
			}

			if (applicationMetricReporter != null) {
				applicationMetricReporter.onTransactionMonitorHotDisable();
			}

			if (infoPointMetricReporter != null) {
				infoPointMetricReporter.onTransactionMonitorHotDisable();
			}

			if (backendMetricReporter != null) {
				backendMetricReporter.onTransactionMonitorHotDisable();
			}

			if (slowAndStallMonitor != null) {
				slowAndStallMonitor.onTransactionMonitorHotDisable();
			}

			if (errorMonitor != null) {
				errorMonitor.onTransactionMonitorHotDisable();
			}

			if (segmentManager != null) {
				segmentManager.onTransactionMonitorHotDisable();
			}

			if (crossAppMetricReporter != null) {
				crossAppMetricReporter.onTransactionMonitorHotDisable();
			}

			LifeCycleManager.getInjector().getTopBackendsProcessor().hotDisable();

			// Resets node-wide state: the pause is lifted and the correlation-header warning count
			// starts again from zero.
			paused = false;
			nCorrelationHeaderSizeWarnings = 0;
			// The two log managers are not null-checked, so this method needs initialize to have
			// run.
			logGuidInjectionManager.reset();
			enrichedLogMetadataInjectionManager.reset();
		}

		public virtual void onTransactionMonitorHotEnable() {
			// Fewer components take part than in the hot-disable path; the registry, the other
			// reporters and the monitors get no enable call here.
			if (segmentManager != null) {
				segmentManager.onTransactionMonitorHotEnable();
			}

			if (applicationMetricReporter != null) {
				applicationMetricReporter.onTransactionMonitorHotEnable();
			}

			if (crossAppMetricReporter != null) {
				crossAppMetricReporter.onTransactionMonitorHotEnable();
			}

			LifeCycleManager.getInjector().getTopBackendsProcessor().hotEnable();
		}

		public virtual void onTransactionMonitorServiceProxyDisable() {
			// Only the component and application reporters are told; they get the same hot-disable
			// call used by the full hot disable.
			if (componentMetricReporter != null) {
				componentMetricReporter.onTransactionMonitorHotDisable();
			}

			if (applicationMetricReporter != null) {
				applicationMetricReporter.onTransactionMonitorHotDisable();
			}
		}

		public virtual void onTransactionMonitorServiceProxyEnable() {
			// The registry gets its own proxy-enable call, while the application reporter reuses
			// its hot-enable call.
			if (businessTransactionRegistry != null) {
				businessTransactionRegistry.onTransactionMonitorServiceProxyEnable();
			}

			if (applicationMetricReporter != null) {
				applicationMetricReporter.onTransactionMonitorHotEnable();
			}
		}

		public virtual void startSnapshotIfNeeded(ICurrentTransactionContext currentTransactionContext, ICurrentRequestContext requestContext, RootNode rootNode) {
			// Snapshots are considered only when the service exists and the context is within
			// global snapshot limits.
			if (snapshotService != null && snapshotService.isWithinGlobalSnapshotLimits(currentTransactionContext)) {
				AgentBusinessTransaction agentBusinessTransaction = currentTransactionContext.getTransaction();
				// An unregistered transaction cannot carry a snapshot, so that case falls to the
				// else branch, which turns snapshots off for the context.
				if (agentBusinessTransaction != null && agentBusinessTransaction.isRegistered()) {
					// Locks on the context itself, the same object onTransactionEnd locks, so a
					// snapshot cannot start while the end path is finishing one.
					lock (currentTransactionContext) {
						// A new transaction whose snapshot is already enabled is left alone;
						// continuing transactions go on to the snapshot service even when the flag
						// is set.
						if (!currentTransactionContext.isContinuingTransaction() && currentTransactionContext.isSnapshotEnabled()) {
							return;
						}

						// A context that has already ended gets no snapshot.
						if (currentTransactionContext.isTransactionEnded()) {
							logger.Debug($"Transaction {currentTransactionContext} has already ended, will not create snapshot");
							return;
						}

						// The request context is passed on when present, so the service can use
						// request data; otherwise the overload without it is used.
						if (requestContext != null) {
							snapshotService.startSnapshotIfNeeded(currentTransactionContext, requestContext, rootNode);
						} else {
							snapshotService.startSnapshotIfNeeded(currentTransactionContext, rootNode);
						}
					}
				} else {
					logger.Debug($"Transaction is missing for ctc with GUID {currentTransactionContext.getRequestGUID()}, will not take snapshots");
					currentTransactionContext.setSnapshotEnabled(false);
				}
			} else {
				// Outside the global limits, only continuing transactions have snapshots switched
				// off; a new transaction keeps its flag unchanged.
				if (currentTransactionContext.isContinuingTransaction()) {
					currentTransactionContext.setSnapshotEnabled(false);
				}
			}
		}

		public virtual void onTransactionStart(ICurrentTransactionContext currentTransactionContext, RootNode rootNode) {
			// Delegates with a null request context, so startSnapshotIfNeeded uses the service
			// overload without request data.
			onTransactionStart(currentTransactionContext, null, rootNode);
		}

		public virtual void onTransactionStart(ICurrentTransactionContext currentTransactionContext, ICurrentRequestContext requestContext, RootNode rootNode) {
			// The snapshot decision runs first, so later steps see the context's final snapshot
			// state.
			startSnapshotIfNeeded(currentTransactionContext, requestContext, rootNode);

			// Resource monitoring:  Time Tx start
			if (currentTransactionContext.getDataHandler() != null) {
				// Resource monitoring starts only for contexts that already have a data handler;
				// addToTransactionHolder is where a handler is attached.
				currentTransactionContext.getDataHandler().initResourceMonitoring();
			}

			// Analytics: Notify Tx started
			IAnalyticsCollector analyticsCollector = getBTContext().getAnalyticsCollector();
			if (analyticsCollector.isEnabled() && this.shouldReportToAnalytics(currentTransactionContext)) {
				// Reached only when shouldReportToAnalytics returned true, which needs a non-null
				// transaction, so getTransaction() can be dereferenced here.
				this.logger.Debug($"Analytics:notifyTransactionStart: {currentTransactionContext.getTransaction().getId()}");
				analyticsCollector.notifyTransactionStart(currentTransactionContext);
			} else {
				// Uses a null-conditional call because this branch is also reached when the
				// context has no transaction.
				this.logger.Debug($"Analytics:Did not notifyTransactionStart: {currentTransactionContext.getTransaction()?.getId()} reason:enabled={analyticsCollector.isEnabled()}, enabled for tx={this.shouldReportToAnalytics(currentTransactionContext)}");
			}

			// SocketEvents:  Time Tx start
			if (socketEventManager.isEnabled()) {
				// The socket event manager is notified at both the start and the end of a
				// transaction when it is enabled.
				socketEventManager.notifySocketEventForTransaction(currentTransactionContext);
			}

			// Log GUID: Notify Tx started
			if (this.shouldInjectGuid(currentTransactionContext)) {
				this.logGuidInjectionManager.onStart(currentTransactionContext);
			}
			if (enrichedLogMetadataInjectionManager != null && enrichedLogMetadataInjectionManager.isEnabled()) {
				this.enrichedLogMetadataInjectionManager.onStart(currentTransactionContext);
			}
		}

		public virtual void startSnapshotForSampledError(ICurrentTransactionContext transactionContext, long registeredTransactionId) {
			// Ids of zero or below are ignored, so no sampled-error snapshot starts for them.
			if (registeredTransactionId > 0) {
				snapshotService.startSnapshotForSampledError(transactionContext, registeredTransactionId);
			}
		}

		/// <summary>
		/// PERF-SENSITIVE.
		/// If it has started, finish the snapshot of the transaction. </summary>
		/// <param name="currentTransactionContext"> </param>
		public virtual void onTransactionEnd(ICurrentTransactionContext currentTransactionContext) {
			// The socket notification happens before the lock, so it does not wait on a snapshot
			// start running in startSnapshotIfNeeded.
			if (socketEventManager.isEnabled()) {
				socketEventManager.notifySocketEventForTransaction(currentTransactionContext);
			}

			lock (currentTransactionContext) {
				// Only an unfinished snapshot is finished; a continuing transaction is also
				// removed from inflight tracking at that point.
				if (currentTransactionContext.getSnapshot() != null && !currentTransactionContext.getSnapshot().isSnapshotFinished()) {
					this.snapshotService.finishSnapshotIfNeeded(currentTransactionContext);
					if (currentTransactionContext.isContinuingTransaction() && slowAndStallMonitor != null) {
						slowAndStallMonitor.removeInflightTransaction(currentTransactionContext);
					}
				}
				// Runs whether or not a snapshot was finished, inside the same lock.
				currentTransactionContext.shutDownSnapshotCluster();
			}
		}

		public virtual ITransactionSnapshotService getSnapshotService() {
			return snapshotService;
		}

		public virtual DevModeConfigHandler getDevModeConfigHandler() {
			return devModeConfigHandler;
		}

		public virtual ErrorMonitor getErrorMonitor() {
			return errorMonitor;
		}

		public virtual com.alvirel.ee.agent.appagent.services.transactionmonitor.spi.IErrorMonitor getErrorMonitorIntf() {
			return errorMonitor;
		}

		public virtual IBTLogger getBtLogger() {
			return btLogger;
		}

		public virtual void setExcludedBusinessTransactions(ADHashSet<com.alvirel.ee.rest.controller.request.ExcludedBT> excludedBTsFromController) {
			// The set must not be null: the loop below enumerates it directly.
			excludedBTs = excludedBTsFromController;
			foreach (com.alvirel.ee.rest.controller.request.ExcludedBT excludedBT in excludedBTsFromController) {
				logger.Debug($"setting excluded BT on the agent [{excludedBT.getName()}]");
				// Each excluded BT is removed from the registry by name and entry-point type, so a
				// BT already registered stops being tracked.
				businessTransactionRegistry.removeTransaction(excludedBT.getName()
					, excludedBT.getEntryPointTypeString()
				);
			}
			// An empty set clears the lookup to null, and excludeBT then returns false for every
			// name.
			if (excludedBTsFromController.Count == 0) {
				excludedBtNames = null;
				logger.Info("Setting Excluded BTs [EMPTY]");
			} else {
				// A new map is filled and then published in one assignment, so excludeBT sees
				// either the old lookup or the complete new one. For example, pairs (Orders,
				// SERVLET) and (Orders, WCF) give Orders mapped to {SERVLET, WCF}.
				ADMap<string, ADHashSet<string>> excludedBTnamesNew = new ADHashMap<string, ADHashSet<string>>();
				foreach (com.alvirel.ee.rest.controller.request.ExcludedBT excludedBT in excludedBTsFromController) {
					ADHashSet<string> entryPointSet = excludedBTnamesNew.@get(excludedBT.getName());
					if (entryPointSet == null) {
						entryPointSet = new ADHashSet<string>();
						excludedBTnamesNew.put(excludedBT.getName(), entryPointSet);
					}
					entryPointSet.add(excludedBT.getEntryPointTypeString());
				}
				logger.Info($"Setting Excluded BTs {excludedBTnamesNew}");
				excludedBtNames = excludedBTnamesNew;
			}
		}

		/// <summary>
		/// Tests whether the BT associated with the given name has been excluded via the configuration properties
		/// </summary>
		/// <param name="name">  the string name of the BT </param>
		/// <param name="entryPointType">  the BT's entry point type string, possibly null, important to not exclude all BTs with the same name </param>
		/// <returns> true if the BT with this entry point type is excluded, false otherwise </returns>
		public virtual bool excludeBT(string name, string entryPointType) {
			// Both the name and the entry type must match; with Orders mapped to {SERVLET},
			// excludeBT("Orders", "WCF") is false and excludeBT("Orders", "SERVLET") is true.
			if (excludedBtNames != null && excludedBtNames.containsKey(name)) {
				ADHashSet<string> entryPointSet = excludedBtNames.@get(name);
				if (entryPointSet != null) {
					return entryPointSet.contains(entryPointType);
				}
			}
			return false;
		}

		/// <summary>
		/// Set the set of BT ids that have been flagged as background BTs
		/// </summary>
		/// <param name="backgroundBTs">  the set of BT ids </param>
		public virtual void setBackgroundBusinessTransactions(ADHashSet<long?> backgroundBTs) {
			// An empty set is stored as null, so isBackgroundTransaction can answer false without
			// a lookup.
			if (backgroundBTs != null && backgroundBTs.Count > 0) {
				this.backgroundBTs = backgroundBTs;
			} else {
				this.backgroundBTs = null;
			}
		}

		/// <summary>
		/// Test to see whether the BT has been flagged as a background BT
		/// </summary>
		/// <param name="id"> the BT's id </param>
		/// <returns> whether or not the BT has been marked as a background BT </returns>
		public virtual bool isBackgroundTransaction(long id) {
			// The long id is boxed to long? for the lookup, so it matches ids stored in the set by
			// value.
			return backgroundBTs != null && backgroundBTs.contains(id);
		}

		/// <summary>
		/// Sets the BTs that are marked for sending data to Analytics
		/// </summary>
		/// <param name="analyticsBTs"> the set of BT ids </param>
		public virtual void setAnalyticsBusinessTransactions(ADHashSet<long?> analyticsBTs) {
			// Same rule as for background BTs: an empty or null set is stored as null, and no
			// transaction is then reported to analytics.
			if (analyticsBTs != null && analyticsBTs.Count > 0) {
				analyticsConfigState.setAnalyticsBTs(analyticsBTs);
			} else {
				analyticsConfigState.setAnalyticsBTs(null);
			}
		}

		public virtual void setLogGuidInjectionBTs(ADHashSet<long?> logGuidInjectionBTs) {
			// An empty or null set is stored as null, so shouldInjectGuid returns false for every
			// transaction.
			if (logGuidInjectionBTs != null && logGuidInjectionBTs.Count > 0) {
				analyticsConfigState.setLogGuidInjectionBTs(logGuidInjectionBTs);
			} else {
				analyticsConfigState.setLogGuidInjectionBTs(null);
			}
		}

		public virtual bool shouldReportToAnalytics(ICurrentTransactionContext transactionContext) {
			// False for a null context, a context without a transaction, or a transaction whose id
			// is not in the analytics set.
			if (transactionContext == null) {
				return false;
			}
			AgentBusinessTransaction transaction = transactionContext.getTransaction();
			if (transaction == null) {
				return false;
			}
			return analyticsConfigState.getAnalyticsBTs() != null && analyticsConfigState.getAnalyticsBTs().contains(transaction.getId());
		}

		public virtual bool shouldInjectGuid(ICurrentTransactionContext transactionContext) {
			// Uses the same checks as shouldReportToAnalytics, but against the log-GUID injection
			// set.
			if (transactionContext == null) {
				return false;
			}
			AgentBusinessTransaction transaction = transactionContext.getTransaction();
			if (transaction == null) {
				return false;
			}
			return analyticsConfigState.getLogGuidInjectionBTs() != null && analyticsConfigState.getLogGuidInjectionBTs().contains(transaction.getId());
		}

		public virtual ExitCallMonitoringConfiguration getExitCallMonitoringConfig() {
			return exitCallMonitoringConfig;
		}

		public virtual IMetricHandler getMetricService() {
			return metricHandler;
		}

		public virtual ComponentMetricReporter getComponentMetricReporter() {
			return componentMetricReporter;
		}

		public virtual AsyncMetricReporter getAsyncMetricReporter() {
			return asyncMetricReporter;
		}

		public virtual TransactionMetricReporter getTransactionMetricReporter() {
			return transactionMetricReporter;
		}

		public virtual CrossAppMetricReporter getCrossAppMetricReporter() {
			return crossAppMetricReporter;
		}

		public virtual ApplicationMetricReporter getApplicationMetricReporter() {
			return applicationMetricReporter;
		}

		public virtual InfoPointMetricReporter getInfoPointMetricReporter() {
			return infoPointMetricReporter;
		}

		public virtual BackendMetricReporter getBackendMetricReporter() {
			return backendMetricReporter;
		}

		public virtual BackendCallHandler getBackendCallHandler() {
			return backendCallHandler;
		}

		public virtual AsyncCorrelationADDRepository getAsyncCorrelationADDRepository() {
			return asyncCorrelationADDRepository;
		}

		public virtual com.alvirel.ee.util.selfmonitoring.AgentSelfMonitoringManager getAgentSelfMonitoringManager() {
			return agentSelfMonitoringManager;
		}

		public virtual AgentEventChannel getAgentEventChannel() {
			return agentEventChannel;
		}

		public virtual IConfigurationChannel getConfigChannel() {
			// Every configuration-channel lookup in this class goes through here, so configManager
			// must already be set.
			return configManager.getIConfigChannel();
		}

		public virtual ITransactionIdManager getIdManager() {
			return idManager;
		}

		public virtual string getConfiguredProperty(string key) {
			// Returns null for a key that was never configured; it fails if configure has not yet
			// set serviceProperties.
			return serviceProperties.@get(key);
		}

		public virtual bool isPropertyEnabled(string key) {
			string val = serviceProperties.@get(key);
			// Convert.ToBoolean accepts only "true" or "false", ignoring case and surrounding
			// spaces; any other non-null text, such as "1", throws a FormatException instead of
			// returning false.
			return val != null && Convert.ToBoolean(val);
		}

		public virtual void configure(IServiceConfig serviceConfig) {
			// Properties are applied before the latency monitor is configured, and
			// endToEndLatencyMonitor exists only after initialize.
			setServiceProperties(serviceConfig.getConfigProperties());
			endToEndLatencyMonitor.configure(serviceConfig);
		}

		private void setServiceProperties(ADMap<string, string> serviceProperties) {

			// Stored first, because the configuration built next and the handlers called below
			// read these properties.
			this.serviceProperties = serviceProperties;
			// A new exit-call configuration is built on every call, from the delegates set earlier
			// through setExitPointDelegates.
			exitCallMonitoringConfig = new ExitCallMonitoringConfiguration(serviceProperties, exitPointDelegates, genericExitPointDelegates);

			// Only these keys are applied here at startup and registered for change callbacks;
			// servicePropertyChanged also has branches for names not listed here.
			string[] propertyKeys = new string[] {"enable-transaction-correlation", "bt-data-request", "enable-default-http-error-code-reporter", "enable-bt-cpu-time-monitoring", "min-slow-request-capture-time", "slow-request-threshold", "enable-jms-receive-correlation", "slow-request-monitor-interval", "downstream-tx-detection-enabled", "http-backend-uri-resolution-first-n-segments", "http-backend-uri-resolution-last-n-segments", "max-depth-to-scan-for-connection", "max-log-messages-per-snapshot", "disable-correlation-split", "ignore-exitcall-on-reentry", "deadlock-detection-interval-in-seconds", "thread-cpu-capture-overhead-threshold-in-ms", "min-art-to-capture-bt-cpu", "enable-resultset-tracking", "disable-top-backend-monitoring", "use-pooling-hashmaps", "save-all-exit-calls", "max-deferred-exit-calls", "max-data-gatherers", "max-data-points-per-gatherer", "max-data-length-per-gatherer", "max-top-backends-to-process", "enable-soap-header-correlation", "pause-before-reset", "pause-transaction-monitoring", "delete-orphaned-crc-after", "max-saved-exit-calls", "use-local-only-sql-cache", "fall-back-to-ws-service-uri", "enable-spring-integration-entry-points", "max-correlation-header-size", "max-metric-name-length", "enable-axis2-transport-correlation", "use-old-servlet-split-for-get-parm-value-rule", "enable-completion-listener-correlation", "max-async-task-registrations-allowed", "max-backend-host-name-length", "heap-count-bci-enable", "heap-count-class-names-to-track", "heap-count-self-counting", "max-snapshot-sequence-size", "max-in-process-segments", "enable-spring-actuator-metrics"};
			IList<string> propertiesToManage = CollectionHelper.asList(propertyKeys);
			// Applies the current value of each managed key that is present, in the map's key
			// order; each call also notifies the config-change observers.
			foreach (string sp in serviceProperties.Keys) {
				if (propertiesToManage.Contains(sp)) {
					string propertyValue = serviceProperties.@get(sp);
					servicePropertyChanged("TransactionMonitoringService", sp, propertyValue);
				}
			}

			// Registers for later changes to the same keys that were just applied, so a changed
			// value reaches servicePropertyChanged with the same parsing rules.
			configManager.registerConfigPropertyChangeListener("TransactionMonitoringService", propertyKeys, (IServicePropertyListener)this);
			// The object overload is given this instance, which carries the
			// NodeProperty-attributed setters further down.
			configManager.registerConfigPropertyChangeListener((object)this);
			togglePropertyHandler.registerListenerForBooleanProperty("find-entry-points");
			togglePropertyHandler.registerListenerForBooleanProperty("log-request-payload");
			// The exit-call configuration listens to its own four keys; because it is rebuilt on
			// each configure, each configure registers the new instance.
			configManager.registerConfigPropertyChangeListener("TransactionMonitoringService", new string[] {"disable-exit-call-metrics-for", "disable-exit-call-snapshots-for", "disable-exit-call-correlation-for", "exit-call-correlation-advanced-disable"}, (IServicePropertyListener)exitCallMonitoringConfig);
			configManager.registerConfigPropertyChangeListener((object)ReflectionUtilityNodeProperty.getInstance());
		}

		public virtual string[] parseCommaSeparatedProperty(string key) {
			// The raw property value is handed to the string helper as is, including null when the
			// key is absent.
			return StringOperations.parseCommaSeparatedStringToArray(serviceProperties.@get(key));
		}

		public virtual bool isTestMode() {
			return getConfigChannel().isTestMode();
		}

		/// <summary>
		/// Return the current instance of the Bytecode Engine
		/// </summary>
		/// <returns> the current instance of IBCIEngineService, possibly null </returns>
		public virtual IBCIEngineService getBciEngine() {
			return this.bciEngine;
		}

		/// <summary>
		/// Snapshot pause. Includes the transaction so that a request to the general snapshot service can be made.
		/// </summary>
		/// <param name="transactionContext"> </param>
		public virtual void pauseSnapshot(ICurrentTransactionContext transactionContext) {
			snapshotService.pauseSnapshot(transactionContext);
		}

		/// <summary>
		/// Snapshot resume. Includes the transaction so that a request to the general snapshot service can be made.
		/// </summary>
		/// <param name="transactionContext"> </param>
		public virtual void resumeSnapshot(ICurrentTransactionContext transactionContext) {
			snapshotService.resumeSnapshot(transactionContext);
		}

		/// <summary>
		/// PERF-SENSITIVE.
		/// Add Transaction to the BT list for thread and begin monitoring
		/// </summary>
		/// <param name="transaction"> </param>
		public virtual ICurrentTransactionContext addTransactionToMonitor(AgentBusinessTransaction transaction) {
			// long.MinValue means no skew-adjusted start time was given, so
			// newTransactionToMonitor takes the current clock time.
			return newTransactionToMonitor(transaction, null, long.MinValue);
		}

		/// <summary>
		/// PERF-SENSITIVE.
		/// Add a transaction to the CTC with a different thread's reference and no parent segment.
		/// </summary>
		/// <param name="transaction"> </param>
		/// <param name="otherThread"> </param>
		[Obsolete]
		public virtual ICurrentTransactionContext addTransactionToMonitor(AgentBusinessTransaction transaction, Thread otherThread) {
			// Same as the single-argument overload but binds the context to the given thread
			// instead of the current one.
			return newTransactionToMonitor(transaction, otherThread, long.MinValue);
		}

		/// <summary>
		/// PERF-SENSITIVE.
		/// Add Transaction to the root of BT to monitor a thread
		/// </summary>
		/// <param name="transaction"> </param>
		/// <param name="thread"> the thread to associate the transaction to instead of the current thread </param>
		public virtual ICurrentTransactionContext newTransactionToMonitor(AgentBusinessTransaction transaction, Thread thread, long skewAdjustedStartTime) {
			// When disabled, no context is created and callers receive null.
			if (disabled) {
				logger.Debug($"Transaction monitoring is disabled, BT: {transaction} will not be tracked");
				return null;
			}
			ICurrentTransactionContext transactionContext = segmentManager.createContextForThread(transaction, thread, this, agentProperties);

			// Attaches the context to the calling thread's BT context before inflight tracking,
			// which reads that thread's request context.
			addToTransactionHolder(transactionContext);
			addToInflightTransactions(transactionContext);

			// The request GUID is read, or its identification context created, before the span is
			// decorated, so the GUID can be added as a span attribute.
			decorateSpanForNewTransaction(transaction, transactionContext.getRequestGUIDAndCreateTicIfNotExist());
			decorateSpanForTransaction(transaction);

			// Called for its side effect of filling infoProvider, which may stay null.
			getInfoProvider();
			if (infoProvider != null) {
				infoProvider.incrementNumberOfStartedTransactions(1);
			}

			long txStartTime;
			// Any positive value is trusted as the start time; zero, negative values and
			// long.MinValue fall back to the current clock.
			if (skewAdjustedStartTime > 0) {
				txStartTime = skewAdjustedStartTime;
			} else {
				txStartTime = ClockUtils.getCurrentTime();
			}

			if (logger.IsDebugEnabled && endToEndLatencyMonitor != null) {
				logger.Debug($"end to end latency monitor {endToEndLatencyMonitor.isEnabled()} adding skew adjusted time stamp [{ClockUtilsHelper.getDateFromLong(getConfigChannel().getSkewHandler().adjustWithSkew(txStartTime))}");
			}
			if (endToEndLatencyMonitor != null && endToEndLatencyMonitor.isEnabled()) {
				// The skew-adjusted start time is stored as a string, and only when the end-to-end
				// latency monitor exists and is enabled.
				transactionContext.setSkewAdjustedBeginTimestamp(Convert.ToString(getConfigChannel().getSkewHandler().adjustWithSkew(txStartTime)));
			}

			return transactionContext;
		}


		public virtual AgentBusinessTransaction getRemoteRegisteredTransaction(long id, IList<ComponentLink> componentLinks) {
			// Looks the id up first and reports it to the registry only if it is unknown, so
			// repeated calls with the same id reuse one registration.
			AgentBusinessTransaction registeredTransaction = businessTransactionRegistry.getRemoteRegistereredTransaction(id, componentLinks);
			if (registeredTransaction == null) {
				registeredTransaction = businessTransactionRegistry.reportRemoteRegisteredTransaction(id, componentLinks);
			}
			return registeredTransaction;
		}

		public virtual ICurrentTransactionContext addContinuingTransactionToMonitor(IList<string> unregisteredTransactionNames, IList<string> unregisteredTypes, IList<string> btComponentIDs, IList<string> matchCriteriaTypeList, IList<string> matchCriteriaValueList, IList<string> registeredIDs, BusinessTransactionType? type, IList<ComponentLink> componentLinks) {
			// Passes the same arguments straight through to the private builder.
			return generateTransactionContext(unregisteredTransactionNames,
				   unregisteredTypes,
				   btComponentIDs,
				   matchCriteriaTypeList,
				   matchCriteriaValueList,
				   registeredIDs,
				   type,
				   componentLinks);
		}

		private ICurrentTransactionContext generateTransactionContext(IList<string> unregisteredTransactionNames, IList<string> unregisteredTypes, IList<string> btComponentIDs, IList<string> matchCriteriaTypeList, IList<string> matchCriteriaValueList, IList<string> registeredIDs, BusinessTransactionType? type, IList<ComponentLink> componentLinks) {

			// When disabled, nothing is looked up or registered and null is returned.
			if (disabled) {
				logger.Debug($"Transaction monitoring is disabled, continuing BTs: {registeredIDs} will not be tracked");
				return null;
			}

			AgentBusinessTransaction transaction = null;
			// Registered ids take precedence; unregistered names are ignored whenever at least one
			// registered id is present.
			if (registeredIDs.Count != 0) {
				if (unregisteredTransactionNames.Count != 0) {
					logger.Debug($"Ignoring {unregisteredTransactionNames.Count} unregistered transaction names because registered IDs are present");
				}
				// Each id must be numeric, or Convert.ToInt64 throws. With several ids each is
				// looked up or reported in turn, and the last one becomes the transaction.
				foreach (string registeredId in registeredIDs) {
					long id = Convert.ToInt64(registeredId);
					AgentBusinessTransaction registeredTransaction = businessTransactionRegistry.getRemoteRegistereredTransaction(id, componentLinks);
					if (registeredTransaction == null) {
						registeredTransaction = businessTransactionRegistry.reportRemoteRegisteredTransaction(id, componentLinks);
					}
					transaction = registeredTransaction;
				}
			} else if (unregisteredTransactionNames.Count != 0) {
				// The type, component-id and match-type lists are read at the same index as the
				// names, so each must be at least as long as the name list.
				for (int i = 0; i < unregisteredTransactionNames.Count; i++) {
					String transactionName = unregisteredTransactionNames[i];
					String transactionType = unregisteredTypes[i];
					long btComponentID = Convert.ToInt64(btComponentIDs[i]);
					var matchCriteriaType = matchCriteriaTypeList[i];
					var matchCriteriaValue = "";
					// Only the first match-criteria value is used, whatever the index.
					if (matchCriteriaValueList.Count > 0) {
						matchCriteriaValue = matchCriteriaValueList[0];
					}
					DiscoveryNamingConfig discoveryNamingConfig = null;

					// A match type of "auto" means the BT was discovered, so a naming config
					// carries the value; any other type is reported as a custom BT.
					if (matchCriteriaType.Equals("auto")) {
						discoveryNamingConfig = new DiscoveryNamingConfig();
						discoveryNamingConfig.setNamingSchemeType(matchCriteriaValue);
					}

					// The registry is searched by name and type first, and a remote report is made
					// only when no registered transaction matches.
					AgentBusinessTransaction registeredTransaction = businessTransactionRegistry.getRegisteredTransaction(transactionName, transactionType, null);
					if (registeredTransaction == null) {
						if (discoveryNamingConfig == null) {
							registeredTransaction = businessTransactionRegistry.reportRemoteCustomTransaction(transactionName, transactionType, btComponentID, componentLinks);

						} else {
							registeredTransaction = businessTransactionRegistry.reportRemoteDiscoveredTransaction(transactionName, discoveryNamingConfig, transactionType, btComponentID, componentLinks);

						}
					}
					// As in the registered-id loop, the last name processed decides the
					// transaction.
					transaction = registeredTransaction;
				}
			} else {
				// Headers carrying neither ids nor names produce no context and a warning.
				logger.Warn("Invalid txn header state, a registered transaction ID or an unregistered transaction name is required");
				return null;
			}

			// The segment manager creates and starts the context, and it is then marked as
			// continuing and attached to this thread.
			ICurrentTransactionContext txContext = segmentManager.createAndStartNewTransaction(transaction, this);
			prepareContinuingTransactionContext(txContext, componentLinks);

			// Continuing transactions only get the tier attribute; the BT name, application and
			// GUID attributes are set only for new transactions.
			decorateSpanForTransaction(transaction);

			return txContext;
		}
		public virtual ICurrentTransactionContext addChildSegmentToMonitor(TransactionIdentificationContext tic) {

			// Unlike the header path there is no disabled check here;
			// prepareContinuingTransactionContext still skips attaching the context when disabled.
			AgentBusinessTransaction transaction = getRemoteRegisteredTransaction(tic.getBtID(), tic.getCallerChain());
			ICurrentTransactionContext txContext = segmentManager.beginSegment(tic, transaction);
			// The caller chain is cloned so later changes to the context's list do not alter the
			// chain held by the identification context.
			IList<ComponentLink> clonedCallerChain = CustomActivityUtil.clonedCallerChain(tic.getCallerChain());
			prepareContinuingTransactionContext(txContext, clonedCallerChain);
			return txContext;
		}

		private void prepareContinuingTransactionContext(ICurrentTransactionContext currentTxContext, IList<ComponentLink> componentLinks) {
			// The caller list and the continuing flag are set before addToTransactionHolder, so
			// the data handler and BT context see a fully marked context.
			currentTxContext.setCallerComponentList(componentLinks);
			currentTxContext.setContinuingTransaction(true);
			// Returns early when disabled, so in that case the context gets no data handler and is
			// not attached to the thread.
			addToTransactionHolder(currentTxContext);
			getInfoProvider();
			if (infoProvider != null) {
				infoProvider.incrementNumberOfContinuingTransactions(1);
			}
		}

		private void decorateSpanForNewTransaction(AgentBusinessTransaction transaction, string requestGuid) {
			string btInternalName = transaction.getInternalName();
			// A null internal name or request GUID is skipped rather than set as an empty
			// attribute; the application name is always set.
			if (btInternalName != null) {
				otelBridge.setSpanAttribute("torlelin.bt.name", btInternalName);
			}
			otelBridge.setSpanAttribute("torlelin.app.name", getApplicationName());
			if (requestGuid != null) {
				otelBridge.setSpanAttribute("torlelin.request.guid", requestGuid);
			}
		}

		private void decorateSpanForTransaction(AgentBusinessTransaction transaction) {
			otelBridge.setSpanAttribute("torlelin.tier.name", getTierName());
		}

		public virtual string getApplicationName() {
			return getConfigChannel().getApplicationName();
		}

		public virtual string getTierName() {
			return getConfigChannel().getComponentName();
		}

		public virtual string getCurrentBtName() {
			ICurrentTransactionContext ctc = getCurrentTransaction();
			// A local segment context reaches its BT through txn(); other contexts use
			// getTransaction(), and null is returned when there is no current transaction.
			if (ctc is LocalSegmentContext) {
				return ((LocalSegmentContext) ctc).txn().getBusinessTransaction().getInternalName();
			} else if (ctc != null) {
				AgentBusinessTransaction agentBusinessTransaction = ctc.getTransaction();
				if (agentBusinessTransaction != null) {
					return agentBusinessTransaction.getInternalName();
				}
			}
			return null;
		}

		public virtual string getRequestGuid() {
			ICurrentTransactionContext ctc = getCurrentTransaction();
			// Null when no transaction is current on this thread.
			if (ctc != null) {
				return ctc.getRequestGUID();
			}
			return null;
		}

		[Obsolete]
		public virtual IBTContext getBTContext() {
			// Asks the thread-local manager to return this thread's BT context, creating it when
			// missing; null comes back only when no manager has been set.
			if (getThreadLocalManager() != null) {
				return getThreadLocalManager().heavyDutyExtractOrCreateBTContext();
			} else {
				return null;
			}
		}

		public virtual void addToTransactionHolder(ICurrentTransactionContext currentTxContext) {
			// When disabled, the context is not attached, so the thread keeps whatever context it
			// had.
			if (disabled) {
				logger.Debug($"Transaction monitoring disabled, will not track CTC: {currentTxContext}");
				return;
			}

			// Each attach creates a new data handler, replacing any handler the context already
			// had.
			currentTxContext.setDataHandler(new TransactionDataHandler(currentTxContext));
			getBTContext().setCTC(currentTxContext);
			// The BT context copies the context's do-not-propagate setting.
			getBTContext().setDoNotPropagate(currentTxContext.isDoNotPropagate());

			// Attaching a transaction always turns downstream transaction detection back on for
			// this thread.
			enableDownstreamTransactionDetection();
		}

		public virtual bool isDownstreamTransactionDetectionDisabled() {
			// The override wins: when "downstream-tx-detection-enabled" is true, this returns
			// false without asking the thread's BT context.
			return !downstreamTxDetectionEnabledOverride && getBTContext().isDownstreamTransactionDetectionDisabled();
		}

		public virtual BTOverflowCounter getBTOverflowCounter() {
			return btOverflowCounter;
		}

		public virtual void disableDownstreamTransactionDetection() {
			getBTContext().disableDownstreamTransactionDetection();
		}

		public virtual void enableDownstreamTransactionDetection() {
			getBTContext().enableDownstreamTransactionDetection();
		}

		private void addToRequestHolder(ICurrentRequestContext currentRequestContext) {
			// Replaces the thread's request context with the given one.
			getBTContext().setCRC(currentRequestContext);
		}

		public virtual ICollection<long?> getAllBusinessTransactionIDs() {
			// Returns an empty list before a registry exists instead of failing.
			if (businessTransactionRegistry != null) {
				return businessTransactionRegistry.getAllBusinessTransactionIDs();
			} else {
				return AgentCollectionHelper.emptyList<long?>();
			}
		}

		public virtual AgentBusinessTransaction getBusinessTransaction(long? id) {
			// Needs the registry to be set.
			return businessTransactionRegistry.getBusinessTransactionForID(id);
		}

		/// <summary>
		/// PERF-SENSITIVE.
		/// Return the current Transaction (BT) on the context
		/// </summary>
		/// <returns> ICurrentTransactionContext - the transaction context </returns>
		[Obsolete]
		public virtual ICurrentTransactionContext getCurrentTransaction() {
			IBTContext btCtx = getBTContext();
			if (btCtx != null) {
				// While disabled, reading the current transaction also removes it from the thread,
				// so stale contexts are cleared as they are found.
				if (disabled) {
					logger.Debug("TM is disabled. Removing transaction from BTContext");
					btCtx.removeTransaction();
					return null;
				}
				return btCtx.getCurrentTransaction();
			}
			return null;
		}

		public virtual com.alvirel.ee.agent.appagent.services.transactionmonitor.spi.ICurrentTransactionContextBase getCurrentTransactionBase() {
			return getCurrentTransaction();
		}

		public virtual IBootTransactionContext getBootCurrentTransaction() {
			return getCurrentTransaction();
		}

		/// <summary>
		/// PERF-SENSITIVE. </summary>
		/// <param name="entryPointType"> a value from 
		/// <seealso cref="TransactionEntryPointTypeString"/> </param>
		/// <param name="transactionType"> one of 
		/// <seealso cref="BusinessTransactionType"/> </param>
		/// <param name="matchPointRule"> The MatchRule this current context is associated with </param>
		/// <param name="initialName"> Initial name assigned from a template or other origin </param>
		public virtual void setCurrentRequestContext(string entryPointType, BusinessTransactionType? transactionType, IMatchPointRule matchPointRule, string initialName) {

			// When disabled, the request context is removed rather than updated, and no match rule
			// is recorded.
			if (disabled) {
				getBTContext().removeRequestContext();
				return;
			}
			ICurrentRequestContext crc = getBTContext().getCurrentRequestContext();
			// A request context is created only once per thread request; later calls add match
			// rules to the same context.
			if (crc == null) {
				logger.Debug($"setting new request context for entry point type [{entryPointType}] initial name [{initialName}]");
				crc = new CurrentRequestContext(entryPointType, transactionType);
				addToRequestHolder(crc);
			}
			logger.Debug($"added to match rules in current request context [{matchPointRule}]");
			// Called every time, so one request can collect several match rules with their initial
			// names.
			crc.addToMatchRules(matchPointRule, initialName);

			// Owner thread and stack are recorded only once, on the first call that finds no
			// stack; the cast requires the request context to implement IRequestThread.
			if (crc.getInitialStack() == null) {
				crc.setOwnerThread(Thread.CurrentThread);
				crc.setInitialStack(ThreadUtil.getStackTrace((IRequestThread) crc));
			}
		}

		public virtual void setUpCorrelationSelfCleanup(CorrelationHeaders headers) {
			// Returns nothing, so the caller does not learn whether a new request context was
			// created.
			setUpCorrelation(headers);
		}

		public virtual bool setUpCorrelation(CorrelationHeaders headers) {
			// Transformation id 0 and no interceptor mean the affinity check below is skipped.
			return setUpCorrelation(headers, 0, null);
		}

		public virtual void setUpTraceContext(string traceparentHeader, string tracestateHeader) {
			// Without a traceparent value no trace context is set; the tracestate value may be
			// null.
			if (traceparentHeader == null) {
				return;
			}
			getBTContext().setTraceContext(new TraceContext(traceparentHeader, tracestateHeader));
			logger.Trace($"Completed setting up trace context with traceparent: {traceparentHeader}, tracestate: {tracestateHeader}");
		}

		public virtual void setUpCorrelationAffinityCleanup(CorrelationHeaders headers, int transformationId, ATransactionEntryPointInterceptor interceptor) {
			// Passing the interceptor turns on the affinity check, which can discard a request
			// context that does not fit this transformation.
			setUpCorrelation(headers, transformationId, interceptor);
		}

		/// <summary>
		/// Returns true only when this call created the request context. Without a header object or
		/// its ralbevel header nothing happens, not even the disabled cleanup.
		/// </summary>
		private bool setUpCorrelation(CorrelationHeaders headers, int transformationId, ATransactionEntryPointInterceptor interceptor) {
			if (headers == null || headers.getRalbevelHeader() == null) {
				return false;
			}
			IBTContext btContext = getBTContext();
			if (disabled) {
				btContext.removeRequestContext();
				return false;
			}

			logger.Debug($"Setting up correlation with header :{headers}");
			ICurrentRequestContext currentRequestContext = btContext.getCurrentRequestContext();
			// The affinity check runs only when both a request context and an interceptor are
			// present; a context the interceptor rejects is marked purged for invalid affinity and
			// removed before a new one is made.
			if (currentRequestContext != null && interceptor != null && !interceptor.isCRCUsable(currentRequestContext, transformationId)) {
				((CurrentRequestContext)currentRequestContext).orphanedCRCDeleted(CurrentRequestContext.PurgeReason.invalidAffinity);
				currentRequestContext = null;
				btContext.removeRequestContext();
			}
			bool newCRC = false;
			if (currentRequestContext == null) {
				currentRequestContext = new CurrentRequestContext();
				addToRequestHolder(currentRequestContext);
				if (logger.IsTraceEnabled) {
					logger.Trace("New CRC added");
				}
				newCRC = true;
			}
			// Headers are stored, identification is switched back on, and only then are the
			// headers linked to the request context, which must exist at that point.
			btContext.setCorrelationHeaders(headers);
			currentRequestContext.setDisableTransactionIdentification(false);
			btContext.linkCorrelationHeaderToCRC();

			if (logger.IsTraceEnabled) {
				logger.Trace($"Completed setting up correlation with header :{headers}");
			}
			return newCRC;
		}

		public virtual void setUpInProcessCorrelation(ITransactionContinuationInfo continuationInfo) {
			IBTContext btContext = getBTContext();
			// When disabled, the request context is removed and the continuation info is dropped.
			if (disabled) {
				btContext.removeRequestContext();
				return;
			}
			logger.Debug($"Setting up correlation with continuation info :{continuationInfo}");
			ICurrentRequestContext currentRequestContext = btContext.getCurrentRequestContext();
			// Reuses an existing request context; a new one is created only when the thread has
			// none, and the info is then stored on the BT context.
			if (currentRequestContext == null) {
				currentRequestContext = new CurrentRequestContext();
				addToRequestHolder(currentRequestContext);
				logger.Trace("New CRC added");
			}
			btContext.setInProcessCorrelationInfo(continuationInfo);
			logger.Trace($"Completed setting up correlation with continuation info :{continuationInfo}");
		}

		public virtual bool setUpHTTPParametersForRequest(ADMap<string, string[]> @params) {
			var contextung = getBTContext();
			ICurrentRequestContext currentRequestContext = contextung.getCurrentRequestContext();
			// Returns true whenever no request context existed, even when disabled and nothing was
			// created; false means an existing context was updated or, when disabled, removed.
			if (currentRequestContext == null) {
				if (!disabled) {
					// A request context created here is typed as a Struts action before the
					// parameters are stored.
					currentRequestContext = new CurrentRequestContext(TransactionEntryPointTypeString.STRUTS_ACTION, BusinessTransactionType.STRUTS_ACTION);
					addToRequestHolder(currentRequestContext);
					currentRequestContext.setParamsForStrutsRequest(@params);
				}
				return true;
			}
			// The disabled check comes after the null check, so an existing context is removed
			// only when one is present.
			if (disabled) {
				contextung.removeRequestContext();
				return false;
			}
			currentRequestContext.setParamsForStrutsRequest(@params);
			return false;
		}

		public virtual ICurrentRequestContext setupServletRequestContext(object httpServletRequest, object httpServletResponse, string entryPointType, BusinessTransactionType? businessTransactionType) {
			// When disabled, the request context is removed and null is returned.
			if (disabled) {
				getBTContext().removeRequestContext();
				return null;
			}
			logger.Debug($"Setting up http servlet request :{httpServletRequest}");
			ICurrentRequestContext crc = getBTContext().getCurrentRequestContext();
			if (crc == null) {
				// An existing request context keeps its own entry type; the given type is used
				// only for a context created here.
				crc = new CurrentRequestContext(entryPointType, businessTransactionType);
				addToRequestHolder(crc);
			}
			crc.setHttpServletRequest(httpServletRequest);
			crc.setHttpServletResponse(httpServletResponse);
			return crc;
		}

		public virtual bool isServletRequestSet() {
			ICurrentRequestContext currentRequestContext = getBTContext().getCurrentRequestContext();
			// True only when a request context exists and already holds a servlet request object.
			if (currentRequestContext != null && currentRequestContext.getHttpServletRequest() != null) {
				return true;
			}

			return false;
		}

		public virtual IEventGenerationService getEventService() {
			return eventService;
		}

		/// <summary>
		/// PERF-SENSITIVE.
		/// Sets a flag on the current request context to signal that thread should 
		/// not participate in correlation
		/// </summary>
		/// <param name="entryPointType"> a value from
		/// <seealso cref="TransactionEntryPointTypeString"/> </param>
		/// <param name="transactionType"> one of 
		/// <seealso cref="BusinessTransactionType"/> </param>
		public virtual void disableTransactionDetectionForCurrentRequest(string entryPointType, BusinessTransactionType? transactionType) {
			// When disabled, the request context is removed instead of being flagged.
			if (disabled) {
				getBTContext().removeRequestContext();
				return;
			}
			var currentRequestContext = this.getBTContext().getCurrentRequestContext();
			if (currentRequestContext == null) {
				currentRequestContext = new CurrentRequestContext(entryPointType, transactionType);
				this.addToRequestHolder(currentRequestContext);
			}
			// The flag is set on the request context and downstream detection is turned off on the
			// BT context, so both mark this request as out of correlation.
			currentRequestContext.setDisableTransactionIdentification(true);
			disableDownstreamTransactionDetection();
		}

		/// <summary>
		/// Return the current CurrentRequestContext from the context or null.
		/// </summary>
		/// <returns> ICurrentRequestContext - the context </returns>
		[Obsolete]
		public virtual ICurrentRequestContext getCurrentRequestContext() {
			IBTContext btCtx = getBTContext();
			if (btCtx != null) {
				// While disabled, reading the request context also removes it from the thread.
				if (disabled) {
					logger.Debug("TM is disabled. Removing CRC from BTContext");
					btCtx.removeRequestContext();
					return null;
				}
				return btCtx.getCurrentRequestContext();
			}
			return null;
		}

		/// <summary>
		/// Remove the current transaction from the thread and reset the CRC
		/// </summary>
		public virtual void removeTransaction() {
			// Clears the request context too; exit calls use the overload with false to keep it.
			removeTransaction(true);
		}

		/// <summary>
		/// Remove the current transaction from the thread </summary>
		/// <param name="resetCRC"> boolean - should the CRC be reset.  Exit Calls will pass false </param>
		public virtual void removeTransaction(bool resetCRC) {
			removeTransaction(getBTContext(), resetCRC);
		}

		/// <summary>
		/// Remove the passed in transaction from the thread </summary>
		/// <param name="btContext"> The btcontext to remove the transaction from </param>
		/// <param name="resetCRC"> boolean - should the CRC be reset.  Exit Calls will pass false  </param>
		public virtual void removeTransaction(IBTContext btContext, bool resetCRC) {
			// Thread-local result-set, SQL and RMI caches are cleared even when no transaction is
			// current.
			ResultSetTracker.clearCacheForCurrentThread();
			sqlCacheHolder.flushCacheForCurrentThread();
			RMICorelationHolder.getRMICorelationHolder().clear();

			ICurrentTransactionContext transactionContext = btContext.getCurrentTransaction();
			if (transactionContext != null) {
				//Analytics: Notify Tx ended
				reportToAnalytics(btContext, transactionContext);

				// Log GUID: Notify Tx ended
				if (shouldInjectGuid(transactionContext)) {
					logGuidInjectionManager.onEnd();
				}
				if (enrichedLogMetadataInjectionManager != null && enrichedLogMetadataInjectionManager.isEnabled()) {
					enrichedLogMetadataInjectionManager.onEnd();
				}

				transactionContext.flushMetrics();

				// Contexts that start async work skip inflight removal and snapshot finishing
				// here.
				if (!transactionContext.isStartOfAsync()) {
					if (slowAndStallMonitor != null) {
						slowAndStallMonitor.removeInflightTransaction(transactionContext);
					}
					if (transactionContext.getSnapshot() != null && !transactionContext.getSnapshot().isSnapshotFinished()) {
						onTransactionEnd(transactionContext);
					}
				}

				// Uses the cached provider field without fetching it, so nothing is counted if
				// getInfoProvider has never been called.
				if (infoProvider != null && infoProvider.isDetailMode()) {
					infoProvider.incrementTranCount(transactionContext.getTransactionName());
				}

				// The segment ends only when a transaction was current.
				segmentManager.endSegment(transactionContext);
			}
			// Resets the BT context whether or not a transaction was current, with resetCRC passed
			// through.
			btContext.reset(resetCRC, false);
		}

		public virtual void removeTransactionWithoutReporting(ICurrentTransactionContext ctc) {

			// Only active contexts are handled; analytics is not notified and metrics are not
			// flushed.
			if (ctc != null && ctc.isActiveTransaction()) {
				ResultSetTracker.clearCacheForCurrentThread();
				// slowAndStallMonitor is used without a null check, so this needs initialize to
				// have run.
				slowAndStallMonitor.removeInflightTransaction(ctc);
				cleanupTransactionContext(ctc);
				Thread currentThread = Thread.CurrentThread;
				// Thread-locals are cleaned only when this thread is the one running the context;
				// the request context is removed in either case.
				if (isThreadRunningCTC(currentThread, ctc)) {
					removeRequestContext();
					cleanupThreadLocals(currentThread);
				} else {
					removeRequestContext();
				}
			}
		}

		public virtual void cleanupFromInterceptor(ILogger logger, LogLevel level) {
			IBTContext btContext = this.getBTContext();
			if (btContext != null) {
				Thread t = Thread.CurrentThread;
				ICurrentTransactionContext ctc = btContext.getCurrentTransaction();
				bool mustCleanup = false;
				// An active context found here is aborted and unregistered, and the caller's
				// logger records it at the caller's level.
				if (ctc != null && ctc.isActiveTransaction()) {
					mustCleanup = true;
					cleanupTransactionContext(ctc);
					logger.Log(level, "CTC associated with orphaned CRC is still marked as active!");
				}

				ICurrentRequestContext crc = btContext.getCurrentRequestContext();
				if (crc != null) {
					mustCleanup = true;
					logger.Log(level, "Found orphaned CRC:" + crc.ToString() + ".  Cleared");
				}

				// Thread-locals are cleaned only when an active context or a request context was
				// found.
				if (mustCleanup) {
					cleanupThreadLocals(t);
				}
			}
		}

		public virtual bool isBTLockdownInEffect() {
			return businessTransactionRegistry.isBTLockdownInEffect();
		}

		public virtual void setBTLockdownInEffect(bool value) {
			businessTransactionRegistry.setBTLockdownInEffect(value);
		}

		public virtual void cleanup(ICurrentTransactionContext ctc, InflightTransactionInfo inflightInfo) {
			// The thread comes from the inflight record and may differ from the calling thread;
			// its thread-locals are cleaned only if that thread's BT context still holds this
			// context.
			Thread t = inflightInfo.getThread();
			if (isThreadRunningCTC(t, ctc)) {
				cleanupThreadLocals(t);
			}
			// The context is cleaned whether or not the thread-locals were.
			cleanupTransactionContext(ctc);
		}

		private bool isThreadRunningCTC(Thread t, ICurrentTransactionContext ctc) {
			bool isThreadRunningCTC = false;
			if (getThreadLocalManager() != null) {
				// Reads another thread's BT context; the match is reference equality, so a newer
				// context on that thread blocks cleanup.
				IBTContext localBTContext = getThreadLocalManager().unsafeExtractBTContext(t);
				if (localBTContext != null) {
					isThreadRunningCTC = localBTContext.getCurrentTransaction() == ctc;
				}
				if (!isThreadRunningCTC) {
					logger.Debug($"Mismatch between thread [{ThreadUtil.getName(t)}] and {ctc}. Must not clean up thread locals.");
				}
			}
			return isThreadRunningCTC;
		}

		private void cleanupThreadLocals(Thread thread) {
			// Does nothing when no thread-local manager is set.
			if (getThreadLocalManager() != null) {
				getThreadLocalManager().unsafeCleanupThreadLocals(thread, true);
			}
		}

		private void cleanupTransactionContext(ICurrentTransactionContext context) {
			if (context == null) {
				return;
			}
			// An unfinished snapshot is force-aborted, not finished.
			var snapshot = context.getSnapshot();
			if (snapshot != null) {
				snapshot.forceAbort();
			}
			var txDelegate = (ITransactionDelegate) TransactionMonitoringService.getTransactionDelegate();
			// Only on .NET is the context marked invalid before it leaves the watch list and id
			// manager.
			if (AgentProperties.getInstance().isDotNet()) {
				context.setInvalidated();
			}
			txDelegate.removeFromTransactionWatchList(context);
			idManager.removeTransaction(context);
		}

		public virtual void removeRequestContext() {
			// Removing the request context also turns downstream detection back on for this
			// thread.
			getBTContext().removeRequestContext();
			enableDownstreamTransactionDetection();
		}

		public virtual void setBusinessTransactionRegistry(ABusinessTransactionRegistry businessTransactionRegistry) {
			this.businessTransactionRegistry = businessTransactionRegistry;
		}

		public virtual IBusinessTransactionRegistry getTransactionRegistry() {
			return businessTransactionRegistry;
		}

		public virtual bool isEnableOnReceiveCorrelation() {
			return enableJMSReceiveCorrelation;
		}

		public virtual bool isEnableCompletionListenerCorrelation() {
			return enableCompletionListenerCorrelation;
		}

		public virtual bool isTransactionCorrelationEnabled() {
			return correlateTransaction;
		}

		private void setTransactionCorrelationEnabled(bool correlateTransaction) {
			this.correlateTransaction = correlateTransaction;
			// Only turning correlation off is logged.
			if (!correlateTransaction) {
				logger.Info("Transaction correlation is disabled for node. Incoming request headers will not be read to check for continuing transaction");
			}
		}

		public virtual bool isCollectUserDataSync() {
			return collectUserDataSync;
		}

		public virtual bool isEnableDefaultHTTPErrorCode() {
			return enableDefaultHTTPErrorCode;
		}

		public virtual bool isCaptureErrorURLs() {
			return captureErrorURLs;
		}

		public virtual void setCaptureErrorURLs(bool captureErrorURLs) {
			this.captureErrorURLs = captureErrorURLs;
		}

		public virtual bool isBTCpuTimeMonitoringEnabled() {
			// Dev mode forces CPU-time monitoring on.
			return enableBTCpuTimeMonitoring || devMode;
		}

		public virtual bool isBTBlockWaitTimeMonitoringEnabled() {
			return enableBtBlockWaitTimeMonitoring;
		}

		public virtual int getMinSlowRequestCaptureTime() {
			return minSlowRequestCaptureTime;
		}

		public virtual void servicePropertyChanged(string serviceName, string propertyName, string newPropertyValue) {
			// Each branch parses the new text with a fallback: many branches fall back to the
			// current value, so unparsable text leaves them unchanged, while others fall back to
			// fixed defaults.
			logger.Info($"Applying '{propertyName}', '{newPropertyValue}'");
			if (propertyName.Equals("enable-transaction-correlation")) {
				setTransactionCorrelationEnabled(StringOperations.safeParseBoolean(newPropertyValue, true));
			} else if (propertyName.Equals("bt-data-request")) {
				// The registry must be set, and an unparsable value means true.
				businessTransactionRegistry.setBTDataRequest(StringOperations.safeParseBoolean(newPropertyValue, true));
			} else if (propertyName.Equals("enable-jms-receive-correlation")) {
				enableJMSReceiveCorrelation = StringOperations.safeParseBoolean(newPropertyValue, enableJMSReceiveCorrelation);
			} else if (propertyName.Equals("enable-completion-listener-correlation")) {
				enableCompletionListenerCorrelation = StringOperations.safeParseBoolean(newPropertyValue, enableCompletionListenerCorrelation);
			} else if (propertyName.Equals("collect-user-data-sync")) {
				collectUserDataSync = StringOperations.safeParseBoolean(newPropertyValue, true);
			} else if (propertyName.Equals("enable-default-http-error-code-reporter")) {
				enableDefaultHTTPErrorCode = StringOperations.safeParseBoolean(newPropertyValue, true);
			} else if (propertyName.Equals("enable-bt-cpu-time-monitoring")) {
				enableBTCpuTimeMonitoring = StringOperations.safeParseBoolean(newPropertyValue, true);
			} else if (propertyName.Equals("min-slow-request-capture-time")) {
				// Example: "abc" keeps the current 200; "500" sets 500.
				minSlowRequestCaptureTime = StringOperations.safeParseInteger(newPropertyValue, minSlowRequestCaptureTime);
			} else if (propertyName.Equals("slow-request-threshold")) {
				// Both slow-request properties write the same atomic value and reschedule the slow
				// checker when the monitor exists.
				slowRequestThreshold.set(StringOperations.safeParseInteger(newPropertyValue, DEFAULT_SLOW_REQUEST_MONITOR_INTERVAL));
				if (slowAndStallMonitor != null) {
					this.slowAndStallMonitor.setupSlowChecker(slowRequestThreshold.get());
				}
			} else if (propertyName.Equals("slow-request-monitor-interval")) {
				slowRequestThreshold.set(StringOperations.safeParseInteger(newPropertyValue, DEFAULT_SLOW_REQUEST_MONITOR_INTERVAL));
				if (slowAndStallMonitor != null) {
					this.slowAndStallMonitor.setupSlowChecker(slowRequestThreshold.get());
				}
			} else if (propertyName.Equals("downstream-tx-detection-enabled")) {
				downstreamTxDetectionEnabledOverride = StringOperations.safeParseBoolean(newPropertyValue, false);
			} else if (propertyName.Equals("http-backend-uri-resolution-first-n-segments")) {
				httpBackendResolutionFirstNSegments = StringOperations.safeParseInteger(newPropertyValue, 0);
			} else if (propertyName.Equals("http-backend-uri-resolution-last-n-segments")) {
				httpBackendResolutionLastNSegments = StringOperations.safeParseInteger(newPropertyValue, 0);
			} else if (propertyName.Equals("max-depth-to-scan-for-connection")) {
				// Sets the recursion depth on the process-wide connection inspector.
				DBConnectionInspector.getDbConnectionInspector().setMaxRecursionLevel(StringOperations.safeParseInteger(newPropertyValue, DBConnectionInspector.DEFAULT_MAX_RECURSION_LEVEL));
			} else if (propertyName.Equals("ignore-exitcall-on-reentry")) {
				ignoreExitCallOnReEntry = StringOperations.safeParseBoolean(newPropertyValue, ignoreExitCallOnReEntry);
			} else if (propertyName.Equals("max-log-messages-per-snapshot")) {
				maxLogMessagesPerSnapshot = StringOperations.safeParseInteger(newPropertyValue, maxLogMessagesPerSnapshot);
			} else if (propertyName.Equals("disable-correlation-split")) {
				correlationSplitDisabled = StringOperations.safeParseBoolean(newPropertyValue, false);
			} else if (propertyName.Equals("enable-axis2-transport-correlation")) {
				enableAxis2TransportCorrelation = StringOperations.safeParseBoolean(newPropertyValue, enableAxis2TransportCorrelation);
			} else if (propertyName.Equals("use-old-servlet-split-for-get-parm-value-rule")) {
				useOldServletSplitOnGetParameterRule = StringOperations.safeParseBoolean(newPropertyValue, useOldServletSplitOnGetParameterRule);
			} else if (propertyName.Equals("enable-resultset-tracking")) {
				// The tracker's static flag is the inverse of the property, so "false" turns
				// tracking off for the process.
				ResultSetTracker.disabled = !StringOperations.safeParseBoolean(newPropertyValue, true);
			} else if (propertyName.Equals("deadlock-detection-interval-in-seconds")) {
				// deadlockDetector exists only after initialize, and each change reschedules it.
				deadlockDetector.schedule(StringOperations.safeParseInteger(newPropertyValue, DEFAULT_SLOW_REQUEST_THRESHOLD));
			} else if (propertyName.Equals("thread-cpu-capture-overhead-threshold-in-ms")) {
				threadCPUTimeTakenThresholdInMillis = StringOperations.safeParseInteger(newPropertyValue, threadCPUTimeTakenThresholdInMillis);
				// Runs the overhead measurement again, which overwrites enableBTCpuTimeMonitoring
				// with its result.
				this.setupBTCPUCalculator();
			} else if (propertyName.Equals("min-art-to-capture-bt-cpu")) {
				minARTToCaptureBTCPU = StringOperations.safeParseInteger(newPropertyValue, minARTToCaptureBTCPU);
			} else if (propertyName.Equals("save-all-exit-calls")) {
				saveAllExitCalls = StringOperations.safeParseBoolean(newPropertyValue, saveAllExitCalls);
			} else if (propertyName.Equals("disable-top-backend-monitoring")) {
				// Unparsable text counts as false, which enables the top-backends processor.
				if (StringOperations.safeParseBoolean(newPropertyValue, false)) {
					LifeCycleManager.getInjector().getTopBackendsProcessor().disable();
				} else {
					LifeCycleManager.getInjector().getTopBackendsProcessor().enable();
				}
			} else if (propertyName.Equals("max-top-backends-to-process")) {
				// Writes a static limit shared by the whole process; unparsable text sets 50.
				com.alvirel.ee.agent.appagent.services.transactionmonitor.topk.TopBackendsProcessor.MAX_TO_PROCESS_PER_RUN = StringOperations.safeParseInteger(newPropertyValue, 50);
			} else if (propertyName.Equals("use-pooling-hashmaps")) {
				poolableHashMapEnabled = StringOperations.safeParseBoolean(newPropertyValue, true);
			} else if (propertyName.Equals("max-deferred-exit-calls")) {
				maxDeferredExitCallCount = StringOperations.safeParseInteger(newPropertyValue, maxDeferredExitCallCount);
			} else if (propertyName.Equals("max-data-gatherers")) {
				maxDataGatherer = StringOperations.safeParseInteger(newPropertyValue, maxDataGatherer);
			} else if (propertyName.Equals("max-saved-exit-calls")) {
				maxSavedExitCalls = StringOperations.safeParseInteger(newPropertyValue, maxSavedExitCalls);
			} else if (propertyName.Equals("max-data-points-per-gatherer")) {
				maxDataPointsPerGatherer = StringOperations.safeParseInteger(newPropertyValue, maxDataPointsPerGatherer);
			} else if (propertyName.Equals("max-data-length-per-gatherer")) {
				maxDataLengthPerGatherer = StringOperations.safeParseInteger(newPropertyValue, maxDataLengthPerGatherer);
			} else if (propertyName.Equals("enable-soap-header-correlation")) {
				enableSoapHeaderCorrelation = StringOperations.safeParseBoolean(newPropertyValue, enableSoapHeaderCorrelation);
			} else if (propertyName.Equals("pause-before-reset")) {
				pauseBeforeReset = StringOperations.safeParseInteger(newPropertyValue, pauseBeforeReset);
			} else if (propertyName.Equals("delete-orphaned-crc-after")) {
				deleteOrphanedCRCsAfter = StringOperations.safeParseLong(newPropertyValue, deleteOrphanedCRCsAfter);
			} else if (propertyName.Equals("use-local-only-sql-cache")) {
				bool localVariable = StringOperations.safeParseBoolean(newPropertyValue, localOnlySQLCache);
				// The SQL cache switches strategy only when the value actually changes, so
				// repeating the same value does nothing.
				if (localVariable != localOnlySQLCache) {
					localOnlySQLCache = localVariable;
					if (localOnlySQLCache) {
						sqlCacheHolder.switchToLocalOnlyStrategy();
					} else {
						sqlCacheHolder.switchToDefaultStrategy();
					}
				}
			} else if (propertyName.Equals("fall-back-to-ws-service-uri")) {
				this.fallBackToWebServiceUri = StringOperations.safeParseBoolean(newPropertyValue, true);
				logger.Info($"Setting [{"fall-back-to-ws-service-uri"}] + to {fallBackToWebServiceUri}");
			} else if (propertyName.Equals("max-metric-name-length")) {
				// The setter logs and stores only when the length differs.
				setMaxMetricNameLength(StringOperations.safeParseInteger(newPropertyValue, maxMetricNameLength));
			} else if (propertyName.Equals("enable-spring-integration-entry-points")) {
				enableSpringIntegrationEntryPoints = StringOperations.safeParseBoolean(newPropertyValue, enableSpringIntegrationEntryPoints);
				if (enableSpringIntegrationEntryPoints) {
					logger.Info("Spring Integration Entry Point Detection is [enabled]");
				} else {
					logger.Info("Spring Integration Entry Point Detection is [disabled]");
				}
			} else if (propertyName.Equals("pause-transaction-monitoring")) {
				paused = StringOperations.safeParseBoolean(newPropertyValue, paused);
				logger.Info($"TransactionMonitoring.paused set to {paused}");
			} else if (propertyName.Equals("max-correlation-header-size")) {
				maxCorrelationHeaderSize = StringOperations.safeParseInteger(newPropertyValue, maxCorrelationHeaderSize);
				logger.Info($"{"max-correlation-header-size"} set to {maxCorrelationHeaderSize}");
			} else if (propertyName.Equals("should-rename-async-segments-on-run")) {
				renameAsyncSegmentsOnRun = StringOperations.safeParseBoolean(newPropertyValue, renameAsyncSegmentsOnRun);
				logger.Info($"{"should-rename-async-segments-on-run"} set to {renameAsyncSegmentsOnRun}");
			} else if (propertyName.Equals("max-async-task-registrations-allowed")) {
				// Unparsable text keeps the repository's current limit.
				int maxTaskRegistrations = StringOperations.safeParseInteger(newPropertyValue, asyncCorrelationADDRepository.getMaxAllowedAsyncTaskRegistrationRequests());
				asyncCorrelationADDRepository.setMaxAllowedAsyncTaskRegistrationRequests(maxTaskRegistrations);
			} else if (propertyName.Equals("max-backend-host-name-length")) {
				int maxBackendHostNameLength = StringOperations.safeParseInteger(newPropertyValue, this.maxBackendHostNameLength);
				// The cap is 256 and there is no lower bound: "1000" gives 256, "80" gives 80.
				this.maxBackendHostNameLength = maxBackendHostNameLength > MAX_BACKEND_HOST_NAME_LIMIT ? MAX_BACKEND_HOST_NAME_LIMIT : maxBackendHostNameLength;
			} else if (propertyName.Equals("heap-count-bci-enable")) {
				// Each heap-count property builds new attributes that keep the other two settings;
				// the raw text is passed to the constructor as is.
				heapCountingControlAttributes = new HeapCountingControlAttributesImpl(newPropertyValue, heapCountingControlAttributes.isCountingAllocationsInInterceptors(), heapCountingControlAttributes.getHeapCountClassNamesToTrack());
			} else if (propertyName.Equals("heap-count-class-names-to-track")) {
				heapCountingControlAttributes = new HeapCountingControlAttributesImpl(heapCountingControlAttributes.getConfiguredState().getStringRepresentation(), heapCountingControlAttributes.isCountingAllocationsInInterceptors(), newPropertyValue);
			} else if (propertyName.Equals("heap-count-self-counting")) {
				bool newSelfCounting = StringOperations.safeParseBoolean(newPropertyValue, heapCountingControlAttributes.isCountingAllocationsInInterceptors());
				heapCountingControlAttributes = new HeapCountingControlAttributesImpl(heapCountingControlAttributes.getConfiguredState().getStringRepresentation(), newSelfCounting, heapCountingControlAttributes.getHeapCountClassNamesToTrack());
			} else if (propertyName.Equals("max-in-process-segments")) {
				maxInProcessSegmentsPerBT = StringOperations.safeParseInteger(newPropertyValue, maxInProcessSegmentsPerBT);
				logger.Info($"{"max-in-process-segments"}{"set to "}{maxInProcessSegmentsPerBT}");
			} else if (propertyName.Equals("enable-spring-actuator-metrics")) {
				// Nothing to apply here
			}
			// Observers are notified after every property call, including names that match no
			// branch above.
			configChangeObservable.setChangedAndNotify(this);
		}

		private ADMap<string, ILogAppenderConfig> createLogAppenderConfigMap(ILogAppenderConfig[] configs) {
			ADMap<string, ILogAppenderConfig> map = new ADHashMap<string, ILogAppenderConfig>();
			// When two configs share a framework name, the later one overwrites the earlier.
			foreach (ILogAppenderConfig config in configs) {
				map.put(config.getFrameworkName(), config);
			}
			return map;
		}

		public virtual bool isFallBackToWebServiceUri() {
			return fallBackToWebServiceUri;
		}

		public virtual bool isUseOldServletSplitOnGetParameterRule() {
			return useOldServletSplitOnGetParameterRule;
		}

		/// <returns> the maximum storage space for data gatherers </returns>
		public virtual int getMaxDataGatherer() {
			return maxDataGatherer;
		}

		/// <returns> the maximum data length per gatherer </returns>
		public virtual int getMaxDataLengthPerGatherer() {
			return maxDataLengthPerGatherer;
		}

		/// <returns> the maximum storage space for data points </returns>
		public virtual int getMaxDataPointsPerGatherer() {
			return maxDataPointsPerGatherer;
		}

		private void setupBTCPUCalculator() {
			// Overwrites the CPU-time flag with the result of measuring capture overhead against
			// the current threshold.
			this.enableBTCpuTimeMonitoring = ThreadManagementBeanProviderFactory.getThreadManagementBeanProvider().measureCPUTimeCaptureOverHeadAndDetermineIfToEnable(threadCPUTimeTakenThresholdInMillis);
		}

		public virtual int getMinARTToCaptureBTCPU() {
			return minARTToCaptureBTCPU;
		}

		public virtual LatencyMonitor getEndToEndLatencyMonitor() {
			return endToEndLatencyMonitor;
		}

		public virtual bool isEndToEndLatencyMonitorEnabled() {
			// Needs initialize to have run, since the monitor is created there.
			return getEndToEndLatencyMonitor().isEnabled();
		}

		/// <summary>
		/// Returns the number of segments of the url that should be considered for HTTP backend resolution.
		/// </summary>
		/// <returns> non-negative Int </returns>
		public virtual int getHttpBackendResolutionFirstNSegments() {
			return httpBackendResolutionFirstNSegments;
		}

		/// <summary>
		/// Returns the number of segments of the url that should be considered in the last components of the URI for HTTP backend resolution.
		/// </summary>
		/// <returns> non-negative Int </returns>
		public virtual int getHttpBackendResolutionLastNSegments() {
			return httpBackendResolutionLastNSegments;
		}

		public virtual void addToInflightTransactions(ICurrentTransactionContext context) {
			AgentBusinessTransaction agentBusinessTransaction = context.getTransaction();
			// The context must have a transaction; tracking starts only when enabled, the monitor
			// exists and the BT asks for inflight slow detection.
			if (!disabled && slowAndStallMonitor != null && agentBusinessTransaction.isDetectInflightSlow()) {
				// The record holds the current thread, the current time and this thread's request
				// context at that moment.
				slowAndStallMonitor.addInflightTransaction(context,
					   new InflightTransactionInfo(Thread.CurrentThread, ClockUtils.getCurrentTime(), getBTContext().getCurrentRequestContext()));
			}
		}

		public virtual InflightTransactionInfo getInflightTransactionInfo(ICurrentTransactionContext context) {
			if (slowAndStallMonitor != null) {
				return slowAndStallMonitor.getInflightTransactionInfo(context);
			}
			return null;
		}

		public virtual bool shouldRenameAsyncSegmentsOnRun() {
			return renameAsyncSegmentsOnRun;
		}

		public virtual ToggleNodePropertyHandler getTogglePropertyHandler() {
			return togglePropertyHandler;
		}

		public virtual int getMaxLogMessagesPerSnapshot() {
			return maxLogMessagesPerSnapshot;
		}

		public virtual bool isCorrelationSplitDisabled() {
			return correlationSplitDisabled;
		}

		public virtual bool isAxis2TransportCorrelationEnabled() {
			return enableAxis2TransportCorrelation;
		}

		public virtual bool isIgnoreExitCallOnReEntry() {
			return ignoreExitCallOnReEntry;
		}

		public virtual ForkCorrelationInfo trackForkedJobInstance(object invokedObject, ForkCorrelationInfo obj) {
			return tmhls.trackForkedJobInstance(invokedObject, obj);
		}

		public virtual ForkCorrelationInfo lookupForkedJobInstance(object invokedObject) {
			return tmhls.lookupForkedJobInstance(invokedObject);
		}

		public virtual void trackCorrelationInfo(object invokedObject, ITransactionContinuationInfo continuationInfo) {
			// The async strategy decides the store: the helper keyed by object reference, or the
			// segment manager's future-task table.
			if (asyncInstrumentationStrategy.shouldUseConstructorInstrumentationForAsync()) {
				tmhls.trackCorrelationInfoByReference(invokedObject, continuationInfo);
			} else {
				// The segment manager accepts only SegmentOriginInfo; other continuation info is
				// dropped with a warning.
				if (continuationInfo is SegmentOriginInfo) {
					segmentManager.checkInFutureTask(invokedObject, (SegmentOriginInfo) continuationInfo);
				} else {
					logger.Warn($"Dropping in-process correlation info for {AgentReflectionUtility.getClassName(invokedObject.GetType())}. This may be normal if async-instrumentation-strategy was recently changed.");
				}
			}
		}

		public virtual ITransactionContinuationInfo withdrawInstanceForCorrelationInfo(object invokedObject, bool consumePayload) {
			if (asyncInstrumentationStrategy.shouldUseConstructorInstrumentationForAsync()) {
				// Consuming also removes the self-monitoring payload, and the lookup then removes
				// the entry; without consuming, the returned info is marked for multiple use.
				if (consumePayload) {
					agentSelfMonitoringManager.removePayload(invokedObject);
				}
				ITransactionContinuationInfo continuationInfo = tmhls.lookupInstanceForCorrelationInfoByReference(invokedObject, consumePayload);
				if (continuationInfo != null && !consumePayload) {
					continuationInfo.markForMultipleUse();
				}
				return continuationInfo;
			} else {
				// The segment strategy checks out the task when consuming and a clone of it
				// otherwise.
				if (consumePayload) {
					return segmentManager.checkOutFutureTask(invokedObject);
				} else {
					return segmentManager.checkOutClonedTask(invokedObject);
				}
			}
		}

		public virtual ITransactionContinuationInfo locateInstanceForCorrelationInfo(object invokedObject) {
			// Never consumes: the helper lookup passes false, and the segment manager only locates
			// the task.
			if (asyncInstrumentationStrategy.shouldUseConstructorInstrumentationForAsync()) {
				return tmhls.lookupInstanceForCorrelationInfoByReference(invokedObject, false);
			} else {
				return segmentManager.locateFutureTask(invokedObject);
			}
		}

		public virtual void removeInstanceForCorrelationInfo(object invokedObject) {
			if (asyncInstrumentationStrategy.shouldUseConstructorInstrumentationForAsync()) {
				// The lookup with consume set to true removes the entry, and its result is
				// discarded.
				tmhls.lookupInstanceForCorrelationInfoByReference(invokedObject, true);
				agentSelfMonitoringManager.removePayload(invokedObject);
			} else {
				segmentManager.cancelFutureTask(invokedObject);
			}
		}

		public virtual void trackCorrelationInfoByValue(object invokedObject, ITransactionContinuationInfo continuationInfo) {
			// By-value tracking always uses the helper, whatever the async strategy.
			tmhls.trackCorrelationInfoByValue(invokedObject, continuationInfo);
		}

		public virtual ITransactionContinuationInfo lookupInstanceForCorrelationInfoByValue(object invokedObject, bool consumePayload) {
			return tmhls.lookupInstanceForCorrelationInfoByValue(invokedObject, consumePayload);
		}

		public virtual void trackObjectAcrossThreadsCorrelationInfo(object correlationObject, object trackedObject) {
			tmhls.trackObjectAcrossThreadsCorrelationInfo(correlationObject, trackedObject);
		}

		public virtual object removeObjectAcrossThreadsCorrelationInfo(object correlationObject) {
			return tmhls.removeObjectAcrossThreadsCorrelationInfo(correlationObject);
		}

		public virtual object lookupObjectAcrossThreadsCorrelationInfo(object correlationObject) {
			return tmhls.lookupObjectAcrossThreadsCorrelationInfo(correlationObject);
		}

		public virtual void trackAsyncExitCorrelationInfo(object invokedObject, AsyncExitCorrelationInfo asyncExitCorrelationInfo) {
			tmhls.trackAsyncExitCorrelationInfo(invokedObject, asyncExitCorrelationInfo);
		}

		public virtual AsyncExitCorrelationInfo lookupAsyncExitCorrelationInfo(object invokedObject) {
			return tmhls.lookupAsyncExitCorrelationInfo(invokedObject);
		}

		public virtual void removeAsyncExitCorrelationInfo(object invokedObject) {
			tmhls.removeAsyncExitCorrelationInfo(invokedObject);
		}

		public virtual IEndUserDataContext getEUMContext() {
			return getBTContext().getEUMContext();
		}

		public virtual bool isPoolableHashMapEnabled() {
			return poolableHashMapEnabled;
		}

		public virtual bool isSaveAllExitCalls() {
			return saveAllExitCalls;
		}

		public virtual void setMetricService(IMetricHandler service) {
			metricHandler = service;
		}

		public virtual ThreadLocalManager getThreadLocalManager() {
			return threadLocalManager;
		}

		public virtual void setThreadLocalManager(ThreadLocalManager threadLocalManager) {
			this.threadLocalManager = threadLocalManager;
		}

		public virtual int getMaxDeferredExitCallCount() {
			return maxDeferredExitCallCount;
		}

		public virtual void setExitPointDelegates(IExitPointDelegate[] exitPointDelegates, ADConcurrentHashMap<string, IExitPointDelegate> genericExitPointDelegates) {
			// Used only when configure next builds the exit-call configuration.
			this.exitPointDelegates = exitPointDelegates;
			this.genericExitPointDelegates = genericExitPointDelegates;
		}

		public virtual bool isEnableSoapHeaderCorrelation() {
			return enableSoapHeaderCorrelation;
		}

		public virtual bool isEnableXmlIdentification() {
			// XML identification is on whenever the engine's XML rules are not disabled; bciEngine
			// must be set.
			return !bciEngine.isXMLRulesDisabled();
		}

		public virtual bool isEnableJsonIdentification() {
			return !bciEngine.isJSONRulesDisabled();
		}

		public virtual ADHashSet<com.alvirel.ee.rest.controller.request.ExcludedBT> getExcludedBTs() {
			return excludedBTs;
		}

		/// <summary>
		/// Indicates if response decoration should be enabled to support backend detection through
		/// load balancers and certain proxies
		/// </summary>
		/// <returns> true if should allow this, false otherwise </returns>
		public virtual bool isBackendResponseDecorationEnabled() {
			return enableBackendResponseDecoration;
		}

		public virtual CorrelationEntryHeaderType? getCorrelationEntryHeaderType() {
			// Always returns BOTH.
			return CorrelationEntryHeaderType.BOTH;
		}

		/// <summary>
		/// Called through the NodeProperty attribute when the node property changes.
		/// </summary>
		[NodeProperty(key = "enable-backend-response-decoration", defaultValue = false, description = "Flag to enable backend reidentification through load balancers via response decoration")]
		public virtual void setEnableBackendResponseDecoration(bool value) {
			logger.Info($"setEnableBackendResponseDecoration: {value}");
			enableBackendResponseDecoration = value;
		}

		[NodeProperty(key = "enable-all-rsd-error-propagation", defaultValue = "false", description = "Flag to enable async rsd errors to propagate to original RSD")]
		public virtual void setEnableAsyncRSDErrorProp(string enableAsyncRSDErrorProp) {
			logger.Info($"Set enableAsyncRSDErrorPropr to {enableAsyncRSDErrorProp}");
			// The stored ordinal is turned back into an enum value and passed to the helper with
			// the new text; the ordinal of the result is stored.
			TransactionSnapshotProperty.Config3WayValue? configValue = TransactionSnapshotPropertyHelper.get3WayConfigValue(enableAsyncRSDErrorProp, EnumHelper.getValues<TransactionSnapshotProperty.Config3WayValue>(typeof(TransactionSnapshotProperty.Config3WayValue))[this.enableAsyncRSDErrorProp]);
			this.enableAsyncRSDErrorProp = EnumHelper.getOrdinal((int)configValue.Value);
		}

		[NodeProperty(key = "enable-bt-block-wait-time-monitoring", defaultValue = false, description = "Flag to enable monitoring block and wait time for metrics")]
		public virtual void setEnableBtBlockWaitTimeMonitoring(bool enableBtBlockWaitTimeMonitoring) {
			logger.Info($"Set enableBtBlockWaitTimeMonitoring to {enableBtBlockWaitTimeMonitoring}");
			this.enableBtBlockWaitTimeMonitoring = enableBtBlockWaitTimeMonitoring;
		}

		public virtual TransactionSnapshotProperty.Config3WayValue? isEnableAllRSDErrorProp() {
			// Indexes the enum's value array with the stored ordinal.
			return EnumHelper.getValues<TransactionSnapshotProperty.Config3WayValue>(typeof(TransactionSnapshotProperty.Config3WayValue))[enableAsyncRSDErrorProp];
		}

		public virtual void registerMaxTransactionListener(Observer observer) {
			maxTransactionsObservable.addObserver(observer);
		}

		public virtual long getDeleteOrphanedCRCsAfter() {
			return deleteOrphanedCRCsAfter;
		}

		public virtual IServiceContext getServiceContext() {
			return serviceContext;
		}

		public virtual bool isLocalOnlySQLCache() {
			return localOnlySQLCache;
		}

		public virtual bool isSpringIntegrationEntryPointDetectionEnabled() {
			return enableSpringIntegrationEntryPoints;
		}

		public virtual int getMaxMetricNameLength() {
			return maxMetricNameLength;
		}

		public virtual void setMaxMetricNameLength(int maxMetricNameLength) {
			// Equal values do nothing and log nothing.
			if (this.maxMetricNameLength != maxMetricNameLength) {
				logger.Info($"Changing max metric length to: {maxMetricNameLength}");
				this.maxMetricNameLength = maxMetricNameLength;
			}
		}

		public virtual MetricAggregatorBackgroundTaskHandler getMetricAggregatorBackgroundTaskHandler() {
			return metricAggregatorBackgroundTaskHandler;
		}

		public virtual TransactionCorrelatorInstance getTxCorrelator() {
			return txCorrelator;
		}

		public virtual BackendDataCache getBackendDataCache() {
			return backendDataCache;
		}

		public virtual bool willReassignSelfServiceNodeToNewTier(IList<ComponentLink> callerChain, string originNodeId) {
			bool hasChanged = false;
			// An empty caller chain returns false; otherwise only the last link is examined.
			if (callerChain.Count > 0) {
				ComponentLink callerComponentLink = callerChain[callerChain.Count - 1];
				// All five conditions must hold: self service, generated component name, last
				// caller from this component, a non-empty origin node id, and a different node.
				// The config channel is then told.
				if (isSelfService() && isComponentNameGenerated() && isSameComponentIdAsSelf(callerComponentLink.getFromComponentID()) && !StringOperations.isEmpty(originNodeId) && !isSameNodeIdAsSelf(originNodeId)) {
					receivedContinuingTranFromSameComponent(callerComponentLink.getFromComponentID());
					hasChanged = true;
				}
			}
			return hasChanged;
		}

		public virtual bool handleBackendSelfResolution(IList<ComponentLink> callerChain) {
			// The chain must not be empty, since the last link is read without a check.
			ComponentLink callerComponentLink = callerChain[callerChain.Count - 1];
			// Only a target id containing the unresolved marker is parsed into a backend id and
			// reported as targeting this node; the parsed id must be numeric.
			if (callerComponentLink.getToComponentID().Contains("{[UNRESOLVED][")) {
				string unresolvedBackendID = UnresolvedComponentUtil.parseBackendCallID(callerComponentLink.getToComponentID());
				getTransactionRegistry().getExitCallRegistry().reportSelfAsBackendTarget(Convert.ToInt64(unresolvedBackendID));
				return true;
			}
			return false;
		}

		public virtual bool shouldForceBackendReResolution(long unresolvedBackendID) {
			// Ids of zero or below are never re-resolved.
			if (unresolvedBackendID <= 0) {
				return false;
			}
			var exitCallRegistry = getTransactionRegistry().getExitCallRegistry();
			ADLong unresolvedBackendIDAsADLong = new ADLong(unresolvedBackendID);
			string resolvedBackendID = exitCallRegistry.getComponentId(unresolvedBackendIDAsADLong);
			bool hasLargeProfileBackendResolver = false;
			// With no component for the id, forcing needs a large-profile resolver as the
			// delegate's last strategy.
			if (resolvedBackendID == null) {
				if (backendResolutionDelegate != null && backendResolutionDelegate.getLastStrategy() is LargeProfileBackendResolver) {
					hasLargeProfileBackendResolver = true;
				}
			}

			// Example: id 42 with no component, large-profile re-resolution on, not pending and
			// allowed gives a forced self-target, a recorded attempt and true.
			if (hasLargeProfileBackendResolver && LargeProfileBackendResolver.isReResolutionEnabled() && !exitCallRegistry.isAlreadyPendingSelfBackendResolution(unresolvedBackendIDAsADLong) && exitCallRegistry.isOkayToResolveBackend(unresolvedBackendIDAsADLong)) {
				logger.Warn($"Exit id {unresolvedBackendIDAsADLong} is not associated with any component. Marking backend for self resolution.");
				exitCallRegistry.reportSelfAsBackendTargetForced(unresolvedBackendIDAsADLong.get());
				exitCallRegistry.markExitResolveAttempt(unresolvedBackendIDAsADLong);
				return true;
			} else {
				// A missing component or "0" returns false.
				if (resolvedBackendID == null || resolvedBackendID.Equals(Convert.ToString(0L))) {
					return false;
				}
				IConfigurationChannel configChannel = getConfigChannel();

				// Example: id 42 resolves to "23" while this node's component is "17", not pending
				// and allowed, so it is forced to self and true is returned; a resolution to "17"
				// returns false.
				if (!configChannel.getComponentIDString().Equals(resolvedBackendID)) {
					if (!exitCallRegistry.isAlreadyPendingSelfBackendResolution(unresolvedBackendIDAsADLong) && exitCallRegistry.isOkayToResolveBackend(unresolvedBackendIDAsADLong)) {
						logger.Warn($"Exit id {unresolvedBackendIDAsADLong} is associated with component {resolvedBackendID}, not {configChannel.getComponentID()}. Marking backend for self resolution.");
						exitCallRegistry.reportSelfAsBackendTargetForced(unresolvedBackendIDAsADLong.get());
						exitCallRegistry.markExitResolveAttempt(unresolvedBackendIDAsADLong);
						return true;
					}
				}
			}
			return false;
		}

		public virtual void updateFederatedFriendAccountGuidsSet(ADHashSet<string> federatedFriendAccountGuidsSet) {
			// Replaces the set of federated friend account GUIDs used by isFederationFriend.
			federationFriendsAccountVsAppsMappingContainer.setFederatedFriendAccountGuidsSet(federatedFriendAccountGuidsSet);
		}

		public virtual bool isFederationFriend(string remoteAccountGuid) {
			return federationFriendsAccountVsAppsMappingContainer.isFederationFriend(remoteAccountGuid);
		}

		public virtual void registerDevModeListener(Observer observer) {
			devModeObservable.addObserver(observer);
		}

		public virtual long getNodeID() {
			return getConfigChannel().getNodeID();
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public virtual void setDevMode(bool devMode) {
			if (devMode != this.devMode) {
				this.devMode = devMode;
				//Notify observers
				devModeObservable.setChangedAndNotify(Convert.ToBoolean(this.devMode));

				if (devMode) {
					// Turning dev mode on creates a new monitor, and turning it off unregisters
					// the old one and drops it.
					devModeMonitor = new DevModeMonitor(metricHandler, devModeConfig);
				} else {
					if (devModeMonitor != null) {
						devModeMonitor.unregister();
						devModeMonitor = null;
					}
				}

				sendDevModeEventToController();
			}
		}

		public virtual void incrementNumCorrelationHeaderSizeWarnings() {
			// The counter is only ever reset by a hot disable.
			nCorrelationHeaderSizeWarnings++;
		}

		public virtual bool isNumMaxCorrelationHeaderSizeWarningsHit() {
			// Example: after 50 increments this is true and stays true until
			// onTransactionMonitorHotDisable resets the count.
			return nCorrelationHeaderSizeWarnings >= MAX_CORRELATION_HEADER_LIMIT_WARNING;
		}

		public virtual int getMaxCorrelationHeaderSize() {
			return maxCorrelationHeaderSize;
		}

		public virtual bool isDevMode() {
			return devMode;
		}

		private void sendDevModeEventToController() {
			AgentEventData eventData = new AgentEventData(ClockUtils.getCurrentTime(), 
				   NotificationSeverity.INFO,
				   EventType.AGENT_EVENT, 
				   (ADMap<string, string>) null,  //eventTags
				   "Dev Mode " + (devMode ? "enabled" : "disabled")); //eventMessage
			// Sent through the static channel method, with a message that reflects the dev-mode
			// value just set.
			AgentEventChannel.sendAgentEvent(eventData);
		}

		public virtual BackendDiscoveryConfiguration getBackendDiscoveryConfiguration() {
			return backendDiscoveryConfiguration;
		}

		private bool isSelfService() {
			return getConfigChannel().isSelfService();
		}

		private bool isComponentNameGenerated() {
			return getConfigChannel().isComponentNameGenerated();
		}

		private bool isSameComponentIdAsSelf(string componentId) {
			bool isSameComponent = false;

			// Returns false when there is no config channel.
			if (getConfigChannel() != null) {
				string selfComponentId = getConfigChannel().getComponentIDString();
				isSameComponent = StringOperations.eqOrNull(componentId, selfComponentId);
			}

			return isSameComponent;
		}

		private bool isSameNodeIdAsSelf(string originNodeId) {
			return StringOperations.eqOrNull(getConfigChannel().getNodeIDString(), originNodeId);
		}

		private void receivedContinuingTranFromSameComponent(string componentId) {
			getConfigChannel().receivedContinuingTranFromSameComponent(componentId);
		}

		public virtual ITransactionMonitorInfoProvider getInfoProvider() {
			// The provider is fetched lazily; while it is null the service is asked again on the
			// next call.
			if (infoProvider == null) {
				infoProvider = TransactionMonitoringService.getInfoProvider();
			}
			return infoProvider;
		}

		public virtual void setAsyncConfigs(com.alvirel.ee.rest.controller.request.AsyncTransactionConfigs asyncTransactionConfigs) {
			// The configs are stored first, then the ETE delegator is updated when one exists.
			this.asyncTransactionConfigs = asyncTransactionConfigs;
			// Update ETE delegate
			ETELatencyCorrelationDelegator eteDelegator = TransactionMonitoringService.getEteLatencyCorrelationDelegator();
			if (eteDelegator != null) {
				eteDelegator.serviceConfigChanged(asyncTransactionConfigs);
			}
		}

		public virtual com.alvirel.ee.rest.controller.request.AsyncTransactionConfigs getAsyncTransactionConfigs() {
			return asyncTransactionConfigs;
		}

		/// <summary>
		/// Return the max number of saved exit calls from the service property
		/// </summary>
		/// <returns> int Max saved exit calls </returns>
		public virtual int getMaxSavedExitCalls() {
			return maxSavedExitCalls;
		}

		public virtual SocketEventManager getSocketEventManager() {
			return socketEventManager;
		}

		public virtual int getMaxBackendHostNameLength() {
			return maxBackendHostNameLength;
		}

		/// <summary>
		/// Sets appender configs from the controller
		/// </summary>
		/// <param name="configs"> configs received from the controller </param>
		public virtual void setLogAppenderConfigs(ILogAppenderConfig[] configs) {
			analyticsConfigState.setLogAppenderConfigMap(createLogAppenderConfigMap(configs));
		}

		public virtual ADMap<string, ILogAppenderConfig> getLogAppenderConfigMap() {
			return analyticsConfigState.getLogAppenderConfigMap();
		}

		public virtual ILogAppenderConfig getAppenderConfigForFramework(string framework) {
			// Returns null when no appender map has been set.
			return analyticsConfigState.getLogAppenderConfigMap() == null ? null : getLogAppenderConfigMap().@get(framework);
		}

		public virtual IHeapCountingControlAttributes getHeapCountingControlAttributes() {
			return heapCountingControlAttributes;
		}

		public virtual void setHeapCountingControlAttributes(IHeapCountingControlAttributes newHeapAttrs) {
			// Replaces the whole object; later heap-count property changes build on it.
			heapCountingControlAttributes = newHeapAttrs;
		}

		public virtual void registerConfigChangeObserver(Observer listener) {
			configChangeObservable.addObserver(listener);
		}

		public virtual int getMaxInProcessCorrelation() {
			return maxInProcessSegmentsPerBT;
		}

		public virtual ISegmentManager getSegmentManager() {
			return segmentManager;
		}

		public virtual void reportToAnalytics(IBTContext btContext, ICurrentTransactionContext currentContext) {
			// The collector comes from the given BT context rather than the current thread's.
			IAnalyticsCollector analyticsCollector = btContext.getAnalyticsCollector();

			if (analyticsCollector.isEnabled() && this.shouldReportToAnalytics(currentContext)) {
				// A transaction counts as the root only when it neither starts async work nor
				// continues one from elsewhere.
				bool isTransactionRoot = !currentContext.isStartOfAsync() && !currentContext.isContinuingTransaction();
				analyticsCollector.notifyTransactionEnd(isTransactionRoot, currentContext.getTotalTime(), currentContext.isErrorInTransaction(), currentContext.getErrors());
			}
		}

		[NodeProperty(key = "enable-log-metadata-enrichment", defaultValue = false, description = "Node Property for enabling/disabling enriched log metadata")]
		public virtual void enableLogMetadataEnrichment(bool enableLogMetadataEnrichment) {
			logger.Info($"{"enable-log-metadata-enrichment"} set to {enableLogMetadataEnrichment}");
			// The manager is created in initialize, so this setter needs initialize to have run.
			enrichedLogMetadataInjectionManager.setEnabled(enableLogMetadataEnrichment);
		}

		/// <summary>
		/// The only Observable used by this class; it exposes one call that sets the changed flag
		/// and notifies.
		/// </summary>
		private class TMObservable : Observable {
			internal TMObservable() {
			}

			public virtual void setChangedAndNotify(object o) {
				// The changed flag is set immediately before notifying, in the same call.
				setChanged();
				notifyObservers(o);
			}
		}
	}

}
