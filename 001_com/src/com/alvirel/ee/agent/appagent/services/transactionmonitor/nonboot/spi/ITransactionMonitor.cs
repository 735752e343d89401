/*
 * Declares the main contract through which instrumentation drives a business transaction. It
 * combines ITransactionMonitorBase and INonBootTransactionMonitor. Members cover each stage of a
 * request: correlation setup from headers, trace context, HTTP parameters and the servlet request;
 * adding a transaction context to monitoring; onTransactionStart; snapshot and exit-call handling;
 * and finally onTransactionEnd and removeTransaction. Around this core sit accessors for
 * reporters, handlers, registries and services, plus many getters for configured limits and
 * feature switches. Several operations come as overloads that differ in how much context the
 * caller already holds, such as a request context, a thread or an explicit BT context.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi
{

	using System.Collections.Generic;
	using SnapshotService = com.alvirel.ee.agent.appagent.services.snapshot.nonboot.spi.ITransactionSnapshotService;
	using RootNode = com.alvirel.ee.agent.appagent.services.snapshot.callstack.RootNode;
	using BackendCallHandler = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.BackendCallHandler;
	using CorrelationHeaders = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.CorrelationHeaders;
	using CurrentExitCall = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.CurrentExitCall;
	using DevModeConfigHandler = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.DevModeConfigHandler;
	using MetricAggregatorBackgroundTaskHandler = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.MetricAggregatorBackgroundTaskHandler;
	using TransactionIdManager = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.ITransactionIdManager;
	using ToggleNodePropertyHandler = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.ToggleNodePropertyHandler;
	using AsyncExitCorrelationInfo = com.alvirel.ee.agent.appagent.services.transactionmonitor.http.correlation.async.AsyncExitCorrelationInfo;
	using BTOverflowCounter = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.BTOverflowCounter;
	using CrossAppMetricReporter = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.CrossAppMetricReporter;
	using AsyncMetricReporter = com.alvirel.ee.agent.appagent.services.transactionmonitor.async.correlation.AsyncMetricReporter;
	using AsyncCorrelationADDRepository = com.alvirel.ee.agent.appagent.services.transactionmonitor.async.correlation.AsyncCorrelationADDRepository;
	using LatencyMonitor = com.alvirel.ee.agent.appagent.services.transactionmonitor.async.messageprocessing.LatencyMonitor;
	using SocketEventManager = com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents.SocketEventManager;
	using ExitCallMonitoringConfiguration = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.ExitCallMonitoringConfiguration;
	using InflightTransactionInfo = com.alvirel.ee.agent.appagent.services.transactionmonitor.diagnostics.stalls.InflightTransactionInfo;
	using SlowAndStallRequestMonitor = com.alvirel.ee.agent.appagent.services.transactionmonitor.diagnostics.stalls.SlowAndStallRequestMonitor;
	using AgentEventChannel = com.alvirel.ee.agent.appagent.kernel.AgentEventChannel;
	using TransactionSnapshotProperty = com.alvirel.ee.agent.appagent.services.snapshot.spi.TransactionSnapshotProperty;
	using IEndUserDataContext = com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.IEndUserDataContext;
	using IConfigurationChannel = com.alvirel.ee.agent.appagent.kernel.spi.IConfigurationChannel;
	using IServiceContext = com.alvirel.ee.agent.appagent.kernel.spi.IServiceContext;
	using Cfg = com.alvirel.ee.agent.appagent.kernel.spi.data.IServiceConfig;
	using ITransactionMonitorBase = com.alvirel.ee.agent.appagent.services.transactionmonitor.spi.ITransactionMonitorBase;
	using EventGenerationService = com.alvirel.ee.agent.commonservices.eventgeneration.IEventGenerationService;
	using ExcludedBT = com.alvirel.ee.rest.controller.request.ExcludedBT;
	using AsyncTransactionConfigs = com.alvirel.ee.rest.controller.request.AsyncTransactionConfigs;
	using BusinessTransactionType = com.alvirel.ee.controller.api.dto.transactionmonitor.BusinessTransactionType;
	using CorrelationEntryHeaderType = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.CorrelationEntryHeaderType;
	using IMatchPointRule = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.IMatchPointRule;
	using AgentSelfMonitoringManager = com.alvirel.ee.util.selfmonitoring.AgentSelfMonitoringManager;
	using Observer = AlviRel.Utils.Wrappers.Observer;
	using com.alvirel.ee.util.csspecific.collections;

	/// <summary>
	/// This is the class used by instrumentation code to interact with the App Agent. Instrumentation code generates
	/// events which are sent to this class which then takes over processing. These events relate
	/// to the lifecycle of a transaction.
	/// </summary>
	public interface ITransactionMonitor : ITransactionMonitorBase, com.alvirel.ee.agent.appagent.boot.transactionmonitor.INonBootTransactionMonitor
	{

	  /// <summary>
	  /// Receives the kernel IServiceContext, the same type that getServiceContext returns further
	  /// down.
	  /// </summary>
	  void initialize(com.alvirel.ee.agent.appagent.kernel.spi.IServiceContext serviceContext);

	  /// <summary>
	  /// Exposes the slow and stall monitor. ISegmentManager separately accepts a
	  /// StallRequestMonitor through its own setter.
	  /// </summary>
	  SlowAndStallRequestMonitor getSlowAndStallRequestMonitor();

	  IBTThresholdCalculator getThresholdCalculator();


	  /// <param name="currentTransactionContext"> - the newly initiated BT's context </param>
	  /// <param name="rootNode"> - Optional, if it is already constructed (Async call based) </param>
	  void onTransactionStart(ICurrentTransactionContext currentTransactionContext, RootNode rootNode);

	  /// <summary>
	  /// Overload that also passes the ICurrentRequestContext explicitly, which the two-argument
	  /// form leaves out.
	  /// </summary>
	  void onTransactionStart(ICurrentTransactionContext currentTransactionContext, ICurrentRequestContext requestContext, RootNode rootNode);

	  /// <summary>
	  /// Takes the transaction context together with a registered transaction ID as a long.
	  /// </summary>
	  void startSnapshotForSampledError(ICurrentTransactionContext transactionContext, long registeredTransactionId);

	  /// <summary>
	  /// End counterpart of onTransactionStart. It takes only the transaction context, with no
	  /// request context or root node.
	  /// </summary>
	  void onTransactionEnd(ICurrentTransactionContext currentTransactionContext);

	  SnapshotService getSnapshotService();

	  com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.ErrorMonitor getErrorMonitor();

	  IBTLogger getBtLogger();

	  void setExcludedBusinessTransactions(ADHashSet<ExcludedBT> excludedBTs);

	  ADHashSet<ExcludedBT> getExcludedBTs();


	  /// <summary>
	  /// Checks a single name and entry point type and returns a bool. The excluded set itself is
	  /// replaced as a whole through setExcludedBusinessTransactions.
	  /// </summary>
	  bool excludeBT(string name, string entryPointType);

	  ExitCallMonitoringConfiguration getExitCallMonitoringConfig();

	  com.alvirel.ee.agent.appagent.kernel.nonboot.spi.IMetricHandler getMetricService();

	  com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.ComponentMetricReporter getComponentMetricReporter();

	  AsyncMetricReporter getAsyncMetricReporter();

	  com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.TransactionMetricReporter getTransactionMetricReporter();

	  com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.ApplicationMetricReporter getApplicationMetricReporter();

	  com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.InfoPointMetricReporter getInfoPointMetricReporter();

	  BackendCallHandler getBackendCallHandler();

	  AsyncCorrelationADDRepository getAsyncCorrelationADDRepository();

	  AgentSelfMonitoringManager getAgentSelfMonitoringManager();

	  string getConfiguredProperty(string key);

	  bool isPropertyEnabled(string key);

	  /// <summary>
	  /// Takes the IServiceConfig under its local alias Cfg. The property lookups around it read
	  /// values by string key.
	  /// </summary>
	  void configure(Cfg serviceConfig);

	  /// <summary>
	  /// Returns a string array for one key, whereas getConfiguredProperty returns a single string
	  /// for a key.
	  /// </summary>
	  string[] parseCommaSeparatedProperty(string key);

	  bool isTestMode();


	  ICurrentTransactionContext addTransactionToMonitor(AgentBusinessTransaction transaction);

	  /// <summary>
	  /// Marked Obsolete. newTransactionToMonitor takes the same transaction and thread plus a
	  /// skew-adjusted start time.
	  /// </summary>
	  [System.Obsolete]
	  ICurrentTransactionContext addTransactionToMonitor(AgentBusinessTransaction transaction, System.Threading.Thread otherThread);

	  ICurrentTransactionContext newTransactionToMonitor(AgentBusinessTransaction transaction, System.Threading.Thread otherThread, long skewAdjustedStartTime);

	  /// <summary>
	  /// Takes six string lists, a nullable BusinessTransactionType and a ComponentLink chain. The
	  /// lists are separate parameters, so the signature does not tie their lengths together.
	  /// </summary>
	  ICurrentTransactionContext addContinuingTransactionToMonitor(IList<string> unregisteredTransactionNames, IList<string> unregisteredTypes, IList<string> btComponentIDs, IList<string> matchCriteriaTypeList, IList<string> matchCriteriaValueList, IList<string> registeredIDs, BusinessTransactionType? type, IList<ComponentLink> componentLinks);

	  /// <summary>
	  /// Builds the context for a child segment from a TransactionIdentificationContext alone,
	  /// unlike the add methods above that take an AgentBusinessTransaction.
	  /// </summary>
	  ICurrentTransactionContext addChildSegmentToMonitor(com.alvirel.ee.agent.appagent.services.transactionmonitor.common.TransactionIdentificationContext tic);
	  IBTContext getBTContext();

	  void addToTransactionHolder(ICurrentTransactionContext currentTxContext);


	  ICollection<long?> getAllBusinessTransactionIDs();

	  AgentBusinessTransaction getBusinessTransaction(long? id);

	  ICurrentTransactionContext getCurrentTransaction();

	  /// <summary>
	  /// The transaction type is nullable and is passed with the entry point type, match point rule
	  /// and initial name. getCurrentRequestContext returns the request context.
	  /// </summary>
	  void setCurrentRequestContext(string entryPointType, BusinessTransactionType? transactionType, IMatchPointRule matchPointRule, string initialName);

	  /// <summary>
	  /// Returns a bool for the given CorrelationHeaders. The self-cleanup and affinity-cleanup
	  /// variants below take the same header type but return nothing.
	  /// </summary>
	  bool setUpCorrelation(CorrelationHeaders headers);

	  /// <summary>
	  /// Receives the traceparent and tracestate header values as two raw strings.
	  /// </summary>
	  void setUpTraceContext(string traceparentHeader, string tracestateHeader);

	  void setUpCorrelationSelfCleanup(CorrelationHeaders correlationHeaders);

	  /// <summary>
	  /// The affinity variant also needs a transformation ID and the entry-point interceptor, which
	  /// the self-cleanup form does not take.
	  /// </summary>
	  void setUpCorrelationAffinityCleanup(CorrelationHeaders headers, int transformationId, com.alvirel.ee.agent.appagent.services.transactionmonitor.common.ATransactionEntryPointInterceptor interceptor);

	  /// <summary>
	  /// Parameters map each name to a string array, so one name can carry several values.
	  /// </summary>
	  bool setUpHTTPParametersForRequest(ADMap<string, string[]> parameters);

	  /// <summary>
	  /// The request and response are typed as object, so the signature accepts any pair of objects
	  /// along with the entry point type and the nullable BT type.
	  /// </summary>
	  ICurrentRequestContext setupServletRequestContext(object httpServletRequest, object httpServletResponse, string entryPointType, BusinessTransactionType? businessTransactionType);
	  bool isServletRequestSet();

	  EventGenerationService getEventService();

	  /// <summary>
	  /// Takes the same entry point type and nullable transaction type as setCurrentRequestContext,
	  /// without a match rule or name.
	  /// </summary>
	  void disableTransactionDetectionForCurrentRequest(string entryPointType, BusinessTransactionType? transactionType);

	  ICurrentRequestContext getCurrentRequestContext();

	  /// <summary>
	  /// removeTransaction comes in four forms: with a resetCRC flag, with no arguments, and with
	  /// an explicit IBTContext plus flag. removeTransactionWithoutReporting is a separate method
	  /// for a given context.
	  /// </summary>
	  void removeTransaction(bool resetCRC);
	  void removeTransaction();

	  void removeTransaction(IBTContext btContext, bool resetCRC);

	  void removeTransactionWithoutReporting(ICurrentTransactionContext ctc);

	  void setBTLockdownInEffect(bool value);

	  void removeRequestContext();

	  IBusinessTransactionRegistry getTransactionRegistry();

	  bool isEnableOnReceiveCorrelation();

	  bool isTransactionCorrelationEnabled();

	  CorrelationEntryHeaderType? getCorrelationEntryHeaderType();

	  bool isCollectUserDataSync();

	  bool isEnableDefaultHTTPErrorCode();

	  bool isCaptureErrorURLs();

	  bool isDisabled();

	  bool isPaused();

	  bool isBTCpuTimeMonitoringEnabled();

	  bool isBTBlockWaitTimeMonitoringEnabled();

	  int getMinSlowRequestCaptureTime();

	  /// <summary>
	  /// Receives each property change as three strings: service name, property name and new value.
	  /// </summary>
	  void servicePropertyChanged(string serviceName, string propertyName, string newPropertyValue);

	  LatencyMonitor getEndToEndLatencyMonitor();

	  void addToInflightTransactions(ICurrentTransactionContext context);

	  bool isBackgroundTransaction(long id);

	  bool isDownstreamTransactionDetectionDisabled();

	  /// <summary>
	  /// Disabling and enabling take no arguments. isDownstreamTransactionDetectionDisabled sits
	  /// just above them.
	  /// </summary>
	  void disableDownstreamTransactionDetection();

	  void enableDownstreamTransactionDetection();

	  BTOverflowCounter getBTOverflowCounter();

	  AsyncExitCorrelationInfo lookupAsyncExitCorrelationInfo(object invokedObject);

	  IEndUserDataContext getEUMContext();

	  /// <summary>
	  /// Resume and pause each take a single transaction context, and both are declared on the
	  /// monitor rather than the snapshot service.
	  /// </summary>
	  void resumeSnapshot(ICurrentTransactionContext ctc);

	  void pauseSnapshot(ICurrentTransactionContext continuingCTC);

	  MetricAggregatorBackgroundTaskHandler getMetricAggregatorBackgroundTaskHandler();

	  com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.TransactionCorrelatorInstance getTxCorrelator();

	  bool isCorrelationSplitDisabled();

	  bool isAxis2TransportCorrelationEnabled();

	  bool isEnableJsonIdentification();


	  bool isEnableSoapHeaderCorrelation();

	  bool isEnableXmlIdentification();


	  bool isFallBackToWebServiceUri();

	  bool isUseOldServletSplitOnGetParameterRule();


	  /// <summary>
	  /// Registers an Observer. registerConfigChangeObserver near the end takes the same Observer
	  /// type in a separate registration.
	  /// </summary>
	  void registerMaxTransactionListener(Observer observer);

	  /// <summary>
	  /// Takes a caller chain of ComponentLink entries, as does
	  /// willReassignSelfServiceNodeToNewTier below together with an origin node ID. Both return
	  /// bool.
	  /// </summary>
	  bool handleBackendSelfResolution(IList<ComponentLink> callerChain);

	  /// <summary>
	  /// Takes an unresolved backend ID as a long and returns a bool.
	  /// </summary>
	  bool shouldForceBackendReResolution(long unresolvedBackendID);

	  CurrentExitCall getCurrentExitCall();

	  void setDevMode(bool devMode);

	  /// <summary>
	  /// The increment has no result. isNumMaxCorrelationHeaderSizeWarningsHit reads the limit
	  /// separately, and getMaxCorrelationHeaderSize returns a separate int setting.
	  /// </summary>
	  void incrementNumCorrelationHeaderSizeWarnings();
	  bool isNumMaxCorrelationHeaderSizeWarningsHit();

	  int getMaxCorrelationHeaderSize();

	  bool isSpringIntegrationEntryPointDetectionEnabled();

	  /// <summary>
	  /// Takes the logger and log level as arguments instead of fixing them inside the monitor.
	  /// </summary>
	  void cleanupFromInterceptor(AlviRel.Log.ILogger logger, AlviRel.Log.LogLevel level);


	  bool willReassignSelfServiceNodeToNewTier(IList<ComponentLink> callerChain, string originNodeId);

	  bool isBTLockdownInEffect();


	  /// <summary>
	  /// Analytics reporting and GUID injection are both per-transaction bool checks on the given
	  /// context.
	  /// </summary>
	  bool shouldReportToAnalytics(ICurrentTransactionContext transactionContext);

	  bool shouldInjectGuid(ICurrentTransactionContext transactionContext);

	  InflightTransactionInfo getInflightTransactionInfo(ICurrentTransactionContext context);

	  void fillSnapshotWithCSD(ICurrentTransactionContext context, ICurrentRequestContext currentRequestContext);

	  TransactionIdManager getIdManager();

	  AgentEventChannel getAgentEventChannel();

	  IConfigurationChannel getConfigChannel();

	  IServiceContext getServiceContext();

	  /// <summary>
	  /// Like the other limits here, returned by its own int getter rather than through the
	  /// string-keyed property lookup.
	  /// </summary>
	  int getMaxInProcessCorrelation();

	  ThreadLocalManager getThreadLocalManager();

	  bool isFederationFriend(string remoteAccountGuid);

	  bool isBackendResponseDecorationEnabled();

	  ITransactionMonitorInfoProvider getInfoProvider();

	  bool shouldRenameAsyncSegmentsOnRun();

	  ToggleNodePropertyHandler getTogglePropertyHandler();

	  DevModeConfigHandler getDevModeConfigHandler();

	  bool isEnableCompletionListenerCorrelation();


	  /// <summary>
	  /// The three data gatherer limits are separate ints: gatherer count, data length per gatherer
	  /// and data points per gatherer.
	  /// </summary>
	  int getMaxDataGatherer();

	  int getMaxDataLengthPerGatherer();

	  int getMaxDataPointsPerGatherer();

	  int getMinARTToCaptureBTCPU();

	  int getHttpBackendResolutionLastNSegments();

	  int getMaxLogMessagesPerSnapshot();

	  bool isIgnoreExitCallOnReEntry();

	  bool isPoolableHashMapEnabled();

	  bool isSaveAllExitCalls();

	  int getMaxDeferredExitCallCount();

	  /// <summary>
	  /// Returned as a long, unlike the int limits around it.
	  /// </summary>
	  long getDeleteOrphanedCRCsAfter();

	  bool isLocalOnlySQLCache();

	  int getMaxMetricNameLength();

	  CrossAppMetricReporter getCrossAppMetricReporter();

	  AsyncTransactionConfigs getAsyncTransactionConfigs();

	  void setAsyncConfigs(AsyncTransactionConfigs asyncTransactionConfigs);

	  int getMaxSavedExitCalls();

	  /// <summary>
	  /// Marked Obsolete, like the thread-taking addTransactionToMonitor overload.
	  /// </summary>
	  [System.Obsolete]
	  SocketEventManager getSocketEventManager();

	  /// <summary>
	  /// Heap counting attributes are replaced as a whole object through the setter and read back
	  /// with the getter.
	  /// </summary>
	  void setHeapCountingControlAttributes(IHeapCountingControlAttributes newHeapAttrs);

	  IHeapCountingControlAttributes getHeapCountingControlAttributes();


	  void registerConfigChangeObserver(Observer listener);

	  /// <summary>
	  /// Returns a nullable Config3WayValue rather than a bool, so null is a possible result
	  /// besides the enum members.
	  /// </summary>
	  TransactionSnapshotProperty.Config3WayValue? isEnableAllRSDErrorProp();
	}

}
