/*
 * Coordinates an agent's object monitoring: leak detection, instance counting, object size
 * monitoring and collection tracking. The constructor takes the shared components. The host then
 * calls setServiceContext, configure, start and allServicesStarted, in that order. Each step needs
 * state that the step before it stored: configure registers with the kernel from the service
 * context, and start reads the stored service config. start builds the operations manager and
 * size-monitoring helpers, then replays every configured property through servicePropertyChanged.
 * That method is also the runtime entry point: it parses each string value and pushes it into
 * static settings or into one of the managers. The operations manager, event service, registry and
 * leak evaluator are held in static fields that other code reads.
 */
using AlviRel.Log;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.kernel.spi.data;
using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.agent.appagent.services.objectmonitor.config;
using com.alvirel.ee.agent.appagent.services.objectmonitor.config.boot;
using com.alvirel.ee.agent.appagent.services.objectmonitor.memory;
using com.alvirel.ee.agent.appagent.services.objectmonitor.memory.collections;
using com.alvirel.ee.agent.appagent.services.objectmonitor.memory.custommemorystructures;
using com.alvirel.ee.agent.appagent.services.objectmonitor.memory.instancecount;
using com.alvirel.ee.agent.appagent.services.objectmonitor.operations;
using com.alvirel.ee.agent.appagent.services.objectmonitor.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activitytracing;
using com.alvirel.ee.agent.commonservices.eventgeneration;
using com.alvirel.ee.agent.configuration.spi;
using com.alvirel.ee.config;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.events;
using com.alvirel.ee.transactiondefinition.config.xml;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.xml;
using com.alvirel.ee.util.spi;
using com.alvirel.org.w3c.dom;
using System;

