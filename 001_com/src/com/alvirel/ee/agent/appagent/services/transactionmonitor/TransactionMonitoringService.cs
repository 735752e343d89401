/*
 * Hosts the transaction monitoring service. Static initialization builds one process-wide
 * TransactionMonitor. The constructor hands that monitor the entry, exit and generic exit point
 * delegates along with the injected collaborators, and the later lifecycle calls drive those
 * delegates. setServiceContext, configure, start and allServicesStarted each read state left by an
 * earlier step, such as serviceConfig, enableIOInterceptors and the transaction file path. The
 * sequence ends with bytecode rules applied to the registered delegates and the threads delegate
 * created. Node property and configuration callbacks arrive through servicePropertyChanged, the
 * two serviceConfigChanged overloads and update, and they write into static volatile flags that
 * other code reads through static getters, so most of this state is shared by every instance.
 */
using System;
using System.Collections.Generic;
using AlviRel;
using AlviRel.Log;
using AlviRel.Utils.Wrappers;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor
{

    /// <summary>
    /// Implements the service, property, XML and config-data listener interfaces plus Observer and
    /// the async strategy listener, so the config manager, the dev mode config and the async
    /// instrumentation strategy can all call back into the same object; configure performs each of
    /// those registrations.
    /// </summary>
    public class TransactionMonitoringService : com.alvirel.ee.agent.appagent.kernel.spi.IAgentService, com.alvirel.ee.agent.appagent.kernel.spi.Service, com.alvirel.ee.agent.appagent.kernel.spi.IServicePropertyListener, com.alvirel.ee.agent.appagent.kernel.spi.IAgentXMLServiceConfigListener, com.alvirel.ee.agent.appagent.kernel.nonboot.spi.IServiceConfigListener, com.alvirel.ee.agent.appagent.kernel.spi.IServiceConfigListenerBase, AlviRel.Utils.Wrappers.Observer, com.alvirel.ee.agent.appagent.services.transactionmonitor.common.AsyncInstrumentationStrategy.Listener
    {
        /// <summary>
        /// Static field initializers run in textual order, so this logger is assigned before the
        /// transactionMonitor initializer calls createTransactionMonitor, which may log; declaring
        /// it after that field would leave it null at that point.
        /// </summary>
        private static ILogger logger = new LazyLogger("com.alvirel.tm.TransactionMonitoringService");

        /// <summary>
        /// Receives transactionMonitor as a listener in the constructor and the two transaction
        /// delegates in configure; hotDisable and hotEnable notify it around disabling and enabling
        /// the monitor.
        /// </summary>
        private readonly BTDataLifecycleManager btDataLifecycleManager;

        /// <summary>
        /// Set by setServiceContext, which also passes the same context to
        /// transactionMonitor.initialize.
        /// </summary>
        internal com.alvirel.ee.agent.appagent.kernel.spi.IServiceContext serviceContext;
        /// <summary>
        /// Stored by configure and read afterwards by initDelegates, initializeThreadRuleAppliers,
        /// allServicesStarted and isPreRegisterCustomBTInPreMain, so none of those can run before
        /// configure without dereferencing null.
        /// </summary>
        internal com.alvirel.ee.agent.appagent.kernel.spi.data.IServiceConfig serviceConfig;
        /// <summary>
        /// Fallback transaction definition path that getTransactionXML parses when the file at
        /// getTransactionConfigFilePath does not exist.
        /// </summary>
        internal string masterTxFilePath;
        /// <summary>
        /// Static and assigned on every construction, so the last constructed instance decides
        /// which channel getConfigurationChannel returns and start registers.
        /// </summary>
        private static com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml.TransactionConfigChannel transactionConfigChannel;
        /// <summary>
        /// Created in start from the monitor's exit call registry and also handed to the monitor;
        /// null before start has run.
        /// </summary>
        private static com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.resolution.BackendResolutionDelegate backendResolutionDelegate;
        /// <summary>
        /// Parsed from enable-socket-interceptors in configure with false as the default; start
        /// applies the IO delegate rules only when it is true.
        /// </summary>
        private bool enableIOInterceptors;
        /// <summary>
        /// Static and volatile, written by the constructor; configure registers it with the
        /// lifecycle manager, start starts it and serviceConfigChanged forwards config data to it,
        /// so each of those assumes a constructor has already run.
        /// </summary>
        internal volatile static ITransactionDelegate transactionDelegate;
        internal volatile static com.alvirel.ee.agent.appagent.services.transactionmonitor.common.api.ApiTransactionDelegate apiTransactionDelegate;

        /// <summary>
        /// Created in the constructor with a reference to this service; it builds the BCI rule
        /// applier, applies IO, debug and custom instrumentation, and handles config data changes.
        /// </summary>
        private readonly TransactionMonitoringServiceHelper helper;

        internal readonly com.alvirel.ee.agent.appagent.services.bciengine.spi.IBCIEngineService bciEngine;
        internal readonly com.alvirel.ee.agent.appagent.services.retransformation.BCIFixerService bciFixerService;
        private readonly com.alvirel.ee.agent.appagent.services.snapshot.nonboot.spi.ITransactionSnapshotService snapshotService;
        private readonly com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.EUMRuleApplier eumRuleApplier;
        private readonly com.alvirel.ee.agent.appagent.kernel.custom.interceptors.CustomRuleApplier customRuleApplier;
        private readonly com.alvirel.ee.agent.appagent.services.transactionmonitor.lastditch.cleanup.CleanupRuleApplier cleanupRuleApplier;
        private readonly com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager schedulerManager;
        internal readonly com.alvirel.ee.agent.appagent.kernel.spi.IConfigManager configManager;
        private readonly com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity.CustomActivityRuleApplier customActivityRuleApplier;
        private readonly com.alvirel.ee.agent.appagent.services.transactionmonitor.instrumentation.DynamicRulesManager dynamicRulesManager;
        private readonly com.alvirel.ee.agent.appagent.services.jmxservice.IMBeanRegistrationManager mbeanRegistraionManager;
        private readonly com.alvirel.ee.agent.appagent.kernel.config.IAgentDisableManager agentDisableManager;
        private readonly com.alvirel.ee.agent.appagent.services.transactionmonitor.common.DevModeConfig devModeConfig;
        private readonly com.alvirel.ee.agent.appagent.kernel.spi.IAgentProperties agentProperties;
        private readonly com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.CrossAppMetricPropertyListener crossAppMetricPropertyListener;
        readonly com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints.IServiceEndpointRegistry serviceEndpointRegistry;
        private readonly com.alvirel.ee.agent.appagent.services.transactionmonitor.common.AsyncInstrumentationStrategy asyncInstrumentationStrategy;
        /// <summary>
        /// One slot per exit point, indexed through EnumHelper.getOrdinal of the exit type in
        /// getExitPointDelegate and setExitPointDelegate; slots the helper leaves empty stay null,
        /// and the init, start and stop loops skip them.
        /// </summary>
        private readonly com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IExitPointDelegate[] exitPointDelegates = new com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IExitPointDelegate[com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionExitPointTypeHelperLanguageSpecific.getNumExitPoints()];

        /// <summary>
        /// Static map from entry type name to delegate, filled by the helper in the constructor and
        /// by setEntryPointDelegate; the lifecycle loops skip null values.
        /// </summary>
        private static readonly com.alvirel.ee.util.csspecific.collections.ADConcurrentHashMap<string, com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IEntryPointDelegate> entryPointDelegates = new com.alvirel.ee.util.csspecific.collections.ADConcurrentHashMap<string, com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IEntryPointDelegate>();
        /// <summary>
        /// Static map from exit type name to generic exit delegate, filled the same way as the
        /// entry map and walked by initDelegates, applyInstrumentation and stop.
        /// </summary>
        private static readonly com.alvirel.ee.util.csspecific.collections.ADConcurrentHashMap<string, com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IExitPointDelegate> genericExitPointDelegates = new com.alvirel.ee.util.csspecific.collections.ADConcurrentHashMap<string, com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IExitPointDelegate>();
        /// <summary>
        /// Built once during static initialization by createTransactionMonitor and shared by every
        /// instance; the constructor then injects its dependencies and delegates.
        /// </summary>
        public static readonly com.alvirel.ee.agent.appagent.services.transactionmonitor.common.TransactionMonitor transactionMonitor = createTransactionMonitor();
        /// <summary>
        /// Null until a constructor replaces it, so getHeapCountController returns null before any
        /// service is constructed; start calls start on whatever the constructor stored.
        /// </summary>
        private static com.alvirel.ee.agent.appagent.services.transactionmonitor.heapcount.HeapCountRuleApplier heapCountRuleApplier = null;

        /// <summary>
        /// Null until allServicesStarted runs initializeThreadRuleAppliers; every reader here
        /// copies it into a local first and skips the call when it is null.
        /// </summary>
        internal static com.alvirel.ee.agent.appagent.services.transactionmonitor.@async.correlation.IThreadsDelegate threadsDelegate;
        /// <summary>
        /// Assigned in the constructor, initialized in initializeThreadRuleAppliers and stopped in
        /// stop only when it is not null.
        /// </summary>
        private static com.alvirel.ee.agent.appagent.services.transactionmonitor.async2.ETELatencyCorrelationDelegator eteLatencyCorrelationDelegator;
        /// <summary>
        /// Last thread-correlation-classes value received by servicePropertyChanged, kept so
        /// initializeThreadRuleAppliers can replay it onto a threads delegate that is created
        /// later.
        /// </summary>
        private string threadCorrelationClassesNodeProperty;
        /// <summary>
        /// Kept for the same replay as the include list, for the thread-correlation-classes-exclude
        /// property.
        /// </summary>
        private string threadCorrelationClassesExcludeNodeProperty;
        /// <summary>
        /// Raw async-all-metrics string, set in configure and by non-empty property updates; null
        /// when the property was never supplied.
        /// </summary>
        private static volatile string asyncAllMetrics;
        private volatile com.alvirel.ee.agent.appagent.kernel.nonboot.spi.IMetricHandler metricHandler;
        /// <summary>
        /// Stored as a disable flag; isSocketCollectionEnabled returns its negation, so the false
        /// default means collection is enabled.
        /// </summary>
        private static volatile bool disableSocketCollection;
        public volatile static bool useNewAsyncCorrelation = true;
        public volatile static bool shouldReportAsyncProcessingTime = true;
        /// <summary>
        /// Only one half of the check: isSupportCrossAppCorrelation also requires the config
        /// channel to allow cross app correlation.
        /// </summary>
        private volatile static bool supportCrossAppCorrelation;
        private static volatile bool checkBTexcludesEarly;
        /// <summary>
        /// An instance field, unlike the static cross app flag, so isSupportFederatedCorrelation
        /// needs a service instance.
        /// </summary>
        private volatile bool supportFederatedAppCorrelation;
        private static volatile bool disableInfoProviderMBean;
        private static volatile bool infoProviderDetailMode;
        /// <summary>
        /// Created in allServicesStarted unless the MBean is disabled; configure and the
        /// detailed-mode property branch update its detail mode only when it already exists.
        /// </summary>
        private static volatile TransactionMonitorInfoProvider infoProvider;
        /// <summary>
        /// One flag per TransactionExitPointType value, read by ordinal in
        /// isExitTypeEnabledForNsMetrics; handleReportNsMetricsForBackends replaces the whole array
        /// instead of editing it, so readers never see a partly built set.
        /// </summary>
        private static volatile bool[] exitTypesEnabledForNsMetrics = new bool[com.alvirel.ee.util.enums.EnumHelper.getValuesCount(typeof(com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionExitPointType))];
        private static volatile bool bSyncMetricAggregator = true;
        private static volatile bool useNewEJB3NamingRule = false;
        private static volatile bool trackAsyncInsideCustomExitCall = false;
        /// <summary>
        /// Last application configuration timestamp seen; -1 means none, and
        /// updateAppAgentConfigurationRequest sends that value to request a full update.
        /// </summary>
        private long configTimeStamp = -1L;
        /// <summary>
        /// With transactionsFileExist, both defaults of true make isReadOnlyEnvironment start from
        /// false; getTransactionXML clears the file flag when the controller file is missing.
        /// </summary>
        private volatile static bool nodeConfDirectoryExist = true;
        private volatile static bool transactionsFileExist = true;
        /// <summary>
        /// Name of the system property that isReadOnlyEnvironment reads to override the value
        /// derived from the two existence flags.
        /// </summary>
        private static string ALVIREL_READ_ONLY_ENVIRONMENT = "alvirel.read.only.environment";
        /// <summary>
        /// Default of 200; servicePropertyChanged clamps updates to the range 0 to 1000 before
        /// storing them, and the profile limit below follows the same rule.
        /// </summary>
        private volatile int maxIntrospectionDataLimit = 200;
        private volatile int maxIntrospectionProfileDataLimit = 200;


        /// <summary>
        /// Wires the shared monitor and stores the injected collaborators. The helper fills the
        /// delegate collections before setExitPointDelegates passes them to the monitor, and the
        /// monitor receives its dependencies before it is registered with the lifecycle manager.
        /// Many parameters are only forwarded to initializeInjectedDependencies and are not kept in
        /// fields of this class.
        /// </summary>
        public TransactionMonitoringService(com.alvirel.ee.agent.appagent.kernel.nonboot.spi.IAgentDelegate agentDelegate,
            BTDataLifecycleManager lifecycleManager,
            com.alvirel.ee.agent.appagent.kernel.custom.interceptors.CustomRuleApplier customRuleApplier,
            com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity.CustomActivityRuleApplier customActivityRuleApplier,
            com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.EUMRuleApplier eumRuleApplier,
            com.alvirel.ee.agent.appagent.services.transactionmonitor.@async.correlation.AsyncCorrelationADDRepository asyncCorrelationADDRepository,
            com.alvirel.ee.agent.appagent.services.snapshot.nonboot.spi.ITransactionSnapshotService snapshotService,
            com.alvirel.ee.agent.appagent.services.bciengine.spi.IBCIEngineService bciEngine,
            com.alvirel.ee.agent.appagent.services.retransformation.BCIFixerService bciFixerService,
            com.alvirel.ee.agent.appagent.services.transactionmonitor.instrumentation.DynamicRulesManager dynamicRulesManager,
            com.alvirel.ee.agent.appagent.kernel.spi.IConfigManager configManager,
            com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager schedulerManager,
            com.alvirel.ee.agent.appagent.services.transactionmonitor.common.AsyncInstrumentationStrategy asyncInstrumentationStrategy,
            com.alvirel.ee.agent.appagent.kernel.spi.IAgentProperties agentProperties,
            com.alvirel.ee.agent.appagent.services.transactionmonitor.async2.ETELatencyCorrelationDelegator eteLatencyCorrDelegator,
            com.alvirel.ee.agent.appagent.services.transactionmonitor.async2.AsyncPayloadContextMap asyncPayloadContextMap,
            com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc.cache.SqlCacheHolder sqlCacheHolder,
             com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.ComponentMetricReporter componentMetricReporter,
              com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.TransactionMetricReporter transactionMetricReporter,
               com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.ApplicationMetricReporter applicationMetricReporter,
                com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml.TransactionConfigChannel transactionConfigChannel,
                com.alvirel.ee.agent.appagent.services.bciengine.spi.IAgentEventDataHandler agentEventDataHandler,
                 TranslationPlaceHolder delegateContainer,
                com.alvirel.ee.agent.appagent.services.bciengine.inline.template.InlineTemplateManager inlineTemplateManager,
                TranslationPlaceHolder entryPointDelegateContainer,
                com.alvirel.ee.agent.appagent.services.jmxservice.IMBeanRegistrationManager mBeanRegistrationManager,
                com.alvirel.ee.agent.appagent.kernel.config.IAgentDisableManager agentDisableManager,
                com.alvirel.ee.agent.appagent.services.transactionmonitor.common.DevModeConfig devModeConfig,
                com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.BackendDataCache backendDataCache,
                com.alvirel.ee.agent.appagent.kernel.controller.events.EventHandler eventHandler,
                com.alvirel.ee.agent.appagent.kernel.nonboot.spi.IMetricHandler metricHandler,
                com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.BTOverflowCounter btOverflowCounter,
                com.alvirel.ee.agent.appagent.services.transactionmonitor.common.BusinessTransactionRegistry btRegistry,
                com.alvirel.ee.agent.appagent.services.transactionmonitor.common.BTLogger btLogger,
                com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.BTThresholdCalculator btThresholdCalculator,
                com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.ErrorMonitor errorMonitor,
                ThreadLocalManager threadLocalManager,
                com.alvirel.ee.agent.appagent.services.transactionmonitor.common.segment.SegmentManager segmentManager,
                com.alvirel.ee.agent.appagent.services.transactionmonitor.common.AnalyticsConfigState analyticsConfigState,
                com.alvirel.ee.agent.appagent.services.transactionmonitor.common.CurrentSegmentDataProcessorHelper csdProcessorHelper,
                com.alvirel.ee.agent.appagent.kernel.AgentEventChannel agentEventChannel,
                com.alvirel.ee.agent.appagent.services.transactionmonitor.common.ToggleNodePropertyHandler toggleNodePropertyHandler,
                com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig.BackendDiscoveryConfiguration backendDiscoveryConfiguration,
                com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents.SocketEventManager socketEventManager,
                com.alvirel.ee.agent.appagent.services.transactionmonitor.common.NewTransactionIdManager idManager,
                com.alvirel.ee.agent.appagent.services.transactionmonitor.common.api.NewTransactionDelegate transactionDelegate,
                com.alvirel.ee.agent.appagent.services.transactionmonitor.common.api.ApiTransactionDelegate apiTransactionDelegate,
                com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.CrossAppMetricPropertyListener crossAppMetricPropertyListener,
                com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints.ServiceEndpointRegistry serviceEndpointRegistry,
                com.alvirel.ee.util.selfmonitoring.AgentSelfMonitoringManager agentSelfMonitoringManager,
                com.alvirel.ee.agent.appagent.services.transactionmonitor.common.OtelBridge otelBridge)
        {
            // A static assignment, so each construction replaces the channel that start later
            // registers as the transaction-monitoring-service listener.
            TransactionMonitoringService.transactionConfigChannel = transactionConfigChannel;
            //the boot service provider basically does not exist when the Agent is run using done 'bootstrap' java agent
            if (com.alvirel.ee.agent.appagent.kernel.boot.JavaAgentBootExtension.getInstance().getBootServiceProvider() != null)
            {
                // Gives the boot side the same monitor instance that the static field holds, when
                // a boot service provider exists.
                com.alvirel.ee.agent.appagent.kernel.boot.JavaAgentBootExtension.getInstance().getBootServiceProvider().setTransactionMonitor(transactionMonitor);
            }
            // Populates entryPointDelegates, the ordinal-indexed exitPointDelegates array and
            // genericExitPointDelegates from the two delegate containers before anything else
            // reads them.
            TransactionMonitoringServiceHelper.putEntryAndExitPointDelegates(this, entryPointDelegates, exitPointDelegates, genericExitPointDelegates, transactionMonitor, agentDelegate, delegateContainer, entryPointDelegateContainer);
            // Passes the array and map that were just filled, so the monitor sees the helper's
            // delegates.
            transactionMonitor.setExitPointDelegates(exitPointDelegates, genericExitPointDelegates);
            transactionMonitor.initializeInjectedDependencies(bciEngine, configManager, sqlCacheHolder,
                snapshotService, idManager, agentProperties,
                componentMetricReporter, transactionMetricReporter,
                applicationMetricReporter,
                asyncCorrelationADDRepository,
                devModeConfig,
                backendDataCache, eventHandler,
                schedulerManager,
                agentEventDataHandler, metricHandler,
                asyncPayloadContextMap,
                btOverflowCounter,
                btRegistry,
                btLogger,
                btThresholdCalculator,
                errorMonitor,
                threadLocalManager,
                segmentManager,
                asyncInstrumentationStrategy,
                analyticsConfigState,
                csdProcessorHelper,
                agentEventChannel,
                toggleNodePropertyHandler,
                backendDiscoveryConfiguration,
                socketEventManager,
                crossAppMetricPropertyListener,
                agentSelfMonitoringManager,
                 otelBridge);

            this.snapshotService = snapshotService;
            this.bciEngine = bciEngine;
            this.bciFixerService = bciFixerService;
            this.dynamicRulesManager = dynamicRulesManager;
            btDataLifecycleManager = lifecycleManager;
            // Registers the monitor for BT data lifecycle events; configure later adds the two
            // transaction delegates to the same manager.
            btDataLifecycleManager.registerListener(transactionMonitor);
            this.customRuleApplier = customRuleApplier;
            this.customActivityRuleApplier = customActivityRuleApplier;
            helper = new TransactionMonitoringServiceHelper(this);
            this.eumRuleApplier = eumRuleApplier;
            // The cleanup applier is created here rather than injected; configure configures it,
            // initDelegates initializes it and applyInstrumentation starts it.
            cleanupRuleApplier = new com.alvirel.ee.agent.appagent.services.transactionmonitor.lastditch.cleanup.CleanupRuleApplier();
            // Replaces the static heap count applier on each construction; start later calls start
            // on it with the BCI engine.
            heapCountRuleApplier = new com.alvirel.ee.agent.appagent.services.transactionmonitor.heapcount.HeapCountRuleApplier(transactionMonitor, inlineTemplateManager);
            this.schedulerManager = schedulerManager;
            this.configManager = configManager;
            mbeanRegistraionManager = mBeanRegistrationManager;
            this.agentDisableManager = agentDisableManager;
            this.asyncInstrumentationStrategy = asyncInstrumentationStrategy;
            this.devModeConfig = devModeConfig;
            this.metricHandler = metricHandler;
            this.agentProperties = agentProperties;
            this.serviceEndpointRegistry = serviceEndpointRegistry;
            eteLatencyCorrelationDelegator = eteLatencyCorrDelegator;
            // Static assignments of the two delegates that the static getters, configure, start
            // and serviceConfigChanged read.
            TransactionMonitoringService.transactionDelegate = transactionDelegate;
            TransactionMonitoringService.apiTransactionDelegate = apiTransactionDelegate;
            this.crossAppMetricPropertyListener = crossAppMetricPropertyListener;
        }

        /// <summary>
        /// Reads the ad.tran.monitor.class property. When the property is set, it loads that type
        /// by name through ReflectionUtility and creates an instance typed as TransactionMonitor.
        /// Any exception, such as an unknown name or a constructor that throws, is logged and the
        /// default TransactionMonitor is returned, so a bad property value does not fail static
        /// initialization. When the property is absent, the default is created directly.
        /// </summary>
        private static com.alvirel.ee.agent.appagent.services.transactionmonitor.common.TransactionMonitor createTransactionMonitor()
        {
            string transactionMonitorClassName = com.alvirel.ee.util.system.SystemUtils.getProperty("ad.tran.monitor.class");
            if (transactionMonitorClassName != null)
            {
                try
                {
                    Type transactionMonitorClass = com.alvirel.ee.agent.util.reflect.ReflectionUtility.classForName(transactionMonitorClassName, true, typeof(TransactionMonitoringService));
                    return com.alvirel.ee.agent.util.reflect.ReflectionUtility.newInstance<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.TransactionMonitor>(transactionMonitorClass);
                }
                catch (Exception ex)
                {
                    logger.Error(ex, $"Unable to instantiate TransactionMonitor class {transactionMonitorClassName}.  Using default implementation.");
                }
            }
            return new com.alvirel.ee.agent.appagent.services.transactionmonitor.common.TransactionMonitor();
        }

        /// <summary>
        /// Its only member exposes setChanged as markChanged, which lets serviceConfigChanged flag
        /// a change on the shared notifier before notifying observers.
        /// </summary>
        private class ConfigChangeNotifier : Observable
        {
            public virtual void markChanged()
            {
                setChanged();
            }
        }

        /// <summary>
        /// Static notifier shared by every instance; registerConfigChangeListener adds observers
        /// and serviceConfigChanged notifies them with the new config data.
        /// </summary>
        private static readonly ConfigChangeNotifier configChangedNotifier = new ConfigChangeNotifier();

        /// <summary>
        /// Cleared through the setter by getTransactionXML when the controller transaction file is
        /// missing; isReadOnlyEnvironment combines it with the directory flag.
        /// </summary>
        public static bool isTransactionsFileExist()
        {
            return transactionsFileExist;
        }

        public static void setTransactionsFileExist(bool transactionsFileExist)
        {
            TransactionMonitoringService.transactionsFileExist = transactionsFileExist;
        }

        public static bool isNodeConfDirectoryExist()
        {
            return nodeConfDirectoryExist;
        }

        public static void setNodeConfDirectoryExist(bool nodeConfDirectoryExist)
        {
            TransactionMonitoringService.nodeConfDirectoryExist = nodeConfDirectoryExist;
        }

        /// <summary>
        /// Decides read-only mode in three steps, each overriding the one before. It starts as true
        /// only when both the node conf directory and the controller transaction file are missing.
        /// The alvirel.read.only.environment system property then replaces that value when present,
        /// and the node property replaces it again when ReadOnlyEnvironmentMarker reports it set.
        /// Example: both missing gives true, a property of false turns it to false, and a set node
        /// property decides the final value regardless. It logs on every call.
        /// </summary>
        public static bool isReadOnlyEnvironment()
        {
            bool readOnlyEnvironment = !isNodeConfDirectoryExist() && !isTransactionsFileExist();
            string property = com.alvirel.ee.util.system.SystemUtils.getProperty(ALVIREL_READ_ONLY_ENVIRONMENT);

            if (property != null)
            {
                logger.Info($"Found system property {ALVIREL_READ_ONLY_ENVIRONMENT} = {property}");
                // Overrides the derived value outright rather than combining with it; false is
                // passed to the parser as its fallback.
                readOnlyEnvironment = com.alvirel.ee.util.stringop.StringOperations.safeParseBoolean(property, false);
            }
            // The node property is checked last, so it has the final word over both the derived
            // value and the system property.
            if (ReadOnlyEnvironmentMarker.isNodePropertySet())
            {
                readOnlyEnvironment = ReadOnlyEnvironmentMarker.isReadOnlyEnvironmentNodePropertyEnabled();
            }
            logger.Info($"Setting Read-only Environment: {readOnlyEnvironment}");

            return readOnlyEnvironment;
        }

        public virtual com.alvirel.ee.agent.appagent.kernel.nonboot.spi.IMetricHandler getMetricHandler()
        {
            return metricHandler;
        }

        public virtual void setMetricHandler(com.alvirel.ee.agent.appagent.kernel.nonboot.spi.IMetricHandler metricHandler)
        {
            this.metricHandler = metricHandler;
        }

        /// <summary>
        /// Returns the static applier, which is null until a service has been constructed.
        /// </summary>
        public static com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IHeapCountController getHeapCountController()
        {
            return heapCountRuleApplier;
        }

        public virtual string getName()
        {
            return "TransactionMonitoringService";
        }

        /// <summary>
        /// Sets up the boot side of the monitor before initialize receives the context, then builds
        /// the BCI rule applier through the helper, which the constructor has already created.
        /// </summary>
        public virtual void setServiceContext(com.alvirel.ee.agent.appagent.kernel.spi.IServiceContext serviceContext)
        {
            transactionMonitor.setupBootTransactionMonitor();
            this.serviceContext = serviceContext;
            transactionMonitor.initialize(serviceContext);
            helper.createBCIRuleApplier(bciEngine);
        }

        /// <summary>
        /// Captures serviceConfig, configures the async strategy and the monitor, and parses the
        /// config properties into fields. It then registers this service and its helpers as
        /// listeners, initializes all delegates and applies the current dev mode. Every boolean
        /// property is parsed with an explicit default; for example, a missing
        /// support-cross-app-correlation yields true and a missing check-bt-excludes-early yields
        /// false.
        /// </summary>
        public virtual void configure(com.alvirel.ee.agent.appagent.kernel.spi.data.IServiceConfig serviceConfig)
        {
            this.serviceConfig = serviceConfig;
            asyncInstrumentationStrategy.configure(serviceConfig);
            transactionMonitor.configure(serviceConfig);
            enableIOInterceptors =
                com.alvirel.ee.util.stringop.StringOperations.safeParseBoolean(serviceConfig.getConfigProperties().get("enable-socket-interceptors"), false);
            // when not set from properties or agent.properties, use this boolean as the default.
            // This mainly allows a baseline run with the old behavior to be compared against the new behavior
            bool defaultUseNewAsyncCorrelation = true;

            // The parsed value goes to the agent delegate obtained from the factory, not to a
            // field of this class.
            com.alvirel.ee.agent.appagent.kernel.AgentDelegateFactory.getAgentDelegate().setNewAsyncCorrelation(com.alvirel.ee.util.stringop.StringOperations.safeParseBoolean(serviceConfig.getConfigProperties().get("use-new-async-correlation"), defaultUseNewAsyncCorrelation));
            logger.Info($"TMS.Configure >> setting [use-new-async-correlation] to {useNewAsyncCorrelation}");

            // A local of the same name shadows the static field, so the next line assigns through
            // the class name; the same pattern repeats for most of the following properties.
            bool bSyncMetricAggregator = com.alvirel.ee.util.stringop.StringOperations.safeParseBoolean(serviceConfig.getConfigProperties().get("background-transaction-reporter-sync"), true);
            TransactionMonitoringService.bSyncMetricAggregator = bSyncMetricAggregator;
            logger.Info($"TMS.Configure >> [bSyncMetricAggregator] to {bSyncMetricAggregator}");

            string asyncAllMetrics = serviceConfig.getConfigProperties().get("async-all-metrics");
            TransactionMonitoringService.asyncAllMetrics = asyncAllMetrics;
            logger.Info($"TMS.Configure >> [asyncAllMetrics] to {asyncAllMetrics}");

            bool useNewEJB3NamingRule = com.alvirel.ee.util.stringop.StringOperations.safeParseBoolean(serviceConfig.getConfigProperties().get("use-new-ejb3-naming-rule"), false);
            TransactionMonitoringService.useNewEJB3NamingRule = useNewEJB3NamingRule;
            logger.Info($"TMS.Configure >> [useNewEJB3NamingRule] to {useNewEJB3NamingRule}");

            // Assigned directly to the static field, with no shadowing local.
            disableSocketCollection = com.alvirel.ee.util.stringop.StringOperations.safeParseBoolean(serviceConfig.getConfigProperties().get("disable-socket-collection"), false);
            logger.Info($"TMS.Configure >> [disableSocketCollection] to {disableSocketCollection}");

            bool supportCrossAppCorrelation = com.alvirel.ee.util.stringop.StringOperations.safeParseBoolean(serviceConfig.getConfigProperties().get("support-cross-app-correlation"), true);
            TransactionMonitoringService.supportCrossAppCorrelation = supportCrossAppCorrelation;
            logger.Info($"TMS.Configure >> [support-cross-app-correlation] to {supportCrossAppCorrelation}");

            bool supportFederatedAppCorrelation = com.alvirel.ee.util.stringop.StringOperations.safeParseBoolean(serviceConfig.getConfigProperties().get("support-federated-app-correlation"), true);
            // Instance field, so the local is copied through this rather than the class name.
            this.supportFederatedAppCorrelation = supportFederatedAppCorrelation;
            logger.Info($"TMS.Configure >> [support-federated-app-correlation] to {supportFederatedAppCorrelation}");

            bool checkBTexcludesEarly = com.alvirel.ee.util.stringop.StringOperations.safeParseBoolean(serviceConfig.getConfigProperties().get("check-bt-excludes-early"), false);
            TransactionMonitoringService.checkBTexcludesEarly = checkBTexcludesEarly;
            logger.Info($"TMS.Configure >> [check-bt-excludes-early] to {checkBTexcludesEarly}");

            bool disableInfoProviderMBean = com.alvirel.ee.util.stringop.StringOperations.safeParseBoolean(serviceConfig.getConfigProperties().get("transaction-monitor-info-provider-mbean-disabled"), false);
            TransactionMonitoringService.disableInfoProviderMBean = disableInfoProviderMBean;
            logger.Info($"TMS.Configure >> [transaction-monitor-info-provider-mbean-disabled] to {disableInfoProviderMBean}");

            bool infoProviderDetailMode = com.alvirel.ee.util.stringop.StringOperations.safeParseBoolean(serviceConfig.getConfigProperties().get("transaction-monitor-info-provider-detailed"), false);
            TransactionMonitoringService.infoProviderDetailMode = infoProviderDetailMode;
            logger.Info($"TMS.Configure >> [transaction-monitor-info-provider-detailed] to {infoProviderDetailMode}");

            // On a repeated configure, an already registered info provider picks up the new detail
            // mode; on the first call it does not exist yet.
            if (infoProvider != null)
            {
                infoProvider.setDetailMode(infoProviderDetailMode);
            }

            // These registrations rely on the constructor having set the static transaction
            // delegates.
            btDataLifecycleManager.registerListener(transactionDelegate);
            btDataLifecycleManager.registerListener(apiTransactionDelegate);
            configManager.registerConfigDataChangeListener("TransactionMonitoringService", this);

            com.alvirel.ee.agent.appagent.kernel.spi.data.IServiceConfigData customConfig = serviceConfig.getCustomConfig();
            // Built from the custom config and registered below as an XML config listener
            // alongside this service.
            com.alvirel.ee.agent.appagent.services.transactionmonitor.common.CustomBackendMatcher customBackendMatcher = new com.alvirel.ee.agent.appagent.services.transactionmonitor.common.CustomBackendMatcher(customConfig);

            // Subscribes this service to changes of the listed node properties, which arrive in
            // servicePropertyChanged by name; names with no branch there are only logged.
            configManager.registerConfigPropertyChangeListener(getName(), new string[] { "pre-register-custom-bt",
                "print-class-info", "debug-interceptors", "use-new-async-correlation",
                "report-nano-sec-metrics-for-backends",
                "thread-correlation-classes",
                "thread-correlation-classes-exclude",
                "background-transaction-reporter-sync",
                "async-all-metrics",
                "use-new-ejb3-naming-rule",
                "disable-socket-collection",
                "max-service-end-points-per-thread",
                "max-service-end-points-per-node",
                "max-service-end-points-per-entry-point-type",
                "enable-async-service-endpoints",
                "max-service-end-points-per-async-type",
                "max-transient-url-captures-allowed",
                "max-introspection-data-limit",
                "max-introspection-profile-data-limit",
                "support-cross-app-correlation",
                "support-federated-app-correlation",
                "track-async-inside-custom-exit",
                "report-async-processing-time",
                "async-instrumentation-noteffective_threshold",
                "max-ejb-transformed-classes",
                "max-ejb-transformed-classes-by-package",
                "check-bt-excludes-early"
        }, (com.alvirel.ee.agent.appagent.kernel.spi.IServicePropertyListener)this);
            // Both listeners are registered under this service's name, with the matcher added
            // first.
            configManager.registerAgentXMLConfigChangeListener(getName(), customBackendMatcher);
            configManager.registerAgentXMLConfigChangeListener(getName(), this);
            // Lets the strategy call switchInstrumentationStrategy on this service when the
            // strategy changes.
            asyncInstrumentationStrategy.registerListener(this);
            // Configured here, initialized by initDelegates just below, and started later in
            // applyInstrumentation.
            cleanupRuleApplier.configure(serviceConfig);
            // Runs after serviceConfig is stored and the listeners are registered, because each
            // delegate's init receives serviceConfig and configManager.
            initDelegates();
            // After registering for dev mode changes, the current value is applied once, so the
            // monitor starts in the present mode and later changes arrive through update.
            devModeConfig.registerDevModeChangeObserver(this);
            setDevMode(devModeConfig.isDevModeEnabled());
        }

        /// <summary>
        /// Calls init on every non-null entry, exit and generic exit delegate, then on the custom
        /// rule applier, the EUM configuration singleton and the cleanup applier. This step only
        /// initializes; configuring and starting the delegates happen later in
        /// applyInstrumentation.
        /// </summary>
        private void initDelegates()
        {
            foreach (com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IEntryPointDelegate entryPointDelegate in entryPointDelegates.getAllValues())
            {
                if (entryPointDelegate != null)
                {
                    entryPointDelegate.init(serviceConfig, configManager);
                }
            }

            foreach (com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IExitPointDelegate exitPointDelegate in exitPointDelegates)
            {
                if (exitPointDelegate != null)
                {
                    exitPointDelegate.init(serviceConfig, configManager);
                }
            }
            foreach (com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IExitPointDelegate genericExitPointDelegate in genericExitPointDelegates.getAllValues())
            {
                if (genericExitPointDelegate != null)
                {
                    genericExitPointDelegate.init(serviceConfig, configManager);
                }
            }

            customRuleApplier.init(serviceConfig.getConfigProperties());
            com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.config.AgentEUMConfiguration.getInstance().init(configManager, eumRuleApplier);
            //cleanup rule applier is used for instrumenting cleanup methods of appserver threadpools for last ditch segment ending
            cleanupRuleApplier.init();
        }


        /// <summary>
        /// Initializes BT logging, sets the transaction file path, creates the backend resolution
        /// delegate and registers the two config data listeners. It then applies IO rules if
        /// enabled and starts the heap count applier and the transaction delegate. The file path
        /// set here is read by getTransactionXML when allServicesStarted runs.
        /// </summary>
        public virtual void start()
        {
            com.alvirel.ee.agent.appagent.services.transactionmonitor.common.BTLogger.initialize(com.alvirel.ee.agent.appagent.kernel.JavaAgent.getInstance());
            TransactionMonitoringServiceHelper.setTxFilePath(this);
            // Built from the monitor's exit call registry and handed back to the monitor on the
            // next line.
            backendResolutionDelegate = new com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.resolution.BackendResolutionDelegate(transactionMonitor.getTransactionRegistry().getExitCallRegistry(), this);
            transactionMonitor.setBackendResolutionDelegate(backendResolutionDelegate);
            registerConfigDataListener("transaction-monitoring-service", transactionConfigChannel);
            registerConfigDataListener("new-backend-resolution-service", backendResolutionDelegate);
            // The flag comes from configure, so start acts on the value parsed there; before
            // configure it is false.
            if (enableIOInterceptors)
            {
                helper.applyIODelegateRules();
            }
            heapCountRuleApplier.start(bciEngine);
            transactionDelegate.start(bciEngine);
        }

        public virtual void registerConfigDataListener(string name, com.alvirel.ee.agent.appagent.kernel.nonboot.spi.IServiceConfigListener listener)
        {
            configManager.registerConfigDataChangeListener(name, listener);
        }

        /// <summary>
        /// Delegates to the helper, which works from the path that start set.
        /// </summary>
        public virtual string getTransactionConfigFilePath()
        {
            return TransactionMonitoringServiceHelper.getTransactionConfigFilePathStatic(this);
        }

        /// <summary>
        /// Lookup by entry type name in the static map shared by all instances.
        /// </summary>
        public static com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IEntryPointDelegate getEntryPointDelegate(string entryType)
        {
            return entryPointDelegates.get(entryType);
        }

        /// <summary>
        /// Replaces any delegate already stored under that name; the new delegate is not
        /// initialized or started by this call.
        /// </summary>
        public static void setEntryPointDelegate(string entryType, com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IEntryPointDelegate entryDelegate)
        {
            entryPointDelegates.put(entryType, entryDelegate);

        }

        /// <summary>
        /// exitType must have a value, because calling Value on a null nullable throws
        /// InvalidOperationException; the enum's integer value is mapped through
        /// EnumHelper.getOrdinal to the array slot.
        /// </summary>
        public virtual com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IExitPointDelegate getExitPointDelegate(com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionExitPointType? exitType)
        {
            return exitPointDelegates[com.alvirel.ee.util.enums.EnumHelper.getOrdinal((int)exitType.Value)];
        }

        /// <summary>
        /// Uses the same mapping; a delegate placed here after applyInstrumentation has run is not
        /// started by this call.
        /// </summary>
        public virtual void setExitPointDelegate(com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionExitPointType? exitType, com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IExitPointDelegate exitDelegate)
        {
            exitPointDelegates[com.alvirel.ee.util.enums.EnumHelper.getOrdinal((int)exitType.Value)] = exitDelegate;
        }

        public static com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IExitPointDelegate getGenericExitPointDelegate(string exitType)
        {
            return genericExitPointDelegates.get(exitType);
        }

        /// <summary>
        /// Like setEntryPointDelegate, this only stores the delegate in the shared map.
        /// </summary>
        public static void setGenericExitPointDelegate(string exitType, com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IExitPointDelegate exitDelegate)
        {
            genericExitPointDelegates.put(exitType, exitDelegate);
        }

        /// <summary>
        /// The static and instance getters return the same shared monitor.
        /// </summary>
        public static com.alvirel.ee.agent.appagent.services.transactionmonitor.common.TransactionMonitor getTransactionMonitor()
        {
            return transactionMonitor;
        }

        public virtual com.alvirel.ee.agent.appagent.services.transactionmonitor.common.TransactionMonitor getTransactionMonitorInstance()
        {
            return transactionMonitor;
        }

        /// <summary>
        /// Exposes the static delegate through its ITransactionDemarcator interface.
        /// </summary>
        public static com.alvirel.apm.appagent.api.ITransactionDemarcator getTransactionDelegate()
        {
            return transactionDelegate;
        }

        public virtual com.alvirel.apm.appagent.api.ITransactionDemarcator getTransactionDelegateInstance()
        {
            return transactionDelegate;
        }

        /// <summary>
        /// Dereferences transactionDelegate directly, so it throws NullReferenceException when no
        /// constructor has set it.
        /// </summary>
        public static com.alvirel.ee.agent.appagent.services.transactionmonitor.common.ITransactionIdManager getTransactionIdManager()
        {
            return transactionDelegate.getTransactionIdManager();
        }

        /// <summary>
        /// Reads through the monitor's config channel rather than through the static
        /// transactionConfigChannel field.
        /// </summary>
        public static string getComponentIDString()
        {
            return getConfigChannel().getComponentIDString();
        }

        [Obsolete]
        public static string getServerIDString()
        {
            return getConfigChannel().getServerID();

        }

        [Obsolete]
        public static long getComponentID()
        {
            return getConfigChannel().getComponentID();
        }

        [Obsolete]
        public static long getNodeID()
        {
            return getConfigChannel().getNodeID();
        }

        /// <summary>
        /// Unlike the other deprecated getters, this one returns the static channel field set in
        /// the constructor.
        /// </summary>
        [Obsolete]
        public static com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml.TransactionConfigChannel getConfigurationChannel()
        {
            return transactionConfigChannel;
        }

        private static com.alvirel.ee.agent.appagent.kernel.spi.IConfigurationChannel getConfigChannel()
        {
            return transactionMonitor.getConfigChannel();
        }

        /// <summary>
        /// Runs the main instrumentation pass once every service has started. It handles, in order,
        /// the entry and exit delegates, custom rules, the config channel, the threads delegate,
        /// custom activities, the optional info provider MBean and logback rules. An uninitialized
        /// config channel only produces a log line, and instrumentation proceeds with whatever
        /// getEntryPointConfiguration returns.
        /// </summary>
        public virtual void allServicesStarted()
        {
            if (!configManager.getIConfigChannel().isInitialized())
            {
                logger.Info("Config Channel not initialized, will use default transaction config to apply BCI rules");
            }
            applyInstrumentation();
            applyCustomRules();
            transactionConfigChannel.allServicesStarted();
            initializeThreadDelegateAndResetTransactionDelegate();
            // Initialized and started in sequence, using the serviceConfig stored by configure.
            customActivityRuleApplier.init(serviceConfig);
            customActivityRuleApplier.start();
            if (!disableInfoProviderMBean)
            {
                // Assigned to the static field before registration, so getInfoProvider returns it
                // even when registration fails and the catch below only logs.
                infoProvider = new TransactionMonitorInfoProvider(logger, this, serviceEndpointRegistry);
                infoProvider.setDetailMode(infoProviderDetailMode);
                try
                {
                    mbeanRegistraionManager.registerMBean(infoProvider, infoProvider.getObjectName());
                }
                catch (Exception ex)
                {
                    logger.Error(ex, "Error registration TMS InfoProvider");
                }
            }

            transactionMonitor.getErrorMonitor().getLoggerRuleApplier().applyLogbackRules();
        }

        /// <summary>
        /// The flag is only logged; initializeThreadRuleAppliers builds the same delegate type
        /// whatever its value.
        /// </summary>
        internal virtual void initializeThreadDelegateAndResetTransactionDelegate()
        {
            logger.Info($"Initializing thread delegate and resetting transaction delegate if needed. The current value of [use-new-async-correlation]={useNewAsyncCorrelation}");
            initializeThreadRuleAppliers();
        }

        /// <summary>
        /// Builds a new AsyncCorrelationDelegate on every call and takes it through init, configure
        /// and start before publishing it in threadsDelegate, so readers never get one that has not
        /// been started. It then initializes the end-to-end latency delegator. Finally, it replays
        /// any thread correlation include and exclude lists received before the delegate existed,
        /// and defines its transformation rules.
        /// </summary>
        internal virtual void initializeThreadRuleAppliers()
        {
            com.alvirel.ee.agent.appagent.services.transactionmonitor.@async.correlation.IThreadsDelegate asyncCorrelationDelegate = new com.alvirel.ee.agent.appagent.services.transactionmonitor.@async.correlation.AsyncCorrelationDelegate(asyncInstrumentationStrategy, new com.alvirel.ee.agent.appagent.services.transactionmonitor.@async.correlation.AsyncRuleHelper());
            // we need to init before configure since configuration has settings such as queue sizes that when changed need to take
            // effect! We could also do delta updates but this is what was done in the legacy code that we're refactoring so do it this way for now to keep changes
            // limited in scope
            asyncCorrelationDelegate.init(serviceConfig, configManager);
            asyncCorrelationDelegate.configure(serviceConfig);
            asyncCorrelationDelegate.start(bciFixerService, bciEngine, true);
            threadsDelegate = asyncCorrelationDelegate;
            eteLatencyCorrelationDelegator.init(serviceConfig, configManager, bciEngine);
            logger.Info("Initialized [NEW] threads delegate");
            // Re-reads the static field into a local so the null check and the calls below use one
            // instance even if another thread replaces it.
            com.alvirel.ee.agent.appagent.services.transactionmonitor.@async.correlation.IThreadsDelegate tmpThreadsDelegate = threadsDelegate;
            if (tmpThreadsDelegate != null)
            {
                // Empty or null values mean no list was received, so nothing is replayed for that
                // property.
                if (com.alvirel.ee.util.stringop.StringOperations.isNotEmpty(threadCorrelationClassesNodeProperty))
                {
                    tmpThreadsDelegate.servicePropertyChanged(getName(), "thread-correlation-classes", threadCorrelationClassesNodeProperty);
                }
                if (com.alvirel.ee.util.stringop.StringOperations.isNotEmpty(threadCorrelationClassesExcludeNodeProperty))
                {
                    tmpThreadsDelegate.servicePropertyChanged(getName(), "thread-correlation-classes-exclude", threadCorrelationClassesExcludeNodeProperty);
                }
                tmpThreadsDelegate.defineTransformationRulesInPremain();
            }
        }

        /// <summary>
        /// Convert.ToBoolean on a string returns false for null, accepts true or false in any
        /// letter case, and throws FormatException for other text; servicePropertyChanged keeps the
        /// stored value current.
        /// </summary>
        internal virtual bool isPreRegisterCustomBTInPreMain()
        {
            return Convert.ToBoolean(serviceConfig.getConfigProperties().get("pre-register-custom-bt"));
        }

        /// <summary>
        /// Chooses the transaction definition XML. On .NET it is parsed from the string that
        /// AgentDotNetConfigXML supplies. Otherwise it comes from the controller file at
        /// getTransactionConfigFilePath when that file exists, or else from masterTxFilePath. The
        /// fallback also marks the transactions file as missing, which feeds into
        /// isReadOnlyEnvironment.
        /// </summary>
        protected internal virtual com.alvirel.org.w3c.dom.Document getTransactionXML()
        {
            if (agentProperties.isDotNet())
            {
                return com.alvirel.ee.util.xml.XMLParseUtility.getXmlDocumentFromString(com.alvirel.ee.agent.appagent.kernel.config.xml.AgentDotNetConfigXML.getTransactionXML());
            }
            com.alvirel.org.w3c.dom.Document tranDoc = null;
            string txFilePath = getTransactionConfigFilePath();
            File confFile = new File(txFilePath);
            if (confFile.exists())
            {
                logger.Info("Reading transaction config file from the controller.");
                tranDoc = com.alvirel.ee.util.xml.XMLParseUtility.getXMLDocument(txFilePath, "Transaction Definition File", logger);
                logger.Info($"Parsed Transaction definitions successfully from [{txFilePath}]");
            }
            else
            {
                logger.Info("Reading transaction config file from the default file.");
                tranDoc = com.alvirel.ee.util.xml.XMLParseUtility.getXMLDocument(masterTxFilePath, "Transaction Definition File", logger);
                logger.Info($"Parsed Transaction definitions successfully from [{masterTxFilePath}]");
                logger.Info($"[{txFilePath}] file does not exist. Marking this as read-only environment.");
                // applyInstrumentation's read-only check sees this change, because
                // getEntryPointConfiguration runs before that check.
                setTransactionsFileExist(false);
            }
            return tranDoc;
        }

        /// <summary>
        /// Returns a configuration built from the document element when the XML loads and passes
        /// validation against the controller host, port and GUID. A null document, a failed
        /// validation or any exception falls through to a configuration built from null, so callers
        /// always get a non-null object.
        /// </summary>
        private com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml.XMLEntryPointConfiguration getEntryPointConfiguration()
        {
            com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml.XMLEntryPointConfiguration entryPointConfiguration = null;
            try
            {
                com.alvirel.org.w3c.dom.Document tranDoc = getTransactionXML();
                if (tranDoc != null)
                {
                    if (com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml.util.TransactionsConfigOperator.isValidTransactionXML(tranDoc, configManager.getIConfigChannel().getControllerHost(), configManager.getIConfigChannel().getControllerPort(), configManager.getIConfigChannel().getControllerGUID()))
                    {
                        entryPointConfiguration = new com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml.XMLEntryPointConfiguration(tranDoc.getDocumentElement());
                    }
                    else
                    {
                        logger.Warn("Couldn't apply invalid transaction monitoring config file. Using the defaults.");
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error(e, "Could not parse transaction monitoring config file");
            }
            if (entryPointConfiguration == null)
            {
                entryPointConfiguration = new com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml.XMLEntryPointConfiguration(null);
            }
            return entryPointConfiguration;
        }

        /// <summary>
        /// Configures entry delegates from the XML unless the environment is read-only. It then
        /// starts every entry delegate, every exit and generic exit delegate, the EUM and cleanup
        /// appliers, and custom instrumentation. In read-only mode the entry delegates still start,
        /// only without the configure step.
        /// </summary>
        private void applyInstrumentation()
        {
            // Called before isReadOnlyEnvironment, so a missing transactions file detected while
            // loading already counts toward read-only in the check below.
            com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml.XMLEntryPointConfiguration entryPointConfiguration = getEntryPointConfiguration();

            if (!isReadOnlyEnvironment())
            {
                foreach (com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IEntryPointDelegate entryPointDelegate in entryPointDelegates.getAllValues())
                {
                    if (entryPointDelegate != null)
                    {
                        entryPointDelegate.configure(entryPointConfiguration);
                    }
                }
            }

            foreach (com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IEntryPointDelegate entryPointDelegate in entryPointDelegates.getAllValues())
            {
                if (entryPointDelegate != null)
                {
                    entryPointDelegate.start(dynamicRulesManager, bciEngine, snapshotService);
                }
            }

            foreach (com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IExitPointDelegate exitPointDelegate in exitPointDelegates)
            {
                if (exitPointDelegate != null)
                {
                    // Each exit delegate receives the strategy's constructor-instrumentation
                    // choice as it stands at start time; later switches are forwarded only to the
                    // threads delegate.
                    exitPointDelegate.start(bciEngine, snapshotService, asyncInstrumentationStrategy.shouldUseConstructorInstrumentationForAsync());
                }
            }

            // Iterates by key and looks each delegate up again in the map.
            foreach (string exitType in genericExitPointDelegates.getAllKeys())
            {
                genericExitPointDelegates.get(exitType).start(bciEngine, snapshotService, asyncInstrumentationStrategy.shouldUseConstructorInstrumentationForAsync());
            }

            // The EUM and cleanup appliers start after all delegates, and helper-driven custom
            // instrumentation comes last.
            eumRuleApplier.start();
            cleanupRuleApplier.start(bciEngine);
            helper.applyCustomInstrumentation();
        }

        /// <summary>
        /// Stops the entry and exit point delegates started by applyInstrumentation and the
        /// end-to-end latency rules; the monitor itself is left as it is.
        /// </summary>
        public virtual void stop()
        {
            // Stops delegates in the same order they were started: entry, ordinal-indexed exit,
            // then generic exit.
            foreach (com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IEntryPointDelegate entryPointDelegate in entryPointDelegates.getAllValues())
            {
                if (entryPointDelegate != null)
                {
                    entryPointDelegate.stop();
                }
            }
            foreach (com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IExitPointDelegate exitPointDelegate in exitPointDelegates)
            {
                if (exitPointDelegate != null)
                {
                    exitPointDelegate.stop();
                }
            }
            foreach (com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IExitPointDelegate genericExitPointDelegate in genericExitPointDelegates.getAllValues())
            {
                if (genericExitPointDelegate != null)
                {
                    genericExitPointDelegate.stop();
                }
            }
            // Null-checked because only the constructor assigns it.
            if (eteLatencyCorrelationDelegator != null)
            {
                eteLatencyCorrelationDelegator.stop();
            }
            logger.Info("Transaction monitoring service stopped");
        }

        /// <summary>
        /// Disables the monitor first, then notifies the lifecycle manager and clears the request
        /// counters and helper caches; hotEnable runs the reverse order, re-enabling the lifecycle
        /// manager before the monitor.
        /// </summary>
        public virtual void hotDisable()
        {
            transactionMonitor.disable();
            btDataLifecycleManager.onTransactionMonitorHotDisable();
            com.alvirel.ee.agent.appagent.services.transactionmonitor.common.RequestCounter.resetCounters();
            TransactionMonitoringServiceHelper.hotDisableHelper();
            logger.Info("In hot disable Flushed all runtime caches for transaction monitoring service");
        }

        public virtual void hotEnable()
        {
            btDataLifecycleManager.onTransactionMonitorHotEnable();
            transactionMonitor.enable();
        }

        /// <summary>
        /// Dispatches on the property name, and names without a matching branch are only logged.
        /// The boolean branches pass the current value as the parser's fallback. The
        /// async-all-metrics and use-new-ejb3-naming-rule branches ignore empty values and keep the
        /// previous setting.
        /// </summary>
        public virtual void servicePropertyChanged(string serviceName, string propertyName, string newPropertyValue)
        {
            logger.Info($"Property name {propertyName}, value {newPropertyValue}");
            if ("pre-register-custom-bt".Equals(propertyName))
            {
                // Only stored; isPreRegisterCustomBTInPreMain reads it back from the config
                // properties.
                serviceConfig.getConfigProperties().put(propertyName, newPropertyValue);
            }
            else if ("debug-interceptors".Equals(propertyName))
            {
                serviceConfig.getConfigProperties().put(propertyName, newPropertyValue);
                // The value is stored in every case, but interceptors are added only when the
                // agent is not in premain.
                if (!agentProperties.isInPreMain())
                {
                    helper.addDebugInterceptors();
                }
            }
            else if ("print-class-info".Equals(propertyName))
            {
                // Comma-separated class names are passed to DumpStackInterceptor along with the
                // BCI engine.
                IList<string> printClasses = com.alvirel.ee.util.stringop.StringOperations.parseCommaSeparatedString(newPropertyValue);
                com.alvirel.ee.agent.appagent.services.transactionmonitor.common.DumpStackInterceptor.dumpClasses(bciEngine, printClasses);
            }
            else if ("report-nano-sec-metrics-for-backends".Equals(propertyName))
            {
                handleReportNsMetricsForBackends(newPropertyValue);
                //start and end request timing for certain backend types
            }
            else if ("thread-correlation-classes".Equals(propertyName))
            {
                // Cached even when no threads delegate exists yet, so initializeThreadRuleAppliers
                // can replay it later.
                threadCorrelationClassesNodeProperty = newPropertyValue;
                com.alvirel.ee.agent.appagent.services.transactionmonitor.@async.correlation.IThreadsDelegate tempThreadsDelegate = threadsDelegate;
                if (tempThreadsDelegate != null)
                {
                    tempThreadsDelegate.servicePropertyChanged(getName(), "thread-correlation-classes", newPropertyValue);
                }
            }
            else if ("thread-correlation-classes-exclude".Equals(propertyName))
            {
                threadCorrelationClassesExcludeNodeProperty = newPropertyValue;
                com.alvirel.ee.agent.appagent.services.transactionmonitor.@async.correlation.IThreadsDelegate tempThreadsDelegate = threadsDelegate;
                if (tempThreadsDelegate != null)
                {
                    tempThreadsDelegate.servicePropertyChanged(getName(), "thread-correlation-classes-exclude", newPropertyValue);
                }
            }
            else if ("background-transaction-reporter-sync".Equals(propertyName))
            {
                // No local shadows the static field here, so the current setting serves as the
                // fallback.
                bool newValue = com.alvirel.ee.util.stringop.StringOperations.safeParseBoolean(newPropertyValue, bSyncMetricAggregator);
                bSyncMetricAggregator = newValue;
                logger.Info($"Setting [bSyncMetricAggregator] to {newValue}");
            }
            else if ("async-all-metrics".Equals(propertyName) && com.alvirel.ee.util.stringop.StringOperations.isNotEmpty(newPropertyValue))
            {
                asyncAllMetrics = newPropertyValue;
                logger.Info($"Setting [asyncAllMetrics] to {asyncAllMetrics}");
            }
            else if ("use-new-ejb3-naming-rule".Equals(propertyName) && com.alvirel.ee.util.stringop.StringOperations.isNotEmpty(newPropertyValue))
            {
                bool newValue = com.alvirel.ee.util.stringop.StringOperations.safeParseBoolean(newPropertyValue, useNewEJB3NamingRule);
                useNewEJB3NamingRule = newValue;
                logger.Info($"Setting [useNewEJB3NamingRule] to {newValue}");
            }
            else if ("disable-socket-collection".Equals(propertyName))
            {
                bool newValue = com.alvirel.ee.util.stringop.StringOperations.safeParseBoolean(newPropertyValue, disableSocketCollection);
                disableSocketCollection = newValue;
                logger.Info($"Setting [disableSocketCollection] to {Convert.ToString(newValue)}");
            }
            else if ("max-introspection-data-limit".Equals(propertyName))
            {
                //Max value set to 1000, Min value set to 0, default value is 200:
                //NBI User may set "max-introspection-data-limit" to very high values. Set max limit and min limits
                int maxIntrospectionDataLimit = 200;
                int newMaxIntrospectionDataLimit = com.alvirel.ee.util.stringop.StringOperations.safeParseInteger(newPropertyValue, maxIntrospectionDataLimit);
                newMaxIntrospectionDataLimit = Math.Min(newMaxIntrospectionDataLimit, 1000);
                newMaxIntrospectionDataLimit = Math.Max(newMaxIntrospectionDataLimit, 0);
                //Note: It not know which thread invoke callback. So using instance variable for agent properties.
                setMaxIntrospectionDataLimit(newMaxIntrospectionDataLimit);
            }
            else if ("max-introspection-profile-data-limit".Equals(propertyName))
            {
                //Max value set to 1000, Min value set to 0, default value is 200:
                //NBI User may set "max-introspection-profile-data-limit" to very high values. Set max limit and min limits
                int maxIntrospectionProfileDataLimit = 200;
                int newMaxIntrospectionProfileDataLimit = com.alvirel.ee.util.stringop.StringOperations.safeParseInteger(newPropertyValue, maxIntrospectionProfileDataLimit);
                newMaxIntrospectionProfileDataLimit = Math.Min(newMaxIntrospectionProfileDataLimit, 1000);
                newMaxIntrospectionProfileDataLimit = Math.Max(newMaxIntrospectionProfileDataLimit, 0);
                //Note: It not know which thread invoke callback. So using instance variable for agent properties.
                setMaxIntrospectionProfileDataLimit(newMaxIntrospectionProfileDataLimit);
            }
            else if ("support-cross-app-correlation".Equals(propertyName))
            {
                // Changes only the node-property half; isSupportCrossAppCorrelation still requires
                // the config channel flag.
                bool newValue = com.alvirel.ee.util.stringop.StringOperations.safeParseBoolean(newPropertyValue, supportCrossAppCorrelation);
                supportCrossAppCorrelation = newValue;
                logger.Info($"Setting [support-cross-app-correlation] to {newValue}");
            }
            else if ("support-federated-app-correlation".Equals(propertyName))
            {
                bool newValue = com.alvirel.ee.util.stringop.StringOperations.safeParseBoolean(newPropertyValue, supportFederatedAppCorrelation);
                supportFederatedAppCorrelation = newValue;
                logger.Info($"Setting [support-federated-app-correlation] to {supportFederatedAppCorrelation}");
            }
            else if ("track-async-inside-custom-exit".Equals(propertyName))
            {
                bool newValue = com.alvirel.ee.util.stringop.StringOperations.safeParseBoolean(newPropertyValue, trackAsyncInsideCustomExitCall);
                trackAsyncInsideCustomExitCall = newValue;
                logger.Info($"Setting [trackAsycnInsideCustomExitCall] to {newValue}");
            }
            else if ("check-bt-excludes-early".Equals(propertyName))
            {
                bool newValue = com.alvirel.ee.util.stringop.StringOperations.safeParseBoolean(newPropertyValue, checkBTexcludesEarly);
                checkBTexcludesEarly = newValue;
                logger.Info($"Setting [check-bt-excludes-early] to {newValue}");
            }
            else if ("report-async-processing-time".Equals(propertyName))
            {
                // Assigned straight into the public static field, with the current value as the
                // fallback.
                shouldReportAsyncProcessingTime = com.alvirel.ee.util.stringop.StringOperations.safeParseBoolean(newPropertyValue, shouldReportAsyncProcessingTime);
                logger.Info($"Setting [shouldReportAsyncProcessingTime] to {shouldReportAsyncProcessingTime}");
            }
            else if ("transaction-monitor-info-provider-detailed".Equals(propertyName))
            {
                infoProviderDetailMode = com.alvirel.ee.util.stringop.StringOperations.safeParseBoolean(newPropertyValue, infoProviderDetailMode);
                logger.Info($"Setting [infoProviderDetailMode] to {infoProviderDetailMode}");
                if (infoProvider != null)
                {
                    infoProvider.setDetailMode(infoProviderDetailMode);
                }
            }
        }

        /// <summary>
        /// Parses a comma-separated list of exit type names, such as CUSTOM,HTTP, into a new flag
        /// array with true at each type's ordinal, then swaps the array in. For example,
        /// HTTP,CUSTOM sets exactly those two slots. A null or empty list installs an all-false
        /// array. A name that cannot be resolved raises an exception inside the inner try, which is
        /// logged and leaves the previous array in place, because the swap happens only after the
        /// loop.
        /// </summary>
        private void handleReportNsMetricsForBackends(string newPropertyValue)
        {
            try
            {
                string[] exitTypes = com.alvirel.ee.util.stringop.StringOperations.parseCommaSeparatedStringToArray(newPropertyValue);
                if (exitTypes != null && exitTypes.Length > 0)
                {
                    try
                    {
                        bool[] newValues = new bool[com.alvirel.ee.util.enums.EnumHelper.getValuesCount(typeof(com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionExitPointType))];
                        foreach (string exitType in exitTypes)
                        {
                            com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionExitPointType? type = com.alvirel.ee.util.enums.EnumHelper.getEnum<com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionExitPointType>(typeof(com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionExitPointType), exitType);
                            // If the lookup yields null, Value throws InvalidOperationException,
                            // which the inner catch handles.
                            newValues[com.alvirel.ee.util.enums.EnumHelper.getOrdinal((int)type.Value)] = true;
                            logger.Info($"Enabling nano sec metrics for backend type [{type}]");
                        }
                        exitTypesEnabledForNsMetrics = newValues;
                    }
                    catch (Exception ex)
                    {
                        logger.Error($"Error identifying backend type {ex}");
                    }
                }
                else
                {
                    exitTypesEnabledForNsMetrics = new bool[com.alvirel.ee.util.enums.EnumHelper.getValuesCount(typeof(com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionExitPointType))];
                    logger.Info("Disabling nano sec metrics for all backends");
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, $"Error processing value [{newPropertyValue}]. Please specify report-nano-sec-metrics-for-backends=CUSTOM,HTTP.. . Error : ");
            }
        }

        /// <summary>
        /// Returns the live static map rather than a copy, so changes made by callers affect every
        /// later lookup.
        /// </summary>
        public static com.alvirel.ee.util.csspecific.collections.ADConcurrentHashMap<string, com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IEntryPointDelegate> getEntryPointDelegates()
        {
            return entryPointDelegates;
        }

        /// <summary>
        /// Returns the live array used by the getters and lifecycle loops.
        /// </summary>
        public virtual com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IExitPointDelegate[] getExitPointDelegates()
        {
            return exitPointDelegates;
        }

        public static com.alvirel.ee.util.csspecific.collections.ADConcurrentHashMap<string, com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IExitPointDelegate> getGenericExitPointDelegates()
        {
            return genericExitPointDelegates;
        }

        /// <summary>
        /// Forwards the new config data to the helper and the transaction delegate, then flags the
        /// notifier and notifies the observers added through registerConfigChangeListener with the
        /// same data.
        /// </summary>
        public virtual void serviceConfigChanged(com.alvirel.ee.agent.appagent.kernel.spi.data.IServiceConfigData serviceConfigData)
        {
            helper.serviceConfigChanged(serviceConfigData);
            transactionDelegate.serviceConfigChanged(serviceConfigData);
            // Flagged immediately before each notification.
            configChangedNotifier.markChanged();
            configChangedNotifier.notifyObservers(serviceConfigData);
        }

        /// <summary>
        /// A full update request sends -1; otherwise the request carries the last timestamp
        /// recorded by the other serviceConfigChanged overload. Because configTimeStamp starts at
        /// -1, requests sent before any configuration arrives are full as well.
        /// </summary>
        public virtual void updateAppAgentConfigurationRequest(com.alvirel.ee.rest.controller.request.spi.IAppAgentConfigurationRequest appAgentConfigRequest)
        {
            if (appAgentConfigRequest.isFullConfigUpdateRequested())
            {
                //This will always force a full config update
                appAgentConfigRequest.setApplicationConfigTimestamp(-1L);
            }
            else
                appAgentConfigRequest.setApplicationConfigTimestamp(configTimeStamp);
        }

        /// <summary>
        /// Records the application configuration timestamp only when a configuration is present, so
        /// a response without one keeps the previous value; the agent-disabled flag is applied in
        /// either case.
        /// </summary>
        public virtual void serviceConfigChanged(com.alvirel.ee.rest.controller.request.spi.IAppAgentConfigurationRequest serviceConfigData)
        {
            com.alvirel.ee.controller.api.dto.ApplicationConfiguration appConfiguration = serviceConfigData.getApplicationConfiguration();
            if (appConfiguration != null)
            {
                configTimeStamp = appConfiguration.getLastModificationTimestamp();
            }
            agentDisableManager.setAgentDisabledAtAppConfigLevel(serviceConfigData.isAgentDisabled());
        }

        /// <summary>
        /// Called by the async instrumentation strategy; before allServicesStarted creates a
        /// threads delegate, the switch is not forwarded anywhere.
        /// </summary>
        public virtual void switchInstrumentationStrategy(bool isConstructorStrategy)
        {
            com.alvirel.ee.agent.appagent.services.transactionmonitor.@async.correlation.IThreadsDelegate threadsDelegate = TransactionMonitoringService.threadsDelegate;
            if (threadsDelegate != null)
            {
                threadsDelegate.switchInstrumentationStrategy(isConstructorStrategy);
            }
        }

        public static bool getSyncMetricAggregator()
        {
            return TransactionMonitoringService.bSyncMetricAggregator;
        }

        /// <summary>
        /// Null when async-all-metrics has never been supplied.
        /// </summary>
        public static string getAsyncAllMetrics()
        {
            return asyncAllMetrics;
        }

        public static bool isUseNewEJB3NamingRule()
        {
            return useNewEJB3NamingRule;
        }

        /// <summary>
        /// Returns the negation of the stored disable flag.
        /// </summary>
        public static bool isSocketCollectionEnabled()
        {
            return !disableSocketCollection;
        }

        private void setDevMode(bool isDevModeEnabled)
        {
            transactionMonitor.setDevMode(isDevModeEnabled);
        }

        /// <summary>
        /// The index must be below the number of TransactionExitPointType values, or array access
        /// throws IndexOutOfRangeException.
        /// </summary>
        public static bool isExitTypeEnabledForNsMetrics(int exitTypeOrdinalValue)
        {
            return exitTypesEnabledForNsMetrics[exitTypeOrdinalValue];
        }

        /// <summary>
        /// Added observers are notified with the IServiceConfigData on each serviceConfigChanged
        /// call.
        /// </summary>
        public static void registerConfigChangeListener(Observer newListener)
        {
            configChangedNotifier.addObserver(newListener);
        }

        /// <summary>
        /// True only when both the node property and the config channel allow it; for example, a
        /// property of true with a channel of false gives false.
        /// </summary>
        public static bool isSupportCrossAppCorrelation()
        {
            return supportCrossAppCorrelation && getConfigChannel().isSupportCrossAppCorrelation();
        }

        public virtual bool isSupportFederatedCorrelation()
        {
            return supportFederatedAppCorrelation;
        }

        public static bool isTrackAsyncInsideCustomExitCall()
        {
            return trackAsyncInsideCustomExitCall;
        }

        public static bool checkBTexcludeRulesEarly()
        {
            return checkBTexcludesEarly;
        }

        /// <summary>
        /// Returns the clamped value, or 200 until a property update arrives.
        /// </summary>
        public virtual int getMaxIntrospectionDataLimit()
        {
            return maxIntrospectionDataLimit;
        }

        private void setMaxIntrospectionDataLimit(int maxIntrospectionDataLimit)
        {
            this.maxIntrospectionDataLimit = maxIntrospectionDataLimit;
        }

        public virtual int getMaxIntrospectionProfileDataLimit()
        {
            return maxIntrospectionProfileDataLimit;
        }

        private void setMaxIntrospectionProfileDataLimit(int maxIntrospectionProfileDataLimit)
        {
            this.maxIntrospectionProfileDataLimit = maxIntrospectionProfileDataLimit;
        }

        public static com.alvirel.ee.agent.appagent.services.transactionmonitor.async2.ETELatencyCorrelationDelegator getEteLatencyCorrelationDelegator()
        {
            return eteLatencyCorrelationDelegator;
        }

        /// <summary>
        /// Null until allServicesStarted creates the provider, and it stays null when the MBean is
        /// disabled.
        /// </summary>
        public static com.alvirel.ee.agent.appagent.services.transactionmonitor.ITransactionMonitorInfoProvider getInfoProvider()
        {
            return infoProvider;
        }

        /// <summary>
        /// Applies all custom rules before adding the node property listener.
        /// </summary>
        private void applyCustomRules()
        {
            customRuleApplier.applyAllCustomRules();
            customRuleApplier.addNodePropertyListener();
        }

        /// <summary>
        /// Observer callback registered on devModeConfig in configure; only ADBoolean arguments
        /// change dev mode, and any other argument is ignored.
        /// </summary>
        public virtual void update(Observable o, object arg)
        {
            if (arg is com.alvirel.ee.util.csspecific.mutable.ADBoolean)
            {
                setDevMode(((com.alvirel.ee.util.csspecific.mutable.ADBoolean)arg).get());
            }
        }
    }
}