namespace com.alvirel.ee.agent.appagent.services.objectmonitor
{
    /// <summary>
    /// Agent service and property listener for object monitoring. Its instance state is filled in
    /// stages by the lifecycle calls, so most methods depend on earlier ones having run.
    /// </summary>
    public class ObjectMonitoringService : AObjectMonitoringServiceTags, IObjectMonitoringService, IAgentService,
        Service, IServicePropertyListener
    {
        private const string MEMORY_AND_CACHE_CONFIG_CHANNEL = "memory-and-cache-config-channel";

        private const string AGENT_OPERATIONS_CONFIG_CHANNEL = "agent-operations-config-channel";

        /// <summary>
        /// Static copy of the registry, set by the constructor through setObjectRegistry and read
        /// through getObjectRegistry. Building a second instance replaces it for every caller.
        /// </summary>
        private static ObjectRegistry objRegistry;

        /// <summary>
        /// Created in start() and shared statically. Every branch of servicePropertyChanged that
        /// reaches the leak detection, log capture or thread dump services goes through it, so
        /// those branches need start() to have run.
        /// </summary>
        private static IAgentOperationsManager opsMgr;

        /// <summary>
        /// Fetched from the service context at the start of start(). sendEvent and the static
        /// getter read it, and the managers built in start() receive it.
        /// </summary>
        private static IEventGenerationService eventService;

        /// <summary>
        /// Instance reference to the same registry as objRegistry. Size-calculator limits, size
        /// interval and object caps from property changes are applied to it.
        /// </summary>
        private readonly ObjectRegistry objectRegistry;

        /// <summary>
        /// Turned on and off by the instance-monitoring property; it also receives the histogram
        /// option, sampling interval and initial delay.
        /// </summary>
        private readonly InstanceCountingManager instanceCountingManager;

        private readonly LeakManager leakManager;

        /// <summary>
        /// Supplies the global scheduler that start() hands to the operations manager and to the
        /// memory rule applier.
        /// </summary>
        private readonly IAgentSchedulerManager schedulerManager;

        private readonly IAgentInstallManager installManager;

        /// <summary>
        /// Set by setServiceContext. configure needs it to reach the config manager, and start
        /// needs it for the event handler.
        /// </summary>
        private IAgentServiceContext serviceContext;

        /// <summary>
        /// Stored by configure so that start() can replay its properties through
        /// servicePropertyChanged.
        /// </summary>
        private IServiceConfig serviceConfig;

        /// <summary>
        /// Built in start() around the shared rule applier and registered as the listener for the
        /// memory-and-cache data channel.
        /// </summary>
        private MemoryAndCacheConfigurationChannel memoryAndCacheConfigChannel;

        /// <summary>
        /// Taken from the service context and handed to CollectionTracker.initialize when all
        /// services have started.
        /// </summary>
        private Instrumentation instrumentation;

        /// <summary>
        /// Class names from the custom config's map element. Stays null when the element or the
        /// custom config is absent, and is then passed to CollectionTracker as null.
        /// </summary>
        private string[] mapClassesToInclude;

        /// <summary>
        /// Collection class names from the custom config, with the same null rule as the map list.
        /// </summary>
        private string[] collectionClassesToInclude;

        private OperationInfoConfigurationListener opsConfigChannel;

        /// <summary>
        /// Instrumentation engine passed to the operations manager, the memory rule applier and
        /// CollectionTracker.
        /// </summary>
        private IBCIEngineService bciEngine;

        /// <summary>
        /// Size monitoring manager created in start(). The object-size property enables or disables
        /// it, and hot enable/disable toggles it.
        /// </summary>
        private MIDSManager midsManager;

        /// <summary>
        /// Created in start() and exposed statically through getLeakCandidateEvaluatorTaskManager.
        /// </summary>
        private static LeakCandidateEvaluatorTaskManager leakCandidateEvalMgr;

        /// <summary>
        /// Chooses between CollectionTracker.enable() and the variant without init instrumentation
        /// in initializeCollectionTracking. It is written from property callbacks, and volatile
        /// makes that write visible to the thread running allServicesStarted.
        /// </summary>
        private volatile bool enableCollectionInitInstrumentation;

        private const string java15EventMsg = "###### The current java version will not support the following features : [Activity/Allocation Tracing], [Automatic Collection Monitoring] operations";

        /// <summary>
        /// Lazily created logger. The service uses it for every property change and for parse
        /// errors.
        /// </summary>
        private static AlviRel.Log.ILogger logger = new AlviRel.Log.LazyLogger(string.Intern("com.alvirel.objectmonitor.ObjectMonitoringService"));
        /// <summary>
        /// Stores the injected components and publishes the registry to the static slot straight
        /// away. Static callers can therefore see it before any lifecycle call.
        /// </summary>
        public ObjectMonitoringService(LeakManager leakManager, ObjectRegistry objectRegistry,
            IBCIEngineService bciEngine, InstanceCountingManager instanceCountingManager,
            IAgentSchedulerManager schedulerManager, IAgentInstallManager installManager)
        {
            this.objectRegistry = objectRegistry;
            this.instanceCountingManager = instanceCountingManager;
            ObjectMonitoringService.setObjectRegistry(objectRegistry);
            this.leakManager = leakManager;
            this.bciEngine = bciEngine;
            this.schedulerManager = schedulerManager;
            this.installManager = installManager;
        }

        /// <summary>
        /// The same name is used as the listener key in configure and as the service name in
        /// start()'s property replay.
        /// </summary>
        public virtual string getName()
        {
            return "ObjectMonitoringService";
        }

        /// <summary>
        /// Must run before configure and start, since both reach the kernel through the stored
        /// context. The cast assumes the host passes an agent service context.
        /// </summary>
        public virtual void setServiceContext(IServiceContext serviceCtx)
        {
            serviceContext = (IAgentServiceContext)serviceCtx;
            instrumentation = serviceContext.getInstrumentation();
        }

        /// <summary>
        /// Hands the plain properties to the leak manager and reads the optional XML custom config
        /// for class-name lists. It then subscribes this object to changes of a fixed set of
        /// property keys. The stored config is read again by start().
        /// </summary>
        public virtual void configure(IServiceConfig serviceConfig)
        {
            this.serviceConfig = serviceConfig;
            // The leak manager is initialised from the raw properties here, before any property
            // callback can touch it.
            leakManager.init(serviceConfig.getConfigProperties());
            // A missing custom config skips both class-name lists, leaving them null for
            // CollectionTracker.
            IServiceConfigData customConfig = serviceConfig.getCustomConfig();
            if (customConfig != null)
            {
                // Only direct children of the config element are searched, so a nested element
                // with the same tag is not found.
                Element element = (Element)customConfig.getConfigElement();
                Element mapClassNamesElem = XMLParseUtility.getFirstDirectChildUnderWithName(element, AObjectMonitoringServiceTags.MAP_CLASS_NAMES);
                if (mapClassNamesElem != null)
                {
                    // The element's text is turned into an array of class names; a missing element
                    // leaves the earlier value in place.
                    mapClassesToInclude = ParserUtil.convertNode(mapClassNamesElem).getInList();
                }
                Element collectionClassNamesElem = XMLParseUtility.getFirstDirectChildUnderWithName(element, AObjectMonitoringServiceTags.COLLECTION_CLASS_NAMES);
                if (collectionClassNamesElem != null)
                {
                    collectionClassesToInclude = ParserUtil.convertNode(collectionClassNamesElem).getInList();
                }
            }
            // Keys whose later changes should reach servicePropertyChanged. Some keys that
            // servicePropertyChanged handles, such as the calculator include/exclude lists and the
            // activity-trace method list, are not here; start() still passes them through when
            // they appear in the configured properties.
            string[] propertyKeysToRegister = new string[]
            {
                AObjectMonitoringServiceTags.ENABLE_COLLECTION_MONITORING_PROPERTY,
                AObjectMonitoringServiceTags.ENABLE_INSTANCE_MONITORING_PROPERTY,
                AObjectMonitoringServiceTags.ENABLE_OBJECT_SIZE_MONITORING_PROPERTY,
                AObjectMonitoringServiceTags.COLLECTION_EVALUATION_INTERVAL_IN_MINUTES,
                AObjectMonitoringServiceTags.CAPTURE_ALLOCATION_SITE_ON_COLLECTION_INSTANCE_CREATION,
                AObjectMonitoringServiceTags.DISABLE_COLLECTION_CAPTURE,
                AObjectMonitoringServiceTags.MAX_COLLECTIONS_TO_TRACK,
                AObjectMonitoringServiceTags.MINIMUM_AGE_FOR_EVALUATION_IN_MINUTES,
                AObjectMonitoringServiceTags.MINIMUM_SIZE_FOR_ALARM_IN_MB,
                AObjectMonitoringServiceTags.MAX_COLLECTIONS_TO_REGISTER,
                AObjectMonitoringServiceTags.MINIMUM_SIZE_FOR_EVALUATION_MB,
                AObjectMonitoringServiceTags.JMAP_HISTO_OPTION,
                AObjectMonitoringServiceTags.SHOW_ALVIREL_CLASSES,
                AObjectMonitoringServiceTags.MEMORY_CALCULATOR_MAX_DEPTH,
                AObjectMonitoringServiceTags.MEMORY_CALCULATOR_TOTAL_OBJECTS,
                AObjectMonitoringServiceTags.LOG_OBJECT_MONITORING_EVENTS,
                AObjectMonitoringServiceTags.CAPTURE_ACTIVITY_TRACES,
                AObjectMonitoringServiceTags.CAPTURE_OBJECT_CONTENT_SUMMARY,
                AObjectMonitoringServiceTags.CAPTURE_COLLECTIONS_ON_DEMAND_CAPTURE_PERIOD_IN_MINS_SURVIVAL_AGE_IN_MINS,
                AObjectMonitoringServiceTags.ON_DEMAND_COLLECTIONS_CAPTURE_PERIOD_IN_MINS,
                AObjectMonitoringServiceTags.ON_DEMAND_CAPTURED_COLLECTIONS_MINIMUM_AGE_FOR_EVALUATION,
                AObjectMonitoringServiceTags.MAX_DURATION_FOR_OBJECT_CONTENT_SUMMARY_IN_MINS,
                AObjectMonitoringServiceTags.MAX_DURATION_FOR_ACTIVITY_TRACE_IN_MINS,
                AObjectMonitoringServiceTags.CAPTURE_OBJECT_CONTENT_DUMP,
                AObjectMonitoringServiceTags.CAPTURE_OBJECT_CONTENT_DUMP,
                AObjectMonitoringServiceTags.MAX_ACTIVITY_TRACE_STACK_DEPTH,
                AObjectMonitoringServiceTags.MAX_OBJECTS,
                AObjectMonitoringServiceTags.MINIMUM_NUMBER_OF_ELEMENTS_IN_COLLECTION_TO_DEEP_SIZE,
                AObjectMonitoringServiceTags.CAPTURE_COLLECTIONS_ON_DEMAND_CAPTURE_PERIOD_IN_MINS_SURVIVAL_AGE_IN_MINS,
                AObjectMonitoringServiceTags.CAPTURE_ACTIVITY_TRACES_FOR_CLASS_NAME_AND_METHOD_DURATION_IN_MINS,
                AObjectMonitoringServiceTags.MAP_CLASSES_FOR_INIT_INTRUMENTATION,
                AObjectMonitoringServiceTags.MAP_CLASSES_FOR_ACTIVITY_TRACE_INTRUMENTATION,
                AObjectMonitoringServiceTags.COLLECTION_CLASSES_FOR_INIT_INTRUMENTATION,
                AObjectMonitoringServiceTags.COLLECTION_CLASSES_FOR_ACTIVITY_TRACE_INTRUMENTATION,
                AObjectMonitoringServiceTags.USE_ACCESS_METHODS_FOR_ACTIVITY_TRACING,
                AObjectMonitoringServiceTags.MEMORY_SIZE_INTERVAL_IN_MINUTES,
                AObjectMonitoringServiceTags.EXCLUSIVE_MAP_CLASSES_FOR_INIT_INTRUMENTATION,
                AObjectMonitoringServiceTags.EXCLUSIVE_MAP_CLASSES_FOR_ACTIVITY_TRACE_INTRUMENTATION,
                AObjectMonitoringServiceTags.EXCLUSIVE_COLLECTION_CLASSES_FOR_INIT_INTRUMENTATION,
                AObjectMonitoringServiceTags.EXCLUSIVE_COLLECTION_CLASSES_FOR_ACTIVITY_TRACE_INTRUMENTATION,
                AObjectMonitoringServiceTags.ENABLE_COLLECTION_INIT_INSTRUMENTATION,
                AObjectMonitoringServiceTags.MAX_OBJECT_INSTANCE_TYPES,
                AObjectMonitoringServiceTags.MAX_OBJECTS,
                AObjectMonitoringServiceTags.COLLECTION_CAPTURE_PERIODIC_TASK_INTERVAL_IN_MIN,
                AObjectMonitoringServiceTags.INITIAL_DELAY_TO_START_PERIODIC_COLLECTION_CAPTURE_IN_MINS,
                AObjectMonitoringServiceTags.ENABLE_PERIODIC_COLLECTION_CAPTURE,
                AObjectMonitoringServiceTags.CAPTURE_AGENT_LOGS,
                AObjectMonitoringServiceTags.CAPTURE_THREAD_DUMPS,
                AObjectMonitoringServiceTags.MAX_NEW_LOGGERS,
                AObjectMonitoringServiceTags.INSTANCE_MONITORING_SAMPLE_FREQUENCY,
                AObjectMonitoringServiceTags.INSTANCE_MONITORING_INITIAL_DELAY
            };
            // The listener is registered under the service name that getName returns, with this
            // instance as the callback target.
            serviceContext.getKernel().getConfigManager().registerConfigPropertyChangeListener("ObjectMonitoringService",
                propertyKeysToRegister, this);
        }

        /// <summary>
        /// Builds the runtime components in dependency order and then applies all configured
        /// properties. The replay has to come last, because property branches call opsMgr,
        /// midsManager and instanceCountingManager.
        /// </summary>
        public virtual void start()
        {
            // Fetched first because the operations manager, the counting manager, the MIDS manager
            // and the leak evaluator all take it.
            eventService = serviceContext.getEventHandler().getEventService();
            IAgentScheduledExecutorService agentGlobalScheduler = schedulerManager.getAgentGlobalScheduler();
            // The factory gets the registry, the global scheduler, the event service, the
            // instrumentation engine, the context and the install manager. The result is stored
            // statically.
            opsMgr = OperationsManagerFactory.createOperationsManager(objectRegistry, agentGlobalScheduler,
                eventService,
                bciEngine, serviceContext, installManager);
            // The leak manager receives the operations manager only now, because the manager does
            // not exist before the line above.
            leakManager.setOperationsManager(opsMgr);
            // The counting manager gets its event service here; later enable or interval changes
            // act on an initialised manager.
            instanceCountingManager.initialize(eventService);
            // One rule applier is shared by the MIDS manager and the memory-and-cache channel, so
            // both apply rules through the same instance.
            MemoryMonitoringRuleApplier memoryMonitoringRuleApplier =
                new MemoryMonitoringRuleApplier(
                    logger, bciEngine, agentGlobalScheduler);
            // MIDS manager for size monitoring. It exists from here on, so object-size property
            // changes are only safe after this line.
            midsManager = new MIDSManager(memoryMonitoringRuleApplier, eventService);
            // The channel combines the shared rule applier with the counting manager and registry
            // to react to data-channel updates.
            memoryAndCacheConfigChannel = new MemoryAndCacheConfigurationChannel(memoryMonitoringRuleApplier,
                instanceCountingManager, objectRegistry);
            // The channel name matches MEMORY_AND_CACHE_CONFIG_CHANNEL; pushed config data from
            // then on goes to the channel object.
            serviceContext.getKernel().getConfigManager().registerConfigDataChangeListener("memory-and-cache-config-channel",
                memoryAndCacheConfigChannel);
            // Built with the event service fetched above and exposed through the static getter.
            leakCandidateEvalMgr = new LeakCandidateEvaluatorTaskManager(eventService);
            // Replays each configured property as if it had just changed, so initial values follow
            // the same code path as runtime changes. For example, an instance-monitoring value of
            // "true" enables the counting manager here.
            ADMap<string, string> configProperties = serviceConfig.getConfigProperties();
            foreach (string propertyName in configProperties.Keys)
            {
                // The order of this replay follows the key order of the map, which this code does
                // not control. Settings that depend on each other are read again later; for
                // example, the collection-init flag is read in allServicesStarted.
                servicePropertyChanged("ObjectMonitoringService", propertyName, configProperties.get(propertyName));
            }
        }

        /// <summary>
        /// Collection tracking waits until every service has started, so the flags set during
        /// start()'s replay are already in place.
        /// </summary>
        public virtual void allServicesStarted()
        {
            initializeCollectionTracking();
        }

        /// <summary>
        /// Stops the instance counting and the size monitoring.
        /// </summary>
        public virtual void stop()
        {
            // Only counting and size monitoring are stopped. The collection tracker, the
            // operations manager and the MIDS manager are left as they are.
            instanceCountingManager.stop();
            objectRegistry.hotDisable();
        }

        /// <summary>
        /// Always initialises the tracker with the stored class lists. Monitoring is switched on
        /// only when the collection-monitoring property enabled it.
        /// </summary>
        private void initializeCollectionTracking()
        {
            // The class lists may be null when the custom config had no such elements.
            CollectionTracker.initialize(instrumentation, eventService, bciEngine, mapClassesToInclude,
                collectionClassesToInclude);
            // In pre-main, the collection-monitoring branch of servicePropertyChanged only records
            // the flag, and this call acts on it.
            if (ObjectMonitoringServiceConfig.isCollectionMonitoringEnabled())
            {
                // With the init-instrumentation flag set, full enable() is used and the method
                // returns; otherwise the lighter variant below runs.
                if (enableCollectionInitInstrumentation)
                {
                    CollectionTracker.enable();
                    return;
                }

                // Used when collection monitoring is on but the init-instrumentation flag is false
                // or was never set.
                CollectionTracker.enableWithNoInitInstrumentation();
            }
        }

        /// <summary>
        /// Returns null until start() has run on some instance.
        /// </summary>
        public static IAgentOperationsManager getOperationsManager()
        {
            return opsMgr;
        }

        /// <summary>
        /// Returns null until start() has created the evaluator.
        /// </summary>
        public static LeakCandidateEvaluatorTaskManager getLeakCandidateEvaluatorTaskManager()
        {
            return leakCandidateEvalMgr;
        }

        /// <summary>
        /// Returns null until start() has fetched the event service.
        /// </summary>
        public static IEventGenerationService getEventService()
        {
            return eventService;
        }

        /// <summary>
        /// Pauses the tracker, the operations manager, the counting manager, the registry and the
        /// MIDS manager in this order. opsMgr and midsManager are created in start(), so this needs
        /// start() to have run.
        /// </summary>
        public virtual void hotDisable()
        {
            CollectionTracker.hotDisable();
            opsMgr.hotDisable();
            instanceCountingManager.hotDisable();
            objectRegistry.hotDisable();
            midsManager.hotDisable();
        }

        /// <summary>
        /// Resumes the same five components as hotDisable, with the registry resumed before the
        /// operations manager. It needs start() to have run as well.
        /// </summary>
        public virtual void hotEnable()
        {
            CollectionTracker.hotEnable();
            objectRegistry.hotEnable();
            opsMgr.hotEnable();
            instanceCountingManager.hotEnable();
            midsManager.hotEnable();
        }

        /// <summary>
        /// Static accessor for code that has no reference to the service instance.
        /// </summary>
        public static ObjectRegistry getObjectRegistry()
        {
            return objRegistry;
        }

        /// <summary>
        /// Called by the constructor; a later call replaces the registry for static readers but not
        /// the instance field.
        /// </summary>
        public static void setObjectRegistry(ObjectRegistry objectRegistry)
        {
            objRegistry = objectRegistry;
        }

        /// <summary>
        /// Dispatches on the property name and parses the string value with a fallback. Booleans
        /// fall back to false. Most integer settings fall back to their current value, so an
        /// unparsable value leaves them unchanged. Branches that depend on the agent being past
        /// pre-main are skipped during startup. A name that matches no specific branch and is not
        /// the new-loggers key goes to the class-list handler.
        /// </summary>
        public virtual void servicePropertyChanged(string serviceName, string propertyName, string newPropertyValue)
        {

            // Every change is logged with its value before it is applied, including changes that
            // no branch acts on.
            logger.Info($"{serviceName} property {propertyName} changed to {newPropertyValue}");
            // Instance monitoring: the flag is written, then read back, because the config may
            // refuse to enable it.
            if (AObjectMonitoringServiceTags.ENABLE_INSTANCE_MONITORING_PROPERTY.Equals(propertyName))
            {
                // Anything that does not parse as a boolean counts as false.
                bool enabled = StringOperations.safeParseBoolean(newPropertyValue, false);
                ObjectMonitoringServiceConfig.setInstanceMonitoringEnabled(enabled);
                // A read-back of true means the platform accepted the request, and counting
                // starts.
                if (ObjectMonitoringServiceConfig.isInstanceMonitoringEnabled())
                {
                    instanceCountingManager.enable();
                    return;
                }

                // A read-back of false after "true" was requested means the platform refused; this
                // is logged before the manager is disabled.
                if (enabled)
                {
                    logger.Info("Object Instance Monitoring cannot be enabled on this platform");
                }

                // When disabled, constructor tracking in the leak detection service is switched
                // off as well.
                instanceCountingManager.disable();
                opsMgr.getLeakDetectionService().disableConstructorTracking();
                return;
            }
            else if (AObjectMonitoringServiceTags.ENABLE_COLLECTION_MONITORING_PROPERTY.Equals(propertyName))
            {
                // Collection monitoring: an unparsable value disables it.
                ObjectMonitoringServiceConfig.setCollectionMonitoringEnabled(StringOperations.safeParseBoolean(newPropertyValue, false));
                // Disabling stops the tracker and also collection tracking in the leak detection
                // service.
                if (!ObjectMonitoringServiceConfig.isCollectionMonitoringEnabled())
                {
                    CollectionTracker.disable();
                    opsMgr.getLeakDetectionService().disableCollectionTracking();
                    return;
                }

                // Runs only after pre-main. During startup the flag alone is recorded, and
                // initializeCollectionTracking turns tracking on later.
                if (!AgentProperties.getInstance().isInPreMain() &&
                    ObjectMonitoringServiceConfig.isCollectionMonitoringEnabled())
                {
                    // Tracking enabled at runtime never gets init instrumentation, so collections
                    // created before this point are not seen.
                    CollectionTracker.enableWithNoInitInstrumentation();
                    // When periodic capture is off, the user is told through both the log and an
                    // INFO event to use on-demand sessions instead.
                    if (!PeriodicCollectionCaptureTriggerRule.ENABLE_PERIODIC_COLLECTION_CAPTURE)
                    {
                        string message = "Collection capture was enabled after server startup. Please use on demand sessions to capture growing collections";
                        logger.Info(message);
                        sendEvent(message, "Collections Tracking");
                        return;
                    }
                }
            }
            else
            {
                if (AObjectMonitoringServiceTags.ENABLE_OBJECT_SIZE_MONITORING_PROPERTY.Equals(propertyName))
                {
                    // Object size monitoring toggles the MIDS manager; disabling also stops MIDS
                    // tracking in the leak detection service.
                    ObjectMonitoringServiceConfig.setObjectSizeMonitoringEnabled(StringOperations.safeParseBoolean(newPropertyValue, false));
                    if (ObjectMonitoringServiceConfig.isObjectSizeMonitoringEnabled())
                    {
                        midsManager.enable();
                        return;
                    }

                    midsManager.disable();
                    opsMgr.getLeakDetectionService().disableMIDSTracking();
                    return;
                }
                else if (AObjectMonitoringServiceTags.MINIMUM_AGE_FOR_EVALUATION_IN_MINUTES.Equals(propertyName))
                {
                    // Unparsable input resets the minimum age to the tracker's default rather than
                    // keeping the current value.
                    CollectionTracker.MINIMUM_AGE_FOR_EVALUATION_IN_MINUTES = StringOperations.safeParseInteger(newPropertyValue, CollectionTracker.MINIMUM_AGE_FOR_EVALUATION_IN_MINUTES_DEFAULT);
                    return;
                }
                else if (AObjectMonitoringServiceTags.MINIMUM_SIZE_FOR_EVALUATION_MB.Equals(propertyName))
                {
                    // The value is given in megabytes and stored in bytes: "5" becomes 5 × 1024 ×
                    // 1024 = 5,242,880. Unparsable input uses the default MB figure.
                    CollectionTracker.MINIMUM_SIZE_FOR_EVALUATION_BYTES = StringOperations.safeParseInteger(newPropertyValue, CollectionTracker.MINIMUM_SIZE_FOR_EVALUATION_MB_DEFAULT) * 1024 * 1024;
                    return;
                }
                else if (AObjectMonitoringServiceTags.CAPTURE_ALLOCATION_SITE_ON_COLLECTION_INSTANCE_CREATION.Equals(propertyName))
                {
                    // Allocation-site capture on new collection instances; unparsable input turns
                    // it off.
                    CollectionTracker.CAPTURE_ALLOCATION_SITE = StringOperations.safeParseBoolean(newPropertyValue, false);
                    return;
                }
                else if (AObjectMonitoringServiceTags.DISABLE_COLLECTION_CAPTURE.Equals(propertyName))
                {
                    // When true, instrumentation is removed without flushing what was collected. A
                    // false value only records the flag.
                    CollectionTracker.DISABLE_COLLECTION_INSTRUMENTATION_WITHOUT_FLUSHING = StringOperations.safeParseBoolean(newPropertyValue, false);
                    if (CollectionTracker.DISABLE_COLLECTION_INSTRUMENTATION_WITHOUT_FLUSHING)
                    {
                        CollectionTracker.disableInstrumentationWithoutFlushing();
                        return;
                    }
                }
                else if (AObjectMonitoringServiceTags.JMAP_HISTO_OPTION.Equals(propertyName))
                {
                    // An empty histogram option is ignored and the manager keeps its current one.
                    if (!StringOperations.isEmpty(newPropertyValue))
                    {
                        instanceCountingManager.setJMapHistoOption(newPropertyValue);
                        return;
                    }
                }
                else
                {
                    if (AObjectMonitoringServiceTags.SHOW_ALVIREL_CLASSES.Equals(propertyName))
                    {
                        // Shows or hides the agent's own classes in results; unparsable input
                        // hides them.
                        ObjectMonitoringServiceConfig.setShowAlviRelClasses(StringOperations.safeParseBoolean(newPropertyValue, false));
                        return;
                    }
                    else if (AObjectMonitoringServiceTags.MEMORY_CALCULATOR_TOTAL_OBJECTS.Equals(propertyName))
                    {
                        // The same visit limit goes to both the tracker and the registry, so their
                        // calculators stay in step. Unparsable input uses 500000.
                        int maxVisit = StringOperations.safeParseInteger(newPropertyValue, 500000);
                        CollectionTracker.setCalculatorMaxVisit(maxVisit);
                        objectRegistry.setCalculatorMaxVisit(maxVisit);
                        return;
                    }
                    else if (AObjectMonitoringServiceTags.MEMORY_CALCULATOR_MAX_DEPTH.Equals(propertyName))
                    {
                        // The depth limit is applied to both calculators in the same way, falling
                        // back to 500000.
                        int maxDepth = StringOperations.safeParseInteger(newPropertyValue, 500000);
                        CollectionTracker.setCalculatorMaxDepth(maxDepth);
                        objectRegistry.setCalculatorMaxDepth(maxDepth);
                        return;
                    }
                    else if (AObjectMonitoringServiceTags.COLLECTION_CAPTURE_PERIOD_IN_MINUTES.Equals(propertyName))
                    {
                        // Unparsable input resets the capture period to the tracker's default.
                        CollectionTracker.COLLECTION_CAPTURE_PERIOD_IN_MINUTES = StringOperations.safeParseInteger(newPropertyValue, CollectionTracker.COLLECTION_CAPTURE_PERIOD_IN_MINUTES_DEFAULT);
                        return;
                    }
                    else if (AObjectMonitoringServiceTags.LOG_OBJECT_MONITORING_EVENTS.Equals(propertyName))
                    {
                        // Controls event logging for object monitoring; unparsable input turns it
                        // off.
                        ObjectMonitoringServiceConfig.setEnableEventLogging(StringOperations.safeParseBoolean(newPropertyValue, false));
                        return;
                    }
                    else if (AObjectMonitoringServiceTags.CAPTURE_ACTIVITY_TRACES.Equals(propertyName))
                    {
                        // The value is a comma list of classId:number pairs, handled below.
                        handleActivityTraceOperations(newPropertyValue);
                        return;
                    }
                    else if (AObjectMonitoringServiceTags.CAPTURE_OBJECT_CONTENT_SUMMARY.Equals(propertyName))
                    {
                        // The value is a comma list of classId:number pairs for content summaries.
                        handleContentSummaryOperations(newPropertyValue);
                        return;
                    }
                    else if (AObjectMonitoringServiceTags.CAPTURE_OBJECT_CONTENT_DUMP.Equals(propertyName))
                    {
                        // The value is a comma list of class ids to dump.
                        handleContentDumpOperations(newPropertyValue);
                        return;
                    }
                    else if (AObjectMonitoringServiceTags.MINIMUM_NUMBER_OF_ELEMENTS_IN_COLLECTION_TO_DEEP_SIZE.Equals(propertyName))
                    {
                        // Here and in the next settings, the fallback is the current value, so bad
                        // input keeps the setting unchanged.
                        CollectionTracker.MINIMUM_NUMBER_OF_ELEMENTS_IN_COLLECTION_TO_DEEP_SIZE = StringOperations.safeParseInteger(newPropertyValue, CollectionTracker.MINIMUM_NUMBER_OF_ELEMENTS_IN_COLLECTION_TO_DEEP_SIZE);
                        return;
                    }
                    else if (AObjectMonitoringServiceTags.ON_DEMAND_COLLECTIONS_CAPTURE_PERIOD_IN_MINS.Equals(propertyName))
                    {
                        // Default capture period for on-demand collection sessions;
                        // captureCollectionsOnDemand falls back to it.
                        OnDemandCollectionCaptureHandler.ON_DEMAND_CAPTURE_COLLECTION_DURATION_IN_MINS = StringOperations.safeParseInteger(newPropertyValue, OnDemandCollectionCaptureHandler.ON_DEMAND_CAPTURE_COLLECTION_DURATION_IN_MINS);
                        return;
                    }
                    else if (AObjectMonitoringServiceTags.ON_DEMAND_CAPTURED_COLLECTIONS_MINIMUM_AGE_FOR_EVALUATION.Equals(propertyName))
                    {
                        // Default minimum age for on-demand captured collections, used as the
                        // fallback for the age part in captureCollectionsOnDemand.
                        OnDemandCollectionCaptureHandler.ON_DEMAND_CAPTURED_COLLECTION_MINIMUM_AGE_IN_MINS = StringOperations.safeParseInteger(newPropertyValue, OnDemandCollectionCaptureHandler.ON_DEMAND_CAPTURED_COLLECTION_MINIMUM_AGE_IN_MINS);
                        return;
                    }
                    else if (!AgentProperties.getInstance().isInPreMain() && AObjectMonitoringServiceTags.CAPTURE_COLLECTIONS_ON_DEMAND_CAPTURE_PERIOD_IN_MINS_SURVIVAL_AGE_IN_MINS.Equals(propertyName))
                    {
                        // A one-shot action rather than a setting, so the guard above skips it in
                        // pre-main. During startup replay the name falls through to the class-list
                        // handler, which ignores it.
                        captureCollectionsOnDemand(newPropertyValue);
                        return;
                    }
                    else if (AObjectMonitoringServiceTags.MAX_DURATION_FOR_OBJECT_CONTENT_SUMMARY_IN_MINS.Equals(propertyName))
                    {
                        // Upper limit in minutes for an object content summary session; unparsable
                        // input keeps the current limit.
                        ObjectContentOperationsHandler.MAX_DURATION_FOR_OBJECT_CONTENT_SUMMARY_IN_MINS = StringOperations.safeParseInteger(newPropertyValue, ObjectContentOperationsHandler.MAX_DURATION_FOR_OBJECT_CONTENT_SUMMARY_IN_MINS);
                        return;
                    }
                    else if (AObjectMonitoringServiceTags.MAX_DURATION_FOR_ACTIVITY_TRACE_IN_MINS.Equals(propertyName))
                    {
                        // Upper limit for an activity trace session, with the same keep-current
                        // fallback.
                        ActivityTraceSettings.MAX_PERIOD_TO_TRACE_IN_MINS = StringOperations.safeParseInteger(newPropertyValue, ActivityTraceSettings.MAX_PERIOD_TO_TRACE_IN_MINS);
                        return;
                    }
                    else if (AObjectMonitoringServiceTags.MAX_ACTIVITY_TRACE_STACK_DEPTH.Equals(propertyName))
                    {
                        // Stack depth recorded per activity trace entry, with the same fallback.
                        ActivityTraceSettings.MAX_STACK_DEPTH = StringOperations.safeParseInteger(newPropertyValue, ActivityTraceSettings.MAX_STACK_DEPTH);
                        return;
                    }
                    else if (AObjectMonitoringServiceTags.MEMORY_CALCULATOR_INCLUDE_CLASS_NAMES.Equals(propertyName))
                    {
                        // A false isExclude makes the list an include list for the registry's
                        // calculator.
                        setExcludeIncludeClassNamesForCalculator(newPropertyValue, false);
                        return;
                    }
                    else if (AObjectMonitoringServiceTags.MEMORY_CALCULATOR_EXCLUDE_CLASS_NAMES.Equals(propertyName))
                    {
                        // A true isExclude makes the same parsing produce an exclude list.
                        setExcludeIncludeClassNamesForCalculator(newPropertyValue, true);
                        return;
                    }
                    else if (AObjectMonitoringServiceTags.ENABLE_COLLECTION_INIT_INSTRUMENTATION.Equals(propertyName))
                    {
                        // Only records the flag; it takes effect when initializeCollectionTracking
                        // runs after all services start.
                        enableCollectionInitInstrumentation = StringOperations.safeParseBoolean(newPropertyValue, false);
                        return;
                    }
                    else if (!AgentProperties.getInstance().isInPreMain() && AObjectMonitoringServiceTags.CAPTURE_ACTIVITY_TRACES_FOR_CLASS_NAME_AND_METHOD_DURATION_IN_MINS.Equals(propertyName))
                    {
                        // Like the on-demand capture, this one-shot trace is skipped in pre-main,
                        // so startup replay never starts a trace.
                        captureActivityTracesForClassAndMethod(newPropertyValue);
                        return;
                    }
                    else if (AObjectMonitoringServiceTags.METHODS_FOR_ACTIVITY_TRACING.Equals(propertyName))
                    {
                        // The value is a comma list of method names.
                        includeCustomMethodsForActivityTracing(newPropertyValue);
                        return;
                    }
                    else if (AObjectMonitoringServiceTags.USE_ACCESS_METHODS_FOR_ACTIVITY_TRACING.Equals(propertyName))
                    {
                        // Chooses access methods for activity tracing; unparsable input turns it
                        // off.
                        ActivityTraceSettings.useAccessMethodsForActivityTrace = StringOperations.safeParseBoolean(newPropertyValue, false);
                        return;
                    }
                    else if (AObjectMonitoringServiceTags.MEMORY_SIZE_INTERVAL_IN_MINUTES.Equals(propertyName))
                    {
                        // Size monitoring interval in minutes, defaulting to 1 when unparsable.
                        objectRegistry.setSizeMonitoringIntervalInMins(StringOperations.safeParseInteger(newPropertyValue, 1));
                        return;
                    }
                    else if (AObjectMonitoringServiceTags.MAX_OBJECT_INSTANCE_TYPES.Equals(propertyName))
                    {
                        // Cap on instance types the registry tracks; defaults to 200.
                        objectRegistry.setMaxInstanceTypes(StringOperations.safeParseInteger(newPropertyValue, 200));
                        return;
                    }
                    else if (AObjectMonitoringServiceTags.MAX_OBJECTS.Equals(propertyName))
                    {
                        // Cap on tracked objects; defaults to 250.
                        objectRegistry.setMaxObjects(StringOperations.safeParseInteger(newPropertyValue, 250));
                        return;
                    }
                    else if (!AObjectMonitoringServiceTags.MAX_NEW_LOGGERS.Equals(propertyName))
                    {
                        // The enclosing check means the new-loggers property reaches none of these
                        // branches and changes nothing.
                        if (AObjectMonitoringServiceTags.INSTANCE_MONITORING_SAMPLE_FREQUENCY.Equals(propertyName))
                        {
                            // Unparsable input passes the manager's current interval back to it,
                            // so the interval stays the same.
                            int frequency = StringOperations.safeParseInteger(newPropertyValue, instanceCountingManager.getInstanceCountingTaskIntervalInSecs());
                            instanceCountingManager.updateInstanceCountingTaskInterval(frequency);
                            return;
                        }
                        else if (AObjectMonitoringServiceTags.INSTANCE_MONITORING_INITIAL_DELAY.Equals(propertyName))
                        {
                            // The initial delay falls back to the current value in the same way.
                            instanceCountingManager.setInstanceCountingTaskInitialDelayInSecs(StringOperations.safeParseInteger(newPropertyValue, instanceCountingManager.getInstanceCountingTaskInitialDelayInSecs()));
                            return;
                        }
                        else if (!AgentProperties.getInstance().isInPreMain() && AObjectMonitoringServiceTags.CAPTURE_AGENT_LOGS.Equals(propertyName))
                        {
                            // One-shot log capture, skipped during pre-main.
                            captureAgentLogs(newPropertyValue);
                            return;
                        }
                        else if (!AgentProperties.getInstance().isInPreMain() && AObjectMonitoringServiceTags.CAPTURE_THREAD_DUMPS.Equals(propertyName))
                        {
                            // One-shot thread dump capture, skipped during pre-main.
                            captureThreadDumps(newPropertyValue);
                            return;
                        }

                        // Remaining names are matched against the class-list and periodic-capture
                        // keys; a name matching none of them only has its value split.
                        setIfCustomIncludesForInitAndActivityTraceInstrumentation(newPropertyValue, propertyName);
                    }
                }
            }
        }

        /// <summary>
        /// Static entry point that turns collection monitoring on without an instance. It always
        /// uses the variant without init instrumentation.
        /// </summary>
        public static void enableCollectionTracking()
        {
            ObjectMonitoringServiceConfig.setCollectionMonitoringEnabled(true);
            CollectionTracker.enableWithNoInitInstrumentation();
        }

        /// <summary>
        /// Expects at least two comma-separated parts and hands the first two to the thread dump
        /// service; an empty value does nothing.
        /// </summary>
        private void captureThreadDumps(string newPropertyValue)
        {
            if (StringOperations.isEmpty(newPropertyValue))
            {
                return;
            }

            try
            {
                // The split is on literal commas; parts are passed on without trimming.
                string[] parts = StringRegexOperations.Split(newPropertyValue, ",");
                // The check passes any non-empty split, so a value with no comma reaches parts[1]
                // and throws; the catch below only logs it and no dump is started.
                if (parts != null && parts.Length != 0)
                {
                    opsMgr.getAgentThreadDumpService().handleCaptureThreadDumps(parts[0], parts[1]);
                }
            }
            catch (Exception)
            {
                logger.Error($"Error parsing property value [{newPropertyValue}]. Please make sure to specify the value as <logger name, logger level, durationInMins>. Ex: capture-agent-logs:com.alvirel,debug,10");
            }
        }

        /// <summary>
        /// Expects "loggerName,level,minutes", for example "com.x,debug,10", which starts a
        /// 10-minute capture at debug level.
        /// </summary>
        private void captureAgentLogs(string newPropertyValue)
        {
            if (StringOperations.isEmpty(newPropertyValue))
            {
                return;
            }

            try
            {
                string[] parts = StringRegexOperations.Split(newPropertyValue, ",");
                // Only a non-empty split is checked here; a value with fewer than three comma
                // parts throws on parts[1] or parts[2], and the catch logs the expected format
                // instead of starting a capture.
                if (parts != null && parts.Length != 0)
                {
                    string loggerName = parts[0];
                    string levelValue = parts[1];
                    // The duration is parsed with the single-argument parse, so its fallback for
                    // non-numeric text is whatever that helper returns.
                    int durationInMinutes = StringOperations.safeParseInteger(parts[2]);
                    // Logger name and level are passed as given, including any spaces around the
                    // commas.
                    opsMgr.getAgentLogCaptureService().handleCaptureAgentLogs(loggerName, levelValue,
                        durationInMinutes);
                }
            }
            catch (Exception)
            {
                logger.Error($"Error parsing property value [{newPropertyValue}]. Please make sure to specify the value as <logger name, logger level, durationInMins>. Ex: capture-agent-logs:com.alvirel,debug,10");
            }
        }

        /// <summary>
        /// Splits a comma list of method names; empty input returns at once, and a failure while
        /// splitting is logged with the expected format.
        /// </summary>
        private void includeCustomMethodsForActivityTracing(string newPropertyValue)
        {
            if (StringOperations.isEmpty(newPropertyValue))
            {
                return;
            }

            try
            {
                string[] methodNames = StringRegexOperations.Split(newPropertyValue, ",");
                if (methodNames != null && methodNames.Length != 0)
                {
                    new ADHashSet<string>(methodNames.Length).addAll(CollectionHelper.asList(methodNames));
                }
            }
            catch (Exception)
            {
                logger.Error($"Error parsing property value [{newPropertyValue}]. Please make sure to specify the value as <methodName1,methodName2>. Ex: put,get,peek");
            }
        }

        /// <summary>
        /// Handles the class-list and periodic-capture properties that reach the final fallback of
        /// servicePropertyChanged. Empty values are ignored, and parse errors are logged with the
        /// property name.
        /// </summary>
        private void setIfCustomIncludesForInitAndActivityTraceInstrumentation(string newPropertyValue, string propertyName)
        {
            if (StringOperations.isEmpty(newPropertyValue))
            {
                return;
            }

            try
            {
                // The comma split happens before the name is checked; each class-list branch
                // passes the untrimmed array to the rule applier.
                string[] classNames = StringRegexOperations.Split(newPropertyValue, ",");
                // The four plain keys add classes to the init or activity-trace instrumentation
                // for maps or collections.
                if (AObjectMonitoringServiceTags.MAP_CLASSES_FOR_INIT_INTRUMENTATION.Equals(propertyName))
                {
                    CollectionsRuleApplier.includeCustomMapClassesForInitInstrumentation(classNames);
                }
                else if (AObjectMonitoringServiceTags.MAP_CLASSES_FOR_ACTIVITY_TRACE_INTRUMENTATION.Equals(propertyName))
                {
                    CollectionsRuleApplier.includeCustomMapClassesForActivityTrace(classNames);
                }
                else if (AObjectMonitoringServiceTags.COLLECTION_CLASSES_FOR_INIT_INTRUMENTATION.Equals(propertyName))
                {
                    CollectionsRuleApplier.includeCustomCollectionClassesForInitInstrumentation(classNames);
                }
                else if (AObjectMonitoringServiceTags.COLLECTION_CLASSES_FOR_ACTIVITY_TRACE_INTRUMENTATION.Equals(propertyName))
                {
                    CollectionsRuleApplier.includeCustomCollectionClassesForActivityTrace(classNames);
                }
                else if (AObjectMonitoringServiceTags.EXCLUSIVE_MAP_CLASSES_FOR_INIT_INTRUMENTATION.Equals(propertyName))
                {
                    // The four exclusive keys call the matching exclusive methods on the rule
                    // applier.
                    CollectionsRuleApplier.includeExclusiveMapClassesForInitInstrumentation(classNames);
                }
                else if (AObjectMonitoringServiceTags.EXCLUSIVE_MAP_CLASSES_FOR_ACTIVITY_TRACE_INTRUMENTATION.Equals(propertyName))
                {
                    CollectionsRuleApplier.includeExclusiveMapClassesForActivityTrace(classNames);
                }
                else if (AObjectMonitoringServiceTags.EXCLUSIVE_COLLECTION_CLASSES_FOR_INIT_INTRUMENTATION.Equals(propertyName))
                {
                    CollectionsRuleApplier.includeExclusiveCollectionClassesForInitInstrumentation(classNames);
                }
                else if (AObjectMonitoringServiceTags.EXCLUSIVE_COLLECTION_CLASSES_FOR_ACTIVITY_TRACE_INTRUMENTATION.Equals(propertyName))
                {
                    CollectionsRuleApplier.includeExclusiveCollectionClassesForActivityTrace(classNames);
                }
                else if (AObjectMonitoringServiceTags.ENABLE_COLLECTION_INIT_INSTRUMENTATION.Equals(propertyName))
                {
                    enableCollectionInitInstrumentation = StringOperations.safeParseBoolean(newPropertyValue, false);
                }
                else if (AObjectMonitoringServiceTags.ENABLE_PERIODIC_COLLECTION_CAPTURE.Equals(propertyName))
                {
                    // Periodic capture settings go to the live trigger rule when one exists;
                    // before the tracker has created it, they are written to the static defaults.
                    PeriodicCollectionCaptureTriggerRule periodicCollectionCaptureTriggerRule = CollectionTracker.getPeriodicCollectionCaptureTriggerRule();
                    if (periodicCollectionCaptureTriggerRule != null)
                    {
                        periodicCollectionCaptureTriggerRule.handlePropertyChange(propertyName, newPropertyValue);
                    }
                    else
                    {
                        // Before the rule exists, only the static default is set, and unparsable
                        // input makes it false.
                        PeriodicCollectionCaptureTriggerRule.ENABLE_PERIODIC_COLLECTION_CAPTURE = StringOperations.safeParseBoolean(newPropertyValue, false);
                    }
                }
                else if (AObjectMonitoringServiceTags.COLLECTION_CAPTURE_PERIODIC_TASK_INTERVAL_IN_MIN.Equals(propertyName))
                {
                    // The interval follows the same live-or-static rule; unparsable input keeps
                    // the current static value.
                    PeriodicCollectionCaptureTriggerRule periodicCollectionCaptureTriggerRule = CollectionTracker.getPeriodicCollectionCaptureTriggerRule();
                    if (periodicCollectionCaptureTriggerRule != null)
                    {
                        periodicCollectionCaptureTriggerRule.handlePropertyChange(propertyName, newPropertyValue);
                    }
                    else
                    {
                        PeriodicCollectionCaptureTriggerRule.COLLECTION_CAPTURE_PERIODIC_TASK_INTERVAL_IN_MIN = StringOperations.safeParseInteger(newPropertyValue, PeriodicCollectionCaptureTriggerRule.COLLECTION_CAPTURE_PERIODIC_TASK_INTERVAL_IN_MIN);
                    }
                }
                else if (AObjectMonitoringServiceTags.INITIAL_DELAY_TO_START_PERIODIC_COLLECTION_CAPTURE_IN_MINS.Equals(propertyName))
                {
                    // The initial delay uses the same pattern and keeps the current static value
                    // on bad input.
                    PeriodicCollectionCaptureTriggerRule periodicCollectionCaptureTriggerRule = CollectionTracker.getPeriodicCollectionCaptureTriggerRule();
                    if (periodicCollectionCaptureTriggerRule != null)
                    {
                        periodicCollectionCaptureTriggerRule.handlePropertyChange(propertyName, newPropertyValue);
                    }
                    else
                    {
                        PeriodicCollectionCaptureTriggerRule.INITIAL_DELAY_TO_START_PERIODIC_COLLECTION_CAPTURE_IN_MINS = StringOperations.safeParseInteger(newPropertyValue, PeriodicCollectionCaptureTriggerRule.INITIAL_DELAY_TO_START_PERIODIC_COLLECTION_CAPTURE_IN_MINS);
                    }
                }
            }
            catch (Exception)
            {
                logger.Error($"Error parsing property value [{newPropertyValue}] for property [{propertyName}]. Please make sure to specify the value as <className1, className2>. Ex: java.util.HashMap,java.util.TreeMap");
            }
        }

        /// <summary>
        /// Starts an on-demand activity trace from "className:methodName:minutes". Wrong shapes are
        /// logged and ignored.
        /// </summary>
        private void captureActivityTracesForClassAndMethod(string newPropertyValue)
        {
            if (StringOperations.isEmpty(newPropertyValue))
            {
                return;
            }

            try
            {
                // The split is on colons, so a class name that contains a colon gives more than
                // three parts and is rejected.
                string[] parts = StringRegexOperations.Split(newPropertyValue, ":");
                // Exactly three parts are required. "a:b" or "a:b:c:d" go to the warning branch.
                if (parts != null && parts.Length == 3)
                {
                    string className = parts[0];
                    string methodName = parts[1];
                    // Blank class or method names are refused before any other check.
                    if (StringOperations.isEmpty(className) || StringOperations.isEmpty(methodName))
                    {
                        logger.Info($"Can't start activity trace for {className}, {methodName}, both must be non empty");
                        return;
                    }

                    // ThreadLocal and any class whose name begins with that prefix, including
                    // nested classes, are refused.
                    if (className.StartsWith("java.lang.ThreadLocal"))
                    {
                        logger.Info("Can't start Activity Trace for java.lang.ThreadLocal and it's inner classes");
                        return;
                    }

                    // "init" is mapped to ".ctor", so "java.util.HashMap$Entry:init:5" traces the
                    // constructor for 5 minutes.
                    if ("init".Equals(methodName))
                    {
                        methodName = ".ctor";
                    }

                    // A non-numeric duration throws here; the catch logs the expected format and
                    // no trace starts.
                    int durationInMinutes = Convert.ToInt32(parts[2]);
                    logger.Info($"Starting On Demand activity trace session for {className}, {methodName}, for {durationInMinutes} mins.");
                    // The leak detection service receives the class, the method and the duration
                    // in minutes.
                    opsMgr.getLeakDetectionService().handleActivityTraceForClassAndMethod(className, methodName, durationInMinutes);
                }
                else
                {
                    logger.Warn($"Unable to start activity trace for className.methodName as the property value [{newPropertyValue}] is not specified correctly. Ex: java.util.HashMap$Entry:init:5");
                }
            }
            catch (Exception)
            {
                logger.Error($"Error parsing property value [{newPropertyValue}] for property [capture-activity-traces-for-classname-and-method]. Please make sure to specify the value as <className>:<methodName>. Ex: com.Foo:get");
            }
        }

        /// <summary>
        /// Sends an INFO memory event with an empty attribute map and the given subtype. It uses
        /// the static event service, so start() must have run.
        /// </summary>
        private void sendEvent(string msg, string subType)
        {
            AgentEventData appEvent = new AgentEventData(ClockUtils.getCurrentTime(), NotificationSeverity.INFO, EventType.MEMORY, CollectionHelper.emptySerializableMap<string, string>(), msg);
            appEvent.setSubType(subType);
            // Events sent this way bypass the event service's limits, so a notice is not dropped.
            ObjectMonitoringService.eventService.addApplicationEventIgnoreLimits(appEvent);
        }

        /// <summary>
        /// Turns a comma list into a set and passes it to the registry's calculator as either
        /// excludes or includes, depending on isExclude.
        /// </summary>
        private void setExcludeIncludeClassNamesForCalculator(string newPropertyValue, bool isExclude)
        {
            if (StringOperations.isEmpty(newPropertyValue))
            {
                return;
            }

            try
            {
                string[] classNames = StringRegexOperations.Split(newPropertyValue, ",");
                // A set removes repeats: "A,B,A" gives {A, B}. Names keep any spaces from the
                // input.
                ADHashSet<string> classNameSet = new ADHashSet<string>(classNames.Length);
                foreach (string className in classNames)
                {
                    classNameSet.add(className);
                }

                // Only one of the two registry lists is set per call.
                if (isExclude)
                {
                    objectRegistry.setCalculatorCustomExcludes(classNameSet);
                }
                else
                {
                    objectRegistry.setCalculatorCustomIncludes(classNameSet);
                }
            }
            catch (Exception e)
            {
                logger.Error(e, "Error in parsing calculator custom include/exclude list ");
            }
        }

        /// <summary>
        /// Requests an object content dump for each class id in a comma list.
        /// </summary>
        private void handleContentDumpOperations(string newPropertyValue)
        {
            if (StringOperations.isEmpty(newPropertyValue))
            {
                return;
            }

            try
            {
                // Ids are processed left to right. For "7,x,9", the dump for 7 is requested, "x"
                // throws, and 9 is never reached; the request for 7 is not undone.
                string[] classIds = StringRegexOperations.Split(newPropertyValue, ",");
                foreach (string classIdText in classIds)
                {
                    // Ids are not trimmed before parsing.
                    long classId = Convert.ToInt64(classIdText);
                    // Each request passes the dump operation name, 0 and -1 as the last two
                    // numbers.
                    opsMgr.getLeakDetectionService().handleContentDumpOperation(classId,
                        "OPERATION_DUMP_OBJECT_CONTENTS", 0L, -1L);
                }
            }
            catch (Exception e)
            {
                logger.Error(e, "Error in parsing object content dump operation ");
            }
        }

        /// <summary>
        /// Starts capturing collections on demand from "period:age", for example "5:5", which sends
        /// a 5-minute capture with a 5-minute minimum age.
        /// </summary>
        private void captureCollectionsOnDemand(string newPropertyValue)
        {
            if (StringOperations.isEmpty(newPropertyValue))
            {
                return;
            }

            try
            {
                string[] parts = StringRegexOperations.Split(newPropertyValue, ":");
                // A value with no colon passes this check and throws on parts[1]; the catch logs
                // the error and no capture starts. Parts that are present but do not parse fall
                // back to the current handler defaults, so "5:x" captures for 5 minutes with the
                // default minimum age.
                if (parts != null && parts.Length != 0)
                {
                    int durationInMins =
                        StringOperations.safeParseInteger(parts[0], OnDemandCollectionCaptureHandler.ON_DEMAND_CAPTURE_COLLECTION_DURATION_IN_MINS);
                    int ageInMinutes =
                        StringOperations.safeParseInteger(parts[1],
                            OnDemandCollectionCaptureHandler.ON_DEMAND_CAPTURED_COLLECTION_MINIMUM_AGE_IN_MINS);
                    // Both numbers go to the leak detection service as one capture request.
                    opsMgr.getLeakDetectionService().handleCaptureCollectionOperation(durationInMins, ageInMinutes);
                }
                else
                {
                    logger.Warn($"Unable to start capturing of collections on demand as the property value [{newPropertyValue}] wasn't specified correctly. Please make sure to specify the value as <capture-period>:<age>. Ex: 5:5");
                }
            }
            catch (Exception e)
            {
                logger.Error(e, "Error in parsing capture collections on demand input");
            }
        }

        /// <summary>
        /// Reads "classId:number" pairs separated by commas, trimming the whole value, each entry
        /// and each part.
        /// </summary>
        public virtual void handleActivityTraceOperations(string traceOps)
        {
            if (StringOperations.isEmpty(traceOps))
            {
                return;
            }

            try
            {
                // The outer trim lets values padded with spaces parse.
                string[] entries = StringRegexOperations.Split(traceOps.Trim(), ",");
                foreach (string entry in entries)
                {
                    // An entry without a colon throws on parts[1], and the catch ends the whole
                    // loop.
                    string[] parts = StringRegexOperations.Split(entry.Trim(), ":");
                    long classId = Convert.ToInt64(parts[0].Trim());
                    // The number is multiplied by 1000: "12:3" sends class 12 with 3000. An input
                    // of 2,147,484 or more overflows int.
                    int depthInSeconds = Convert.ToInt32(parts[1].Trim()) * 1000;
                    // Each pair becomes its own request with the trace operation name and -1 as
                    // the last argument. Pairs before a failing one have already been sent.
                    opsMgr.getLeakDetectionService().handleActivityTraceOperation(classId, "OPERATION_TRACE_ACTIVITY",
                        depthInSeconds, -1L);
                }
            }
            catch (Exception e)
            {
                logger.Error(e, "Error in parsing trace operation input");
            }
        }

        /// <summary>
        /// Parses content summary requests in the same "classId:number" comma format as the
        /// activity trace handler.
        /// </summary>
        public virtual void handleContentSummaryOperations(string contentSummaryOps)
        {
            if (StringOperations.isEmpty(contentSummaryOps))
            {
                return;
            }

            try
            {
                // Trimming and splitting match handleActivityTraceOperations, so padded input is
                // accepted in the same way.
                string[] entries = StringRegexOperations.Split(contentSummaryOps.Trim(), ",");
                foreach (string entry in entries)
                {
                    string[] parts = StringRegexOperations.Split(entry.Trim(), ":");
                    long classId = Convert.ToInt64(parts[0].Trim());
                    // The number is scaled by 1000: "4:2" sends class 4 with 2000.
                    int maxCollectionSize = Convert.ToInt32(parts[1].Trim()) * 1000;
                    // One request is sent per pair, with the summary operation name and -1. A bad
                    // entry stops the loop but keeps the earlier requests.
                    opsMgr.getLeakDetectionService().handleContentSummaryOperation(classId,
                        "OPERATION_CAPTURE_OBJECT_CONTENT_SUMMARY", maxCollectionSize, -1L);
                }
            }
            catch (Exception e)
            {
                logger.Error(e, "Error in parsing content operation input");
            }
        }
    }
}
