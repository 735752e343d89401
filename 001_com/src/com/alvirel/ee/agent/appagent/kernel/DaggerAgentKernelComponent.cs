/*
 * Builds the agent's object graph in two tiers: DaggerAgentKernelComponent turns one AgentKernel
 * into kernel-wide providers, and each ServiceComponentImpl made from it adds service-level
 * providers built from a LifeCycleManager and from the parent's providers. Nearly every provider
 * is wrapped in DoubleCheck, so its object is built on the first Get and that same instance is
 * returned afterward. Construction only links providers together; no service object exists until a
 * getter, or a dependent's Get, asks for it. Dependency cycles are closed with DelegateFactory
 * placeholders that are handed out early and pointed at the real provider later, so assignment
 * order inside the initialize methods matters.
 */
using System;

using AlviRel.Utils.Wrappers;
using dagger.@internal;
using com.alvirel.ee.agent.appagent.kernel.config;
using com.alvirel.ee.agent.appagent.kernel.config.opentelemetry;
using com.alvirel.ee.agent.appagent.kernel.controller.events;
using com.alvirel.ee.agent.appagent.kernel.controller.metrics;

using com.alvirel.ee.agent.appagent.kernel.custom.interceptors;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.agent.appagent.kernel.spi;

using com.alvirel.ee.agent.appagent.services.jmxservice;
using com.alvirel.ee.agent.appagent.services.jmxservice.transientoperations;
using com.alvirel.ee.agent.appagent.services.objectmonitor;
using com.alvirel.ee.agent.appagent.services.objectmonitor.memory;
using com.alvirel.ee.agent.appagent.services.objectmonitor.memory.instancecount;

using AlviRel.Common;
using com.alvirel.ee.agent.appagent.services;
using com.alvirel.ee.agent.appagent.services.agentdiagnostics.safety;
using com.alvirel.ee.agent.appagent.services.bciengine;
using com.alvirel.ee.agent.appagent.services.bciengine.inline.template;
using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.agent.appagent.services.findentrypoint;
using com.alvirel.ee.agent.appagent.services.retransformation;
using com.alvirel.ee.agent.appagent.services.snapshot.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.snapshot.policy;
using com.alvirel.ee.agent.appagent.services.snapshot.rsd;
using com.alvirel.ee.agent.appagent.services.snapshot;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.async2;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.add;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.api;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.custom.api;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.tracing;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.federation;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.segment;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.@async.correlation;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config.businesstransaction;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.diagnostics.userdata.pojo;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.eum;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.exitpoint;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.instrumentation;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc.cache;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.mongodb.lexer;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.netviz;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo.infopoint;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.topk;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.transientoperations.btdiscoveryhandler;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.transientoperations;
using com.alvirel.ee.agent.configuration.spi;
using com.alvirel.ee.agent.util.scrub;

using com.alvirel.ee.util.selfmonitoring;

using EventHandler = com.alvirel.ee.agent.appagent.kernel.controller.events.EventHandler;

namespace com.alvirel.ee.agent.appagent.kernel
{
	/// <summary>
	/// Kernel-level component that holds providers for objects taken from the AgentKernel or shared
	/// by every service component it creates. The provider fields are public because
	/// ServiceComponentImpl reads them through _parent to wire its own factories, so each child
	/// reuses the parent's cached instances instead of building its own copies of the scheduler,
	/// config manager, event handler and the rest.
	/// </summary>
	public sealed class DaggerAgentKernelComponent :  AgentKernelComponent, AgentKernelComponentJavaOnly
  {
        /// <summary>
        /// Fields are listed in the order initialize assigns them, and each factory there takes
        /// only fields assigned above it, so this order doubles as the dependency order.
        /// </summary>
        public IServiceProvider<IAgentInstallManager> getInstallManagerProvider;
        public IServiceProvider<IAgentSchedulerManager> getAgentSchedulerManagerProvider;
        public IServiceProvider<AgentKernel> getKernelProvider;
        public IServiceProvider<IConfigurationChannel> getConfigurationChannelProvider;
        public IServiceProvider<IConfigManager> getConfigManagerProvider;
        public IServiceProvider<EventGenerationServiceFactory> eventGenerationServiceFactoryProvider;
        public IServiceProvider<EventSender> eventSenderProvider;
        public IServiceProvider<EventHandler> eventHandlerProvider;
        public IServiceProvider<IAgentDisableManager> getAgentDisableManagerProvider;
        public IServiceProvider<IAgentDelegate> getAgentDelegateProvider;
        public IServiceProvider<MetricGenerationServiceFactory> metricGenerationServiceFactoryProvider;
        public IServiceProvider<MetricHandler> getMetricHandlerProvider;
        public IServiceProvider<MetricAndEventReporter> metricAndEventReporterProvider;
        public IServiceProvider<SensitiveDataScrubber> getDataScrubberProvider;
        public IServiceProvider<IAgentProperties> getAgentPropertiesProvider;
        /// <summary>
        /// Unlike its neighbours, this provider is not wrapped in DoubleCheck (see initialize), so
        /// this component caches nothing for it and each Get goes straight to the kernel factory.
        /// </summary>
        public IServiceProvider<Instrumentation> getInstrumentationProvider;
        /// <summary>
        /// Among the wiring in this document, only the child's RequestSegmentDataQueue is built
        /// with this provider.
        /// </summary>
        public IServiceProvider<IAgentRESTRequestFactory> getAgentRESTRequestFactoryProvider;

        /// <summary>
        /// Wires every provider at once and builds no service object. It reads builder.agentKernel
        /// without checking it; the null check lives in Builder.build, which is the path that calls
        /// this constructor.
        /// </summary>
        public DaggerAgentKernelComponent(Builder builder)
	    {
            this.initialize(builder);
        }
         
        /// <summary>
        /// Start here to make a component: set the kernel with withAgentKernel, then call build,
        /// for example builder().withAgentKernel(kernel).build().
        /// </summary>
        public static Builder builder()
		{
		  return new Builder();
		}

        /// <summary>
        /// Assigns each provider from a factory over the AgentKernel or over providers assigned
        /// earlier in this method, so the statements must stay in dependency order: a factory
        /// handed a field that is still unassigned would capture null. DoubleCheck builds the
        /// object on the first Get and returns that instance afterward, which makes each wrapped
        /// object a single shared instance for this component and its children.
        /// </summary>
        public void initialize(Builder builder)
        {
            // Factories that take builder.agentKernel depend on the kernel itself; the builder is
            // not kept, so these factories are the only place the kernel reference survives.
            this.getInstallManagerProvider = DoubleCheck<IAgentInstallManager>.provider(AgentKernel_GetInstallManagerFactory.create(builder.agentKernel));
            this.getAgentSchedulerManagerProvider = DoubleCheck<IAgentSchedulerManager>.provider(AgentKernel_GetAgentSchedulerManagerFactory.create(builder.agentKernel));
            this.getKernelProvider = DoubleCheck<AgentKernel>.provider(AgentKernel_GetKernelFactory.create(builder.agentKernel));
            // The configuration channel is needed by the event generation factory and the event
            // sender just below, and by many registration, reporting and queue objects in
            // ServiceComponentImpl.
            this.getConfigurationChannelProvider = DoubleCheck<IConfigurationChannel>.provider(AgentKernel_GetConfigurationChannelFactory.create(builder.agentKernel));
            this.getConfigManagerProvider = DoubleCheck<IConfigManager>.provider(AgentKernel_GetConfigManagerFactory.create(builder.agentKernel));
            // EventGenerationServiceFactory needs the scheduler, configuration channel and config
            // manager, all assigned above; it feeds the event handler, the metric generation
            // factory and several child objects such as the object registry and the service
            // endpoint registrar.
            this.eventGenerationServiceFactoryProvider = DoubleCheck<EventGenerationServiceFactory>.provider(EventGenerationServiceFactory_Factory.create(getAgentSchedulerManagerProvider, getConfigurationChannelProvider, getConfigManagerProvider));
            this.eventSenderProvider = DoubleCheck<EventSender>.provider(EventSender_Factory.create(getConfigurationChannelProvider));
            // The event handler combines the event generation factory and the event sender; child
            // components pass this same provider into their factories, so every child shares one
            // EventHandler.
            this.eventHandlerProvider = DoubleCheck<EventHandler>.provider(EventHandler_Factory.create(eventGenerationServiceFactoryProvider, eventSenderProvider));
            this.getAgentDisableManagerProvider = DoubleCheck<IAgentDisableManager>.provider(AgentKernel_GetAgentDisableManagerFactory.create(builder.agentKernel));
            this.getAgentDelegateProvider = DoubleCheck<IAgentDelegate>.provider(AgentKernel_GetAgentDelegateFactory.create(builder.agentKernel));
            // Takes five providers (config manager, event generation factory, scheduler, disable
            // manager, agent delegate); each is assigned above, which is why this line sits after
            // all of them.
            this.metricGenerationServiceFactoryProvider = DoubleCheck<MetricGenerationServiceFactory>.provider(MetricGenerationServiceFactory_Factory.create(getConfigManagerProvider, eventGenerationServiceFactoryProvider, getAgentSchedulerManagerProvider, getAgentDisableManagerProvider, getAgentDelegateProvider));
            // The metric handler takes both the kernel and the metric generation factory, so the
            // line above has to run first.
            this.getMetricHandlerProvider = DoubleCheck<MetricHandler>.provider(AgentKernel_GetMetricHandlerFactory.create(builder.agentKernel, metricGenerationServiceFactoryProvider));
            // The reporter joins the kernel-level MetricHandler and EventHandler, both assigned
            // earlier in this method.
            this.metricAndEventReporterProvider = DoubleCheck<MetricAndEventReporter>.provider(MetricAndEventReporter_Factory.create(getMetricHandlerProvider, eventHandlerProvider));
            // The scrubber comes from the kernel and is later shared by child components' HTTP
            // error reporting, current segment processing, top backends processing and snapshot
            // policy handling.
            this.getDataScrubberProvider = DoubleCheck<SensitiveDataScrubber>.provider(AgentKernel_GetDataScrubberFactory.create(builder.agentKernel));
            this.getAgentPropertiesProvider = DoubleCheck<IAgentProperties>.provider(AgentKernel_GetAgentPropertiesFactory.create(builder.agentKernel));
            // The factory result is cast directly to IServiceProvider<Instrumentation> with no
            // DoubleCheck around it. The child's ObjectRegistry and RSDSizeCalculator are wired
            // with this uncached provider.
            this.getInstrumentationProvider = (IServiceProvider<Instrumentation>)AgentKernel_GetInstrumentationFactory.create(builder.agentKernel);
            this.getAgentRESTRequestFactoryProvider = DoubleCheck<IAgentRESTRequestFactory>.provider(AgentKernel_GetAgentRESTRequestFactoryFactory.create(builder.agentKernel));
        }
        public IAgentInstallManager getInstallManager()
        {
            // DoubleCheck caches on the first Get, so every call returns the same install manager.
            return getInstallManagerProvider.Get();
        }
  
        public IAgentSchedulerManager getSchedulerManager()
        {
            // Returns the same scheduler that the child components' time-driven providers were
            // wired with.
            return getAgentSchedulerManagerProvider.Get();
        }

        public AgentKernel getKernel()
        {
            // Returns the kernel object through its provider; after the first call the value is
            // fixed by DoubleCheck.
            return getKernelProvider.Get();
        }
  
        public EventHandler getEventHandler()
        {
            // Returns the EventHandler shared with every ServiceComponentImpl made from this
            // component.
            return eventHandlerProvider.Get();
        }
  
        public MetricHandler getMetricHandler()
        {
            // Returns the kernel-level MetricHandler. A ServiceComponentImpl exposes a different
            // IMetricHandler, which comes from its LifeCycleManager, not from this provider.
            return getMetricHandlerProvider.Get();
        }

        public MetricAndEventReporter getMetricAndEventReporter()
        {
            // Returns the cached reporter built over the kernel MetricHandler and EventHandler.
            return metricAndEventReporterProvider.Get();
        }
  
        /// <summary>
        /// Builds a new child on every call, so each call yields its own set of service-level
        /// singletons while all children share this component's providers. The manager must be
        /// non-null: ServiceComponentImpl rejects null through checkNotNull before wiring anything.
        /// </summary>
        public ServiceComponent getServiceComponent(LifeCycleManager manager)
        {
            return new ServiceComponentImpl( manager, this);
        }

        /// <summary>
        /// Collects the one required input, the AgentKernel, before the component is constructed.
        /// </summary>
        public sealed class Builder
        {
            /// <summary>
            /// Public and directly assignable; build still checks it for null, but assigning it
            /// this way skips the check in withAgentKernel.
            /// </summary>
            public AgentKernel agentKernel;

            public Builder()
            {
            }

            /// <summary>
            /// Returns the component through its interface type. Throws InvalidOperationException,
            /// whose message names AgentKernel, when no kernel was set, which covers a builder used
            /// without calling withAgentKernel.
            /// </summary>
            public AgentKernelComponent build()
            {
                if (agentKernel == null)
                {
                    throw new System.InvalidOperationException(typeof(AgentKernel).Name + " must be set");
                }
                return new DaggerAgentKernelComponent(this);
            }

            /// <summary>
            /// Rejects null through Preconditions.checkNotNull and returns the same builder so
            /// calls can be chained.
            /// </summary>
            public Builder withAgentKernel(AgentKernel agentKernel)
            {
                this.agentKernel = dagger.@internal.Preconditions.checkNotNull(agentKernel);
                return this;
            }

            /// <summary>
            /// The module argument is checked for null and then dropped; nothing stores it, so
            /// calling this changes nothing in the graph beyond that check.
            /// </summary>
            [Obsolete("This module is declared, but an instance is not used in the component. This")]
            public Builder withJava9Module(com.alvirel.ee.agent.appagent.java9.Java9Module java9Module)
            {
                dagger.@internal.Preconditions.checkNotNull(java9Module);
                return this;
            }
        }

        /// <summary>
        /// Service-level child of a DaggerAgentKernelComponent. It owns providers for the
        /// transaction, error, snapshot, object-monitoring and network services, each built from
        /// the LifeCycleManager given at construction and from the parent's providers read through
        /// _parent. Kernel-level getters here delegate to the parent, so a child and its parent
        /// hand out the same scheduler, config manager, event handler and scrubber.
        /// </summary>
        public sealed class ServiceComponentImpl : ServiceComponent, ServiceComponentJavaOnly
        {
            /// <summary>
            /// Source of every kernel-level provider this child uses. It is set before initialize
            /// runs, since both initialize methods dereference it.
            /// </summary>
            public readonly DaggerAgentKernelComponent _parent;

            /// <summary>
            /// Provider fields. A few are first assigned a DelegateFactory placeholder and later
            /// replaced by the real cached provider; see initialize and initialize2.
            /// </summary>
            public IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity.ActivityInProcessConsumerConfiguration> activityInProcessConsumerConfigurationProvider;
            public IServiceProvider<HeapOptimisationConfiguration> heapOptimisationConfigurationProvider;
            public IServiceProvider<OtelBridge> otelBridgeProvider;
            public IServiceProvider<TraceContextConfiguration> traceContextConfigurationProvider;
            /// <summary>
            /// Comes from the LifeCycleManager, not from the parent's MetricHandler, and is not
            /// wrapped in DoubleCheck.
            /// </summary>
            public IServiceProvider<IMetricHandler> getMetricHandlerProvider;
            public IServiceProvider<BTDataLifecycleManager> bTDataLifecycleManagerProvider;
            public IServiceProvider<CustomRuleApplier> customRuleApplierProvider;
            /// <summary>
            /// IBCIEngineService supplied by the LifeCycleManager; separate from
            /// bCIEngineServiceProvider below, which builds a BCIEngineService with no
            /// dependencies.
            /// </summary>
            public IServiceProvider<IBCIEngineService> getBCIEngineServiceProvider;
            public IServiceProvider<CustomExitPointDefinitionManager> customExitPointDefinitionManagerProvider;
            public IServiceProvider<ActivityInProcessProducerInterceptor> activityInProcessProducerInterceptorProvider;
            public IServiceProvider<ActivityProducerOutgoingCorrelationInterceptor> activityProducerOutgoingCorrelationInterceptorProvider;
            public IServiceProvider<ActivityProducerMultiExitInterceptor> activityProducerMultiExitInterceptorProvider;
            public IServiceProvider<RestRequestFactory> restRequestFactoryProvider;
            public IServiceProvider<BTRegistrationChannelDebugHelper> bTRegistrationChannelDebugHelperProvider;
            public IServiceProvider<ADDRegistrationSender> aDDRegistrationSenderProvider;
            public IServiceProvider<ADDSuccessfulPool> aDDSuccessfulPoolProvider;
            public IServiceProvider<ADDRetryCoordinator> aDDRetryCoordinatorProvider;
            public IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.add.ADDRegistrationChannel> aDDRegistrationChannelProvider;
            public IServiceProvider<AsyncCorrelationADDRepository> asyncCorrelationADDRepositoryProvider;
            public IServiceProvider<ActivityInProcessConsumerInterceptor> activityInProcessConsumerInterceptorProvider;
            public IServiceProvider<ActivityConsumerReadStartTransactionInterceptor> activityConsumerReadStartTransactionInterceptorProvider;
            public IServiceProvider<ActivityMarkerInterceptor> activityMarkerInterceptorProvider;
            public IServiceProvider<ActivityConsumerReadInitTransactionInterceptor> activityConsumerReadInitTransactionInterceptorProvider;
            public IServiceProvider<ActivityLoopEntryPointInterceptor> activityLoopEntryPointInterceptorProvider;
            public IServiceProvider<ActivityProcessingLoopInterceptor> activityProcessingLoopInterceptorProvider;
            public IServiceProvider<ActivityConsumerPOJOEntryPointInterceptor> activityConsumerPOJOEntryPointInterceptorProvider;
            public IServiceProvider<ActivityInterceptorContainer> activityInterceptorContainerProvider;
            public IServiceProvider<CustomActivityRuleApplier> customActivityRuleApplierProvider;
            public IServiceProvider<EUMRuleApplier> eUMRuleApplierProvider;
            /// <summary>
            /// Snapshot service interface from the LifeCycleManager; distinct from
            /// transactionSnapshotServiceProvider, which this component builds itself in
            /// initialize2.
            /// </summary>
            public IServiceProvider<ITransactionSnapshotService> getSnapshotServiceProvider;
            public IServiceProvider<BCIFixerService> bCIFixerServiceProvider;
            public IServiceProvider<DynamicRulesManager> dynamicRulesManagerProvider;
            public IServiceProvider<AsyncInstrumentationStrategy> asyncInstrumentationStrategyProvider;
            public IServiceProvider<ETELatencyCorrelationProperty> eTELatencyCorrelationPropertyProvider;
            public IServiceProvider<ETELatencyCorrelationDelegator> eTELatencyCorrelationDelegatorProvider;
            public IServiceProvider<AsyncPayloadContextMap> asyncPayloadContextMapProvider;
            /// <summary>
            /// One shared SQL cache, passed to both TransactionMonitoringService and
            /// TransactionSnapshotServiceConfig and returned by getSqlCacheHolder.
            /// </summary>
            public IServiceProvider<SqlCacheHolder> sqlCacheHolderProvider;
            public IServiceProvider<ComponentMetricReporter> componentMetricReporterProvider;
            public IServiceProvider<TransactionMetricReporter> transactionMetricReporterProvider;
            public IServiceProvider<ApplicationMetricReporter> applicationMetricReporterProvider;
            public IServiceProvider<InfoPointRuleApplier> infoPointRuleApplierProvider;
            public IServiceProvider<ExitPointRuleApplier> exitPointRuleApplierProvider;
            public IServiceProvider<BTContextFactory> bTContextFactoryProvider;
            public IServiceProvider<ThreadLocalManager> threadLocalManagerProvider;
            public IServiceProvider<AnalyticsPojoDataGatherer> analyticsPojoDataGathererProvider;
            public IServiceProvider<POJODataGathererInterceptor> pOJODataGathererInterceptorProvider;
            public IServiceProvider<POJODataGathererRuleApplier> pOJODataGathererRuleApplierProvider;
            public IServiceProvider<DataGathererConfiguration> dataGathererConfigurationProvider;
            public IServiceProvider<BTConfigUpdateHandler> bTConfigUpdateHandlerProvider;
            public IServiceProvider<CrossAppMetricPropertyListener> crossAppMetricPropertyListenerProvider;
            public IServiceProvider<ServiceEndPointADDRegistrar> serviceEndPointADDRegistrarProvider;
            public IServiceProvider<AgentEventChannel> agentEventChannelProvider;
            public IServiceProvider<ServiceEndpointRegistry> serviceEndpointRegistryProvider;
            public IServiceProvider<TransactionConfigChannel> transactionConfigChannelProvider;
            public IServiceProvider<IAgentEventDataHandler> getAgentEventHandlerProvider;
            /// <summary>
            /// Both TranslationPlaceHolder providers share a type, so they are told apart only by
            /// field: this one is filled by ExitPointDelegateContainer_Factory, the one two lines
            /// down by EntryPointDelegateContainer_Factory.
            /// </summary>
            public IServiceProvider<TranslationPlaceHolder> exitPointDelegateContainerProvider;
            public IServiceProvider<InlineTemplateManager> inlineTemplateManagerProvider;
            public IServiceProvider<TranslationPlaceHolder> entryPointDelegateContainerProvider;
            public IServiceProvider<JMXServiceConfig> jMXServiceConfigProvider;
            public IServiceProvider<IMBeanRegistrationManager> getMBeanRegistrationManagerProvider;
            public IServiceProvider<DevModeConfig> devModeConfigProvider;
            public IServiceProvider<BackendDataCache> backendDataCacheProvider;
            public IServiceProvider<BTOverflowCounter> bTOverflowCounterProvider;
            public IServiceProvider<BTLogger> bTLoggerProvider;
            public IServiceProvider<ExitCallRegistry> exitCallRegistryProvider;
            public IServiceProvider<BackendRegistrationDelegate> backendRegistrationDelegateProvider;
            public IServiceProvider<FederationMetadataRegistry> federationMetadataRegistryProvider;
            public IServiceProvider<FederationMetadataRegistrationDelegate> federationMetadataRegistrationDelegateProvider;
            public IServiceProvider<BTRegistrationChannel> bTRegistrationChannelProvider;
            public IServiceProvider<BTThresholdCalculator> bTThresholdCalculatorProvider;
            public IServiceProvider<PercentileMethodProperty> percentileMethodPropertyProvider;
            public IServiceProvider<BusinessTransactionRegistry> businessTransactionRegistryProvider;
            public IServiceProvider<GeneratedClassChecker> generatedClassCheckerProvider;
            public IServiceProvider<StackTraceHelper> stackTraceHelperProvider;
            public IServiceProvider<HTTPErrorCodeReporter> hTTPErrorCodeReporterProvider;
            public IServiceProvider<StackTraceErrorObjectFactory> stackTraceErrorObjectFactoryProvider;
            public IServiceProvider<InternalErrorMetricHolder> internalErrorMetricHolderProvider;
            /// <summary>
            /// The ErrorProcessor nested helpers each get their own cached instance and are all
            /// passed into ErrorProcessor's factory.
            /// </summary>
            public IServiceProvider<ErrorProcessor.EventCounter> eventCounterProvider;
            public IServiceProvider<ErrorProcessor.UnregisteredErrorRegistry> unregisteredErrorRegistryProvider;
            public IServiceProvider<ErrorProcessor.RegisteredErrorRegistry> registeredErrorRegistryProvider;
            public IServiceProvider<ErrorProcessor.PurgedApplicationDiagnosticData> purgedApplicationDiagnosticDataProvider;
            /// <summary>
            /// ErrorProcessor is shared by AgentErrorProcessor, LoggerMessageProcessor,
            /// ErrorRegistry and RequestSegmentDataProcessor.
            /// </summary>
            public IServiceProvider<ErrorProcessor> errorProcessorProvider;
            public IServiceProvider<AgentErrorProcessor> agentErrorProcessorProvider;
            public IServiceProvider<LoggerMessageProcessor> loggerMessageProcessorProvider;
            public IServiceProvider<ErrorRegistry> errorRegistryProvider;
            public IServiceProvider<LoggerRuleApplier> loggerRuleApplierProvider;
            /// <summary>
            /// Starts as a DelegateFactory placeholder and is replaced by the real cached provider
            /// later in initialize.
            /// </summary>
            public IServiceProvider<ErrorMonitor> errorMonitorProvider;
            public IServiceProvider<InterceptorHealthMediator> interceptorHealthMediatorProvider;
            public IServiceProvider<ServerTransactionReporter> serverTransactionReporterProvider;
            public IServiceProvider<SegmentManager> segmentManagerProvider;
            public IServiceProvider<AnalyticsConfigState> analyticsConfigStateProvider;
            public IServiceProvider<CurrentSegmentDataProcessorHelper> currentSegmentDataProcessorHelperProvider;
            public IServiceProvider<ToggleNodePropertyHandler> toggleNodePropertyHandlerProvider;
            public IServiceProvider<BackendDiscoveryConfiguration> backendDiscoveryConfigurationProvider;
            public IServiceProvider<SocketEventManager> socketEventManagerProvider;
            public IServiceProvider<NewTransactionIdManager> newTransactionIdManagerProvider;
            public IServiceProvider<ApiTransactionDelegate> apiTransactionDelegateProvider;
            public IServiceProvider<CustomExternalCallExitInterceptor> customExternalCallExitInterceptorProvider;
            public IServiceProvider<ApiCustomExitInterceptorsHolder> apiCustomExitInterceptorsHolderProvider;
            /// <summary>
            /// Starts as a DelegateFactory placeholder and is replaced by the real cached provider
            /// at the end of initialize.
            /// </summary>
            public IServiceProvider<CustomExternalCallDelegate> customExternalCallDelegateProvider;
            public IServiceProvider<DisablingHeaderReader> disablingHeaderReaderProvider;
            public IServiceProvider<ServiceEndpointDetector> serviceEndpointDetectorProvider;
            public IServiceProvider<NewTransactionDelegate> newTransactionDelegateProvider;
            public IServiceProvider<AgentSelfMonitoringManager> agentSelfMonitoringManagerProvider;
            /// <summary>
            /// Starts as a DelegateFactory placeholder in initialize and is replaced in
            /// initialize2; dependents wired before that keep the placeholder, which then forwards
            /// to the same cached instance.
            /// </summary>
            public IServiceProvider<TransactionMonitoringService> transactionMonitoringServiceProvider;
            /// <summary>
            /// Also a placeholder first; initialize2 builds the real provider after
            /// TransactionMonitoringService has been completed.
            /// </summary>
            public IServiceProvider<AsyncTransactionUtil> asyncTransactionUtilProvider;
            public IServiceProvider<DynamicServiceManager> dynamicServiceManagerProvider;
            public IServiceProvider<ReaperBasedCPMLimiterRegistry> reaperBasedCPMLimiterRegistryProvider;
            public IServiceProvider<JDBCConfiguration> jDBCConfigurationProvider;
            public IServiceProvider<TopBackendsProcessor> topBackendsProcessorProvider;
            public IServiceProvider<JMXTransientOperationsHandler> jMXTransientOperationsHandlerProvider;
            public IServiceProvider<ExitPointStackReporter> exitPointStackReporterProvider;
            public IServiceProvider<TransientBTDiscoveryOperationsHandler> transientBTDiscoveryOperationsHandlerProvider;
            public IServiceProvider<LiveModeOperationsHandler> liveModeOperationsHandlerProvider;
            public IServiceProvider<AgentTransientEventManager> agentTransientEventManagerProvider;
            public IServiceProvider<LeakManager> leakManagerProvider;
            public IServiceProvider<ObjectRegistry> objectRegistryProvider;
            public IServiceProvider<InstanceCounterFactory> instanceCounterFactoryProvider;
            public IServiceProvider<InstanceCountingManagerHelper> instanceCountingManagerHelperProvider;
            public IServiceProvider<InstanceCountingManager> instanceCountingManagerProvider;
            public IServiceProvider<ObjectMonitoringService> objectMonitoringServiceProvider;
            public IServiceProvider<RSDSizeCalculator> rSDSizeCalculatorProvider;
            public IServiceProvider<RequestSegmentDataProcessor> requestSegmentDataProcessorProvider;
            public IServiceProvider<PendingRSDQueue> pendingRSDQueueProvider;
            public IServiceProvider<RequestSegmentDataQueue> requestSegmentDataQueueProvider;
            public IServiceProvider<SnapshotQueue> snapshotQueueProvider;
            public IServiceProvider<RequestSegmentDataReporter> requestSegmentDataReporterProvider;
            public IServiceProvider<SnapshotMetricHolder> snapshotMetricHolderProvider;
            public IServiceProvider<ErrorSnapshotPolicyHelper> errorSnapshotPolicyHelperProvider;
            public IServiceProvider<SnapshotPolicyHandler> snapshotPolicyHandlerProvider;
            public IServiceProvider<TransactionSnapshotServiceConfig> transactionSnapshotServiceConfigProvider;
            public IServiceProvider<TransactionSnapshotService> transactionSnapshotServiceProvider;
            /// <summary>
            /// BCIEngineService built with no dependencies and not linked to
            /// getBCIEngineServiceProvider.
            /// </summary>
            public IServiceProvider<BCIEngineService> bCIEngineServiceProvider;
            public IServiceProvider<HotEnableDisableNotifier> hotEnableDisableNotifierProvider;
            public IServiceProvider<DisablingHeaderGenerator> disablingHeaderGeneratorProvider;
            public IServiceProvider<ResourceMetricsHolder> resourceMetricsHolderProvider;
            public IServiceProvider<NetVizSocketEventUtility> netVizSocketEventUtilityProvider;
            public IServiceProvider<NetVizExitInfoRegistry> netVizExitInfoRegistryProvider;
            public IServiceProvider<NetVizExitNotificationHandler> netVizExitNotificationHandlerProvider;
            public IServiceProvider<BatchSqlQueryDetailStringUtil> batchSqlQueryDetailStringUtilProvider;
            public IServiceProvider<AsyncLocalStorageManager> asyncLocalStorageManagerProvider;
            public IServiceProvider<InfoPointRateLimitManager> infoPointRateLimitManagerProvider;
            public IServiceProvider<MongoMasker> mongoMaskerProvider;
            public IServiceProvider<AsyncConfiguration> asyncConfigurationProvider;
            public IServiceProvider<OpenTelemetryModule> openTelemetryModuleProvider;
            public IServiceProvider<TorlelinOpenTelemetryConfiguration> torlelinOpenTelemetryConfigurationProvider;
            public IServiceProvider<FindEntryPointScheduler> findEntryPointSchedulerProvider;
            public IServiceProvider<FindEntryPointConfiguration> findEntryPointConfigurationProvider;
            public IServiceProvider<FindEntryPointEventChannel> findEntryPointEventChannelProvider;
            public IServiceProvider<BoundedOverflowErrorConfig> boundedOverflowErrorConfigProvider;
            public IServiceProvider<SensitiveDataConfiguration> sensitiveDataConfigurationProvider;
            public IServiceProvider<IgnoreNestedExceptionMessageConfig> ignoreNestedExceptionMessageConfigProvider;

            /// <summary>
            /// Order matters here: _parent and lifeCycleManager must be set before initialize,
            /// which passes both into factories, and initialize must run before initialize2, which
            /// reads providers set in initialize and completes the TransactionMonitoringService and
            /// AsyncTransactionUtil placeholders created there. checkNotNull rejects a null manager
            /// before any wiring happens.
            /// </summary>
            public ServiceComponentImpl( LifeCycleManager lifeCycleManager, DaggerAgentKernelComponent parent)
            {
                this._parent = parent;
                this.lifeCycleManager = dagger.@internal.Preconditions.checkNotNull(lifeCycleManager);
                initialize();
                initialize2();
            }

            /// <summary>
            /// Declared after the constructor but assigned in it; being readonly, it cannot change
            /// once factories have captured it.
            /// </summary>
            public readonly LifeCycleManager lifeCycleManager;
            

            /// <summary>
            /// First half of the wiring, with providers assigned in dependency order. Four cycles
            /// use DelegateFactory placeholders created here: ErrorMonitor and
            /// CustomExternalCallDelegate are completed before this method returns, while
            /// TransactionMonitoringService and AsyncTransactionUtil are completed in initialize2.
            /// No Get may be made on a placeholder until its target is set, since it has nothing to
            /// forward to yet.
            /// </summary>
            public void initialize()
            {
                this.activityInProcessConsumerConfigurationProvider = DoubleCheck<ActivityInProcessConsumerConfiguration>.provider(ActivityInProcessConsumerConfiguration_Factory.create(this._parent.getConfigManagerProvider));
                // MembersInjectors.noOp means the factory does no member injection after
                // construction; the object receives only what its constructor takes, here the
                // parent's config manager.
                this.heapOptimisationConfigurationProvider = DoubleCheck<HeapOptimisationConfiguration>.provider(HeapOptimisationConfiguration_Factory.create(MembersInjectors.noOp<HeapOptimisationConfiguration>(), this._parent.getConfigManagerProvider));
                // OtelBridge has no dependencies; the trace context configuration on the next
                // line, TransactionMonitoringService and SnapshotPolicyHandler are all wired with
                // this one provider.
                this.otelBridgeProvider = DoubleCheck<OtelBridge>.provider(OtelBridge_Factory.create());
                this.traceContextConfigurationProvider = DoubleCheck<TraceContextConfiguration>.provider(TraceContextConfiguration_Factory.create(this._parent.getConfigManagerProvider, this.otelBridgeProvider));
                // Not wrapped in DoubleCheck, so this component does not pin one handler: each Get
                // goes back to the LifeCycleManager factory.
                this.getMetricHandlerProvider = LifeCycleManager_GetMetricHandlerFactory.create(this.lifeCycleManager);
                this.bTDataLifecycleManagerProvider = DoubleCheck<BTDataLifecycleManager>.provider(BTDataLifecycleManager_Factory.create());
                this.customRuleApplierProvider = DoubleCheck<CustomRuleApplier>.provider(CustomRuleApplier_Factory.create());
                // The manager-supplied engine is cached on first Get and is passed to the exit
                // point definition manager, POJO rule applier, interceptor health mediator, object
                // registry, object monitoring, snapshot service and TransactionMonitoringService.
                this.getBCIEngineServiceProvider = DoubleCheck<IBCIEngineService>.provider(LifeCycleManager_GetBCIEngineServiceFactory.create(this.lifeCycleManager));
                this.customExitPointDefinitionManagerProvider = DoubleCheck<CustomExitPointDefinitionManager>.provider(CustomExitPointDefinitionManager_Factory.create(this.getBCIEngineServiceProvider));
                // Placeholder breaking the cycle between TransactionMonitoringService and objects
                // it depends on: activity interceptors, TransactionConfigChannel, HTTP error
                // reporting, ErrorProcessor, ErrorRegistry and NewTransactionDelegate all receive
                // it before the real service exists. initialize2 points it at the cached provider.
                this.transactionMonitoringServiceProvider = new dagger.@internal.DelegateFactory<TransactionMonitoringService>();
                // Each activity interceptor below receives the placeholder, which resolves to the
                // real TransactionMonitoringService once initialize2 completes it.
                this.activityInProcessProducerInterceptorProvider = DoubleCheck<ActivityInProcessProducerInterceptor>.provider(ActivityInProcessProducerInterceptor_Factory.create(MembersInjectors.noOp<ActivityInProcessProducerInterceptor>(), this.transactionMonitoringServiceProvider));
                this.activityProducerOutgoingCorrelationInterceptorProvider = DoubleCheck<ActivityProducerOutgoingCorrelationInterceptor>.provider(ActivityProducerOutgoingCorrelationInterceptor_Factory.create(MembersInjectors.noOp<ActivityProducerOutgoingCorrelationInterceptor>(), this.transactionMonitoringServiceProvider));
                this.activityProducerMultiExitInterceptorProvider = DoubleCheck<ActivityProducerMultiExitInterceptor>.provider(ActivityProducerMultiExitInterceptor_Factory.create(MembersInjectors.noOp<ActivityProducerMultiExitInterceptor>(), this.transactionMonitoringServiceProvider));
                this.restRequestFactoryProvider = DoubleCheck<RestRequestFactory>.provider(RestRequestFactory_Factory.create());
                this.bTRegistrationChannelDebugHelperProvider = DoubleCheck<BTRegistrationChannelDebugHelper>.provider(BTRegistrationChannelDebugHelper_Factory.create());
                // The ADD sender needs the parent's configuration channel and the REST request
                // factory from two lines up.
                this.aDDRegistrationSenderProvider = DoubleCheck<ADDRegistrationSender>.provider(ADDRegistrationSender_Factory.create(this._parent.getConfigurationChannelProvider, this.restRequestFactoryProvider));
                this.aDDSuccessfulPoolProvider = DoubleCheck<ADDSuccessfulPool>.provider(ADDSuccessfulPool_Factory.create());
                // The retry coordinator needs the sender, the REST request factory, the successful
                // pool and the parent's scheduler; the registration channel on the next line needs
                // the coordinator, so these lines keep their order.
                this.aDDRetryCoordinatorProvider = DoubleCheck<ADDRetryCoordinator>.provider(ADDRetryCoordinator_Factory.create(this._parent.getConfigurationChannelProvider, this.aDDRegistrationSenderProvider, this.restRequestFactoryProvider, this.aDDSuccessfulPoolProvider, this._parent.getAgentSchedulerManagerProvider));
                this.aDDRegistrationChannelProvider = DoubleCheck<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.add.ADDRegistrationChannel>.provider(com.alvirel.ee.agent.appagent.services.transactionmonitor.common.add.ADDRegistrationChannel_Factory.create(this._parent.getConfigurationChannelProvider, this.restRequestFactoryProvider, this.bTRegistrationChannelDebugHelperProvider, this.aDDRegistrationSenderProvider, this.aDDRetryCoordinatorProvider));
                // The ADD repository combines the parent's config manager, scheduler, event
                // handler and configuration channel with the registration channel just built; two
                // consumer interceptors, NewTransactionDelegate and TransactionMonitoringService
                // share it.
                this.asyncCorrelationADDRepositoryProvider = DoubleCheck<AsyncCorrelationADDRepository>.provider(AsyncCorrelationADDRepository_Factory.create(this._parent.getConfigManagerProvider, this._parent.getAgentSchedulerManagerProvider, this._parent.eventHandlerProvider , this._parent.getConfigurationChannelProvider, this.aDDRegistrationChannelProvider));
                this.activityInProcessConsumerInterceptorProvider = DoubleCheck<ActivityInProcessConsumerInterceptor>.provider(ActivityInProcessConsumerInterceptor_Factory.create(MembersInjectors.noOp<ActivityInProcessConsumerInterceptor>(), this.transactionMonitoringServiceProvider, this.asyncCorrelationADDRepositoryProvider));
                this.activityConsumerReadStartTransactionInterceptorProvider = DoubleCheck<ActivityConsumerReadStartTransactionInterceptor>.provider(ActivityConsumerReadStartTransactionInterceptor_Factory.create(MembersInjectors.noOp<ActivityConsumerReadStartTransactionInterceptor>(), this.transactionMonitoringServiceProvider));
                this.activityMarkerInterceptorProvider = DoubleCheck<ActivityMarkerInterceptor>.provider(ActivityMarkerInterceptor_Factory.create(MembersInjectors.noOp<ActivityMarkerInterceptor>(), this.transactionMonitoringServiceProvider));
                this.activityConsumerReadInitTransactionInterceptorProvider = DoubleCheck<ActivityConsumerReadInitTransactionInterceptor>.provider(ActivityConsumerReadInitTransactionInterceptor_Factory.create(MembersInjectors.noOp<ActivityConsumerReadInitTransactionInterceptor>(), this.transactionMonitoringServiceProvider));
                // Among the ten activity interceptors, this is the only one built without the
                // TransactionMonitoringService provider.
                this.activityLoopEntryPointInterceptorProvider = DoubleCheck<ActivityLoopEntryPointInterceptor>.provider(ActivityLoopEntryPointInterceptor_Factory.create(MembersInjectors.noOp<ActivityLoopEntryPointInterceptor>()));
                this.activityProcessingLoopInterceptorProvider = DoubleCheck<ActivityProcessingLoopInterceptor>.provider(ActivityProcessingLoopInterceptor_Factory.create(MembersInjectors.noOp<ActivityProcessingLoopInterceptor>(), this.transactionMonitoringServiceProvider, this.asyncCorrelationADDRepositoryProvider));
                this.activityConsumerPOJOEntryPointInterceptorProvider = DoubleCheck<ActivityConsumerPOJOEntryPointInterceptor>.provider(ActivityConsumerPOJOEntryPointInterceptor_Factory.create(MembersInjectors.noOp<ActivityConsumerPOJOEntryPointInterceptor>(), this.transactionMonitoringServiceProvider));
                // Gathers all ten activity interceptors into one container, which
                // CustomActivityRuleApplier receives on the next line along with the exit point
                // definition manager.
                this.activityInterceptorContainerProvider = DoubleCheck<ActivityInterceptorContainer>.provider(ActivityInterceptorContainer_Factory.create(this.activityInProcessProducerInterceptorProvider, this.activityProducerOutgoingCorrelationInterceptorProvider, this.activityProducerMultiExitInterceptorProvider, this.activityInProcessConsumerInterceptorProvider, this.activityConsumerReadStartTransactionInterceptorProvider, this.activityMarkerInterceptorProvider, this.activityConsumerReadInitTransactionInterceptorProvider, this.activityLoopEntryPointInterceptorProvider, this.activityProcessingLoopInterceptorProvider, this.activityConsumerPOJOEntryPointInterceptorProvider));
                this.customActivityRuleApplierProvider = DoubleCheck<CustomActivityRuleApplier>.provider(CustomActivityRuleApplier_Factory.create(this._parent.getConfigManagerProvider, this.customExitPointDefinitionManagerProvider, this.activityInterceptorContainerProvider));
                this.eUMRuleApplierProvider = DoubleCheck<EUMRuleApplier>.provider(EUMRuleApplier_Factory.create());
                // Snapshot service from the LifeCycleManager; it goes into
                // TransactionMonitoringService, not the TransactionSnapshotService built in
                // initialize2.
                this.getSnapshotServiceProvider = DoubleCheck<ITransactionSnapshotService>.provider(LifeCycleManager_GetSnapshotServiceFactory.create(this.lifeCycleManager));
                this.bCIFixerServiceProvider = DoubleCheck<BCIFixerService>.provider(BCIFixerService_Factory.create(MembersInjectors.noOp<BCIFixerService>()));
                this.dynamicRulesManagerProvider = DoubleCheck<DynamicRulesManager>.provider(DynamicRulesManager_Factory.create());
                this.asyncInstrumentationStrategyProvider = DoubleCheck<AsyncInstrumentationStrategy>.provider(AsyncInstrumentationStrategy_Factory.create());
                this.eTELatencyCorrelationPropertyProvider = DoubleCheck<ETELatencyCorrelationProperty>.provider(ETELatencyCorrelationProperty_Factory.create(this._parent.getConfigManagerProvider));
                // The latency correlation delegator reads the property object built on the line
                // above plus the parent's configuration channel; ServerTransactionReporter and
                // TransactionMonitoringService use it.
                this.eTELatencyCorrelationDelegatorProvider = DoubleCheck<ETELatencyCorrelationDelegator>.provider(ETELatencyCorrelationDelegator_Factory.create(this._parent.getConfigurationChannelProvider, this.eTELatencyCorrelationPropertyProvider));
                // Placeholder for a second cycle: AsyncPayloadContextMap on the next line needs
                // AsyncTransactionUtil, which can only be built in initialize2 after
                // TransactionMonitoringService, itself a consumer of the payload map.
                this.asyncTransactionUtilProvider = new dagger.@internal.DelegateFactory<AsyncTransactionUtil>();
                this.asyncPayloadContextMapProvider = DoubleCheck<AsyncPayloadContextMap>.provider(AsyncPayloadContextMap_Factory.create(this.asyncTransactionUtilProvider, this.heapOptimisationConfigurationProvider));
                this.sqlCacheHolderProvider = DoubleCheck<SqlCacheHolder>.provider(SqlCacheHolder_Factory.create());
                // Component metrics use this child's IMetricHandler, while the application metric
                // reporter two lines down uses the parent's kernel MetricHandler; the two handlers
                // come from different sources.
                this.componentMetricReporterProvider = DoubleCheck<ComponentMetricReporter>.provider(ComponentMetricReporter_Factory.create(this.getMetricHandlerProvider, this._parent.getConfigManagerProvider));
                this.transactionMetricReporterProvider = DoubleCheck<TransactionMetricReporter>.provider(TransactionMetricReporter_Factory.create());
                this.applicationMetricReporterProvider = DoubleCheck<ApplicationMetricReporter>.provider(ApplicationMetricReporter_Factory.create(this._parent.getMetricHandlerProvider, this._parent.getConfigurationChannelProvider));
                this.infoPointRuleApplierProvider = DoubleCheck<InfoPointRuleApplier>.provider(InfoPointRuleApplier_Factory.create());
                // The exit point rule applier shares the CustomExitPointDefinitionManager built
                // from the LifeCycleManager's engine with CustomActivityRuleApplier.
                this.exitPointRuleApplierProvider = DoubleCheck<ExitPointRuleApplier>.provider(ExitPointRuleApplier_Factory.create(this._parent.getConfigManagerProvider, this.customExitPointDefinitionManagerProvider));
                this.bTContextFactoryProvider = DoubleCheck<BTContextFactory>.provider(BTContextFactory_Factory.create());
                // ThreadLocalManager is built from the BT context factory and the scheduler; data
                // gathering, socket events, current segment processing, snapshot policy,
                // AsyncTransactionUtil, NewTransactionDelegate and TransactionMonitoringService
                // all share it.
                this.threadLocalManagerProvider = DoubleCheck<ThreadLocalManager>.provider(ThreadLocalManager_Factory.create(this.bTContextFactoryProvider, this._parent.getAgentSchedulerManagerProvider));
                // These five lines form a chain, each taking the one before: the analytics data
                // gatherer, its interceptor, its rule applier, the data gatherer configuration,
                // then the BT config update handler.
                this.analyticsPojoDataGathererProvider = DoubleCheck<AnalyticsPojoDataGatherer>.provider(AnalyticsPojoDataGatherer_Factory.create(MembersInjectors.noOp<AnalyticsPojoDataGatherer>(), this.threadLocalManagerProvider));
                this.pOJODataGathererInterceptorProvider = DoubleCheck<POJODataGathererInterceptor>.provider(POJODataGathererInterceptor_Factory.create(MembersInjectors.noOp<POJODataGathererInterceptor>(), this.analyticsPojoDataGathererProvider));
                this.pOJODataGathererRuleApplierProvider = DoubleCheck<POJODataGathererRuleApplier>.provider(POJODataGathererRuleApplier_Factory.create(this.getBCIEngineServiceProvider, this.pOJODataGathererInterceptorProvider));
                this.dataGathererConfigurationProvider = DoubleCheck<DataGathererConfiguration>.provider(DataGathererConfiguration_Factory.create(this.pOJODataGathererRuleApplierProvider));
                this.bTConfigUpdateHandlerProvider = DoubleCheck<BTConfigUpdateHandler>.provider(BTConfigUpdateHandler_Factory.create(this.dataGathererConfigurationProvider));
                this.crossAppMetricPropertyListenerProvider = DoubleCheck<CrossAppMetricPropertyListener>.provider(CrossAppMetricPropertyListener_Factory.create(this._parent.getConfigManagerProvider));
                // The registrar takes the ADD registration channel, the parent's event generation
                // factory and the scheduler, and is passed into ServiceEndpointRegistry two lines
                // down.
                this.serviceEndPointADDRegistrarProvider = DoubleCheck<ServiceEndPointADDRegistrar>.provider(ServiceEndPointADDRegistrar_Factory.create(MembersInjectors.noOp<ServiceEndPointADDRegistrar>(), this.aDDRegistrationChannelProvider, this._parent.eventGenerationServiceFactoryProvider, this._parent.getAgentSchedulerManagerProvider));
                this.agentEventChannelProvider = DoubleCheck<AgentEventChannel>.provider(AgentEventChannel_Factory.create(this._parent.getAgentSchedulerManagerProvider));
                this.serviceEndpointRegistryProvider = DoubleCheck<ServiceEndpointRegistry>.provider(ServiceEndpointRegistry_Factory.create(this.serviceEndPointADDRegistrarProvider, this._parent.getConfigManagerProvider, this.agentEventChannelProvider, this._parent.getAgentSchedulerManagerProvider));
                // TransactionConfigChannel takes the TransactionMonitoringService placeholder, and
                // TransactionMonitoringService takes this channel back in initialize2; this mutual
                // dependency is one reason the placeholder exists.
                this.transactionConfigChannelProvider = DoubleCheck<TransactionConfigChannel>.provider(TransactionConfigChannel_Factory.create(this.transactionMonitoringServiceProvider, this.infoPointRuleApplierProvider, this.exitPointRuleApplierProvider, this._parent.getConfigManagerProvider, this.dataGathererConfigurationProvider, this._parent.getAgentDelegateProvider, this.bTConfigUpdateHandlerProvider, this.bCIFixerServiceProvider, this.crossAppMetricPropertyListenerProvider, this.serviceEndpointRegistryProvider));
                // Comes from the LifeCycleManager but also needs the parent's scheduler and event
                // handler.
                this.getAgentEventHandlerProvider = DoubleCheck<IAgentEventDataHandler>.provider(LifeCycleManager_GetAgentEventHandlerFactory.create(this.lifeCycleManager, this._parent.getAgentSchedulerManagerProvider, this._parent.eventHandlerProvider));
                this.exitPointDelegateContainerProvider = DoubleCheck<TranslationPlaceHolder>.provider(ExitPointDelegateContainer_Factory.create());
                this.inlineTemplateManagerProvider = DoubleCheck<InlineTemplateManager>.provider(InlineTemplateManager_Factory.create());
                this.entryPointDelegateContainerProvider = DoubleCheck<TranslationPlaceHolder>.provider(EntryPointDelegateContainer_Factory.create());
                this.jMXServiceConfigProvider = DoubleCheck<JMXServiceConfig>.provider(JMXServiceConfig_Factory.create(MembersInjectors.noOp<JMXServiceConfig>()));
                // MBean registration manager from the LifeCycleManager, configured with the
                // JMXServiceConfig built on the line above.
                this.getMBeanRegistrationManagerProvider = DoubleCheck<IMBeanRegistrationManager>.provider(LifeCycleManager_GetMBeanRegistrationManagerFactory.create(this.lifeCycleManager, this.jMXServiceConfigProvider, this._parent.getAgentSchedulerManagerProvider));
                this.devModeConfigProvider = DoubleCheck<DevModeConfig>.provider(DevModeConfig_Factory.create(MembersInjectors.noOp<DevModeConfig>(), this._parent.getConfigManagerProvider));
                this.backendDataCacheProvider = DoubleCheck<BackendDataCache>.provider(BackendDataCache_Factory.create(this._parent.getConfigManagerProvider));
                // BTOverflowCounter uses this child's IMetricHandler with the parent's event
                // handler, config manager and scheduler; the exit call registry, BT registry and
                // TransactionMonitoringService each take it.
                this.bTOverflowCounterProvider = DoubleCheck<BTOverflowCounter>.provider(BTOverflowCounter_Factory.create(this.getMetricHandlerProvider, this._parent.eventHandlerProvider , this._parent.getConfigManagerProvider, this._parent.getAgentSchedulerManagerProvider));
                this.bTLoggerProvider = DoubleCheck<BTLogger>.provider(BTLogger_Factory.create(this._parent.getAgentSchedulerManagerProvider));
                this.exitCallRegistryProvider = DoubleCheck<ExitCallRegistry>.provider(ExitCallRegistry_Factory.create(this._parent.eventHandlerProvider , this.agentEventChannelProvider, this._parent.getConfigManagerProvider, this.bTOverflowCounterProvider));
                this.backendRegistrationDelegateProvider = DoubleCheck<BackendRegistrationDelegate>.provider(BackendRegistrationDelegate_Factory.create(this.exitCallRegistryProvider));
                this.federationMetadataRegistryProvider = DoubleCheck<FederationMetadataRegistry>.provider(FederationMetadataRegistry_Factory.create());
                this.federationMetadataRegistrationDelegateProvider = DoubleCheck<FederationMetadataRegistrationDelegate>.provider(FederationMetadataRegistrationDelegate_Factory.create(this.federationMetadataRegistryProvider));
                // The BT registration channel needs the backend and federation delegates from the
                // lines above, which in turn need the exit call registry and federation registry.
                this.bTRegistrationChannelProvider = DoubleCheck<BTRegistrationChannel>.provider(BTRegistrationChannel_Factory.create(this._parent.getConfigManagerProvider, this.getMetricHandlerProvider, this.bTRegistrationChannelDebugHelperProvider, this.backendRegistrationDelegateProvider, this.federationMetadataRegistrationDelegateProvider));
                this.bTThresholdCalculatorProvider = DoubleCheck<BTThresholdCalculator>.provider(BTThresholdCalculator_Factory.create(this._parent.getAgentSchedulerManagerProvider, this._parent.getConfigManagerProvider, this.heapOptimisationConfigurationProvider));
                this.percentileMethodPropertyProvider = DoubleCheck<PercentileMethodProperty>.provider(PercentileMethodProperty_Factory.create(this._parent.getConfigManagerProvider));
                // BusinessTransactionRegistry takes fifteen providers, most of them the BT objects
                // built above (logger, exit call registry, backend and federation delegates,
                // registration channel, overflow counter, threshold calculator, config update
                // handler, percentile property), so it must follow all of them.
                this.businessTransactionRegistryProvider = DoubleCheck<BusinessTransactionRegistry>.provider(BusinessTransactionRegistry_Factory.create(MembersInjectors.noOp<BusinessTransactionRegistry>(), this._parent.getAgentSchedulerManagerProvider, this._parent.getConfigManagerProvider, this.getMetricHandlerProvider, this._parent.getAgentDelegateProvider, this._parent.eventHandlerProvider , this.bTLoggerProvider, this.exitCallRegistryProvider, this.backendRegistrationDelegateProvider, this.federationMetadataRegistrationDelegateProvider, this.bTRegistrationChannelProvider, this.bTOverflowCounterProvider, this.bTThresholdCalculatorProvider, this.bTConfigUpdateHandlerProvider, this.percentileMethodPropertyProvider));
                this.generatedClassCheckerProvider = DoubleCheck<GeneratedClassChecker>.provider(GeneratedClassChecker_Factory.create(this._parent.getConfigManagerProvider));
                // StackTraceHelper is built over the GeneratedClassChecker from the line above;
                // ErrorMonitor and StackTraceErrorObjectFactory share it.
                this.stackTraceHelperProvider = DoubleCheck<StackTraceHelper>.provider(StackTraceHelper_Factory.create(MembersInjectors.noOp<StackTraceHelper>(), this.generatedClassCheckerProvider));
                // Placeholder closing the cycle ErrorMonitor to HTTPErrorCodeReporter and back:
                // the reporter on the next line needs the monitor, and the monitor built at the
                // end of this block needs the reporter.
                this.errorMonitorProvider = new dagger.@internal.DelegateFactory<ErrorMonitor>();
                // The HTTP reporter keeps the ErrorMonitor placeholder and the
                // TransactionMonitoringService placeholder; both are completed before any Get is
                // made on them.
                this.hTTPErrorCodeReporterProvider = DoubleCheck<HTTPErrorCodeReporter>.provider(HTTPErrorCodeReporter_Factory.create(this.errorMonitorProvider, this.transactionMonitoringServiceProvider, this._parent.getConfigurationChannelProvider, this._parent.getDataScrubberProvider, this._parent.getConfigManagerProvider, this.asyncPayloadContextMapProvider));
                this.stackTraceErrorObjectFactoryProvider = DoubleCheck<StackTraceErrorObjectFactory>.provider(StackTraceErrorObjectFactory_Factory.create(this.stackTraceHelperProvider));
                // Not wrapped in DoubleCheck, so each Get may yield a fresh holder from the
                // parent's metric generation factory rather than one shared instance.
                this.internalErrorMetricHolderProvider = InternalErrorMetricHolder_Factory.create(this._parent.metricGenerationServiceFactoryProvider);
                this.eventCounterProvider = DoubleCheck<ErrorProcessor.EventCounter>.provider(ErrorProcessor_EventCounter_Factory.create());
                this.unregisteredErrorRegistryProvider = DoubleCheck<ErrorProcessor.UnregisteredErrorRegistry>.provider(ErrorProcessor_UnregisteredErrorRegistry_Factory.create());
                this.registeredErrorRegistryProvider = DoubleCheck<ErrorProcessor.RegisteredErrorRegistry>.provider(ErrorProcessor_RegisteredErrorRegistry_Factory.create());
                this.purgedApplicationDiagnosticDataProvider = DoubleCheck<ErrorProcessor.PurgedApplicationDiagnosticData>.provider(ErrorProcessor_PurgedApplicationDiagnosticData_Factory.create());
                // ErrorProcessor takes eleven providers, including the HTTP error reporter that
                // still holds the ErrorMonitor placeholder; this works because that placeholder is
                // completed a few lines below, before any Get.
                this.errorProcessorProvider = DoubleCheck<ErrorProcessor>.provider(ErrorProcessor_Factory.create(this.aDDRegistrationChannelProvider, this._parent.eventGenerationServiceFactoryProvider, this.transactionMonitoringServiceProvider, this._parent.getAgentSchedulerManagerProvider, this.hTTPErrorCodeReporterProvider, this.stackTraceErrorObjectFactoryProvider, this.internalErrorMetricHolderProvider, this.eventCounterProvider, this.unregisteredErrorRegistryProvider, this.registeredErrorRegistryProvider, this.purgedApplicationDiagnosticDataProvider));
                // Also unwrapped: AgentErrorProcessor is not cached here, and ErrorRegistry below
                // receives this uncached provider.
                this.agentErrorProcessorProvider = AgentErrorProcessor_Factory.create(MembersInjectors.noOp<AgentErrorProcessor>(), this._parent.getConfigManagerProvider, this.errorProcessorProvider, this._parent.getAgentSchedulerManagerProvider, this.aDDRegistrationChannelProvider);
                this.loggerMessageProcessorProvider = DoubleCheck<LoggerMessageProcessor>.provider(LoggerMessageProcessor_Factory.create(this.aDDRegistrationChannelProvider, this.errorProcessorProvider, this._parent.getAgentSchedulerManagerProvider));
                // ErrorRegistry depends on all three processors built above and on the
                // TransactionMonitoringService placeholder; ErrorMonitor and
                // RequestSegmentDataProcessor then take it.
                this.errorRegistryProvider = DoubleCheck<ErrorRegistry>.provider(ErrorRegistry_Factory.create(this._parent.getConfigManagerProvider, this._parent.getAgentSchedulerManagerProvider, this.errorProcessorProvider, this.agentErrorProcessorProvider, this.loggerMessageProcessorProvider, this.transactionMonitoringServiceProvider));
                this.loggerRuleApplierProvider = DoubleCheck<LoggerRuleApplier>.provider(LoggerRuleApplier_Factory.create());
                // Closes the ErrorMonitor cycle in three steps: keep the placeholder, replace the
                // field with the real cached provider, then point the placeholder at it. Afterward
                // the HTTP reporter, holding the placeholder, and later users of the field, such
                // as TransactionMonitoringService, reach the same ErrorMonitor.
                dagger.@internal.DelegateFactory<ErrorMonitor> errorMonitorDelegateFactory = (dagger.@internal.DelegateFactory<ErrorMonitor>)this.errorMonitorProvider;
                this.errorMonitorProvider = DoubleCheck<ErrorMonitor>.provider(ErrorMonitor_Factory.create(this._parent.getConfigManagerProvider, this.stackTraceHelperProvider, this.hTTPErrorCodeReporterProvider, this.errorRegistryProvider, this.loggerRuleApplierProvider));
                errorMonitorDelegateFactory.setDelegatedProvider(this.errorMonitorProvider);
                // The health mediator reads the LifeCycleManager's engine and the scheduler and is
                // needed by SegmentManager two lines down.
                this.interceptorHealthMediatorProvider = DoubleCheck<InterceptorHealthMediator>.provider(InterceptorHealthMediator_Factory.create(this.getBCIEngineServiceProvider, this._parent.getAgentSchedulerManagerProvider));
                // The server transaction reporter combines the three metric reporters, the
                // threshold calculator, the latency correlation delegator and config.
                this.serverTransactionReporterProvider = DoubleCheck<ServerTransactionReporter>.provider(ServerTransactionReporter_Factory.create(this.applicationMetricReporterProvider, this.componentMetricReporterProvider, this.transactionMetricReporterProvider, this.bTThresholdCalculatorProvider, this.eTELatencyCorrelationDelegatorProvider, this._parent.getConfigManagerProvider));
                // SegmentManager needs the interceptor health mediator and the server transaction
                // reporter from the two lines above.
                this.segmentManagerProvider = DoubleCheck<SegmentManager>.provider(SegmentManager_Factory.create(this.asyncInstrumentationStrategyProvider, this._parent.getAgentSchedulerManagerProvider, this.interceptorHealthMediatorProvider, this.serverTransactionReporterProvider, this._parent.getConfigManagerProvider));
                this.analyticsConfigStateProvider = DoubleCheck<AnalyticsConfigState>.provider(AnalyticsConfigState_Factory.create());
                // The current segment helper reads the transaction config channel,
                // ThreadLocalManager, analytics state and the parent's scrubber; the real
                // AsyncTransactionUtil built in initialize2 depends on it.
                this.currentSegmentDataProcessorHelperProvider = DoubleCheck<CurrentSegmentDataProcessorHelper>.provider(CurrentSegmentDataProcessorHelper_Factory.create(this.transactionConfigChannelProvider, this.threadLocalManagerProvider, this.analyticsConfigStateProvider, this._parent.getDataScrubberProvider));
                this.toggleNodePropertyHandlerProvider = DoubleCheck<ToggleNodePropertyHandler>.provider(ToggleNodePropertyHandler_Factory.create(this._parent.getConfigManagerProvider));
                this.backendDiscoveryConfigurationProvider = DoubleCheck<BackendDiscoveryConfiguration>.provider(BackendDiscoveryConfiguration_Factory.create(this.exitCallRegistryProvider));
                this.socketEventManagerProvider = DoubleCheck<SocketEventManager>.provider(SocketEventManager_Factory.create(this.threadLocalManagerProvider, this._parent.getConfigManagerProvider));
                this.newTransactionIdManagerProvider = DoubleCheck<NewTransactionIdManager>.provider(NewTransactionIdManager_Factory.create());
                this.apiTransactionDelegateProvider = DoubleCheck<ApiTransactionDelegate>.provider(ApiTransactionDelegate_Factory.create());
                // Third placeholder, for the cycle CustomExternalCallDelegate to
                // ApiCustomExitInterceptorsHolder to CustomExternalCallExitInterceptor and back to
                // the delegate; it is closed at the end of this method.
                this.customExternalCallDelegateProvider = new dagger.@internal.DelegateFactory<CustomExternalCallDelegate>();
                this.customExternalCallExitInterceptorProvider = DoubleCheck<CustomExternalCallExitInterceptor>.provider(CustomExternalCallExitInterceptor_Factory.create(MembersInjectors.noOp<CustomExternalCallExitInterceptor>(), this.apiTransactionDelegateProvider, this.customExternalCallDelegateProvider));
                this.apiCustomExitInterceptorsHolderProvider = DoubleCheck<ApiCustomExitInterceptorsHolder>.provider(ApiCustomExitInterceptorsHolder_Factory.create(this.customExternalCallExitInterceptorProvider));
                // Same three-step close as for ErrorMonitor: the exit interceptor holds the
                // placeholder, while NewTransactionDelegate in initialize2 receives the field,
                // which by then is the cached provider, so both reach one delegate.
                dagger.@internal.DelegateFactory<CustomExternalCallDelegate> customExternalCallDelegateDelegateFactory = (dagger.@internal.DelegateFactory<CustomExternalCallDelegate>)this.customExternalCallDelegateProvider;
                this.customExternalCallDelegateProvider = DoubleCheck<CustomExternalCallDelegate>.provider(CustomExternalCallDelegate_Factory.create(MembersInjectors.noOp<CustomExternalCallDelegate>(), this.apiCustomExitInterceptorsHolderProvider));
                customExternalCallDelegateDelegateFactory.setDelegatedProvider(this.customExternalCallDelegateProvider);
            }

            /// <summary>
            /// Second half of the wiring; it must follow initialize. It builds
            /// NewTransactionDelegate while the TransactionMonitoringService and
            /// AsyncTransactionUtil fields still hold placeholders, completes both, then wires the
            /// snapshot, object monitoring, network and configuration providers, which therefore
            /// see the real providers.
            /// </summary>
            public void initialize2()
            {
                this.disablingHeaderReaderProvider = DoubleCheck<DisablingHeaderReader>.provider(DisablingHeaderReader_Factory.create(this._parent.getConfigurationChannelProvider, this._parent.getConfigManagerProvider));
                // The endpoint detector is built over the same ServiceEndpointRegistry that
                // TransactionConfigChannel and TransactionMonitoringService received.
                this.serviceEndpointDetectorProvider = DoubleCheck<ServiceEndpointDetector>.provider(ServiceEndpointDetector_Factory.create(this.serviceEndpointRegistryProvider));
                // Receives the AsyncTransactionUtil and TransactionMonitoringService placeholders
                // because both are completed only further down; TransactionMonitoringService
                // itself takes this delegate, which is why it cannot be built first.
                this.newTransactionDelegateProvider = DoubleCheck<NewTransactionDelegate>.provider(NewTransactionDelegate_Factory.create(MembersInjectors.noOp<NewTransactionDelegate>(), this._parent.getConfigManagerProvider, this._parent.getAgentSchedulerManagerProvider, this.newTransactionIdManagerProvider, this.customExternalCallDelegateProvider, this.asyncCorrelationADDRepositoryProvider, this.asyncPayloadContextMapProvider, this.threadLocalManagerProvider, this.asyncTransactionUtilProvider, this.disablingHeaderReaderProvider, this.serviceEndpointDetectorProvider, this.transactionMonitoringServiceProvider));
                this.agentSelfMonitoringManagerProvider = DoubleCheck<AgentSelfMonitoringManager>.provider(AgentSelfMonitoringManager_Factory.create());
                // Completes the main cycle: the field becomes the cached
                // TransactionMonitoringService provider and the placeholder handed out in
                // initialize forwards to it, so every interceptor, channel and processor wired
                // earlier reaches this single instance.
                dagger.@internal.DelegateFactory<TransactionMonitoringService> transactionMonitoringServiceDelegateFactory = (dagger.@internal.DelegateFactory<TransactionMonitoringService>)this.transactionMonitoringServiceProvider;
                // Takes 51 providers from both components; all of them are assigned by now, and
                // errorMonitorProvider and customExternalCallDelegateProvider are already the
                // completed cached providers. asyncPayloadContextMapProvider still holds the
                // AsyncTransactionUtil placeholder, completed just below.
                this.transactionMonitoringServiceProvider = DoubleCheck<TransactionMonitoringService>.provider(TransactionMonitoringService_Factory.create(this._parent.getAgentDelegateProvider, this.bTDataLifecycleManagerProvider, this.customRuleApplierProvider, this.customActivityRuleApplierProvider, this.eUMRuleApplierProvider, this.asyncCorrelationADDRepositoryProvider, this.getSnapshotServiceProvider, this.getBCIEngineServiceProvider, this.bCIFixerServiceProvider, this.dynamicRulesManagerProvider,  this._parent.getConfigManagerProvider, this._parent.getAgentSchedulerManagerProvider, this.asyncInstrumentationStrategyProvider, this._parent.getAgentPropertiesProvider, this.eTELatencyCorrelationDelegatorProvider, this.asyncPayloadContextMapProvider, this.sqlCacheHolderProvider, this.componentMetricReporterProvider, this.transactionMetricReporterProvider, this.applicationMetricReporterProvider, this.transactionConfigChannelProvider, this.getAgentEventHandlerProvider, this.exitPointDelegateContainerProvider, this.inlineTemplateManagerProvider, this.entryPointDelegateContainerProvider, this.getMBeanRegistrationManagerProvider, this._parent.getAgentDisableManagerProvider,  this.devModeConfigProvider, this.backendDataCacheProvider, this._parent.eventHandlerProvider , this.getMetricHandlerProvider, this.bTOverflowCounterProvider, this.businessTransactionRegistryProvider, this.bTLoggerProvider, this.bTThresholdCalculatorProvider, this.errorMonitorProvider, this.threadLocalManagerProvider, this.segmentManagerProvider, this.analyticsConfigStateProvider, this.currentSegmentDataProcessorHelperProvider, this.agentEventChannelProvider, this.toggleNodePropertyHandlerProvider, this.backendDiscoveryConfigurationProvider, this.socketEventManagerProvider, this.newTransactionIdManagerProvider, this.newTransactionDelegateProvider, this.apiTransactionDelegateProvider, this.crossAppMetricPropertyListenerProvider, this.serviceEndpointRegistryProvider, this.agentSelfMonitoringManagerProvider, this.otelBridgeProvider));
                transactionMonitoringServiceDelegateFactory.setDelegatedProvider(this.transactionMonitoringServiceProvider);
                // Completes the AsyncTransactionUtil placeholder the same way. It is built from
                // the now-real TransactionMonitoringService provider, so it has to follow the
                // previous step; AsyncPayloadContextMap and NewTransactionDelegate, which hold the
                // placeholder, then reach this instance.
                dagger.@internal.DelegateFactory<AsyncTransactionUtil> asyncTransactionUtilDelegateFactory = (dagger.@internal.DelegateFactory<AsyncTransactionUtil>)this.asyncTransactionUtilProvider;
                this.asyncTransactionUtilProvider = DoubleCheck<AsyncTransactionUtil>.provider(AsyncTransactionUtil_Factory.create(this.transactionMonitoringServiceProvider, this.threadLocalManagerProvider, this.currentSegmentDataProcessorHelperProvider));
                asyncTransactionUtilDelegateFactory.setDelegatedProvider(this.asyncTransactionUtilProvider);
                this.dynamicServiceManagerProvider = DoubleCheck<DynamicServiceManager>.provider(DynamicServiceManager_Factory.create(this._parent.getAgentSchedulerManagerProvider, this._parent.getConfigManagerProvider));
                // The CPM limiter registry feeds JDBCConfiguration on the next line, which
                // TopBackendsProcessor, TransactionSnapshotServiceConfig and the batch SQL helper
                // all take.
                this.reaperBasedCPMLimiterRegistryProvider = DoubleCheck<ReaperBasedCPMLimiterRegistry>.provider(ReaperBasedCPMLimiterRegistry_Factory.create(this._parent.getAgentSchedulerManagerProvider));
                this.jDBCConfigurationProvider = DoubleCheck<JDBCConfiguration>.provider(JDBCConfiguration_Factory.create(this._parent.getConfigManagerProvider, this.reaperBasedCPMLimiterRegistryProvider));
                // TopBackendsProcessor reads the dev mode config and JDBCConfiguration built above
                // plus the parent's scheduler, config manager, configuration channel and scrubber.
                this.topBackendsProcessorProvider = DoubleCheck<TopBackendsProcessor>.provider(TopBackendsProcessor_Factory.create(this._parent.getAgentSchedulerManagerProvider, this._parent.getConfigManagerProvider, this._parent.getConfigurationChannelProvider, this.devModeConfigProvider, this.jDBCConfigurationProvider, this._parent.getDataScrubberProvider));
                this.jMXTransientOperationsHandlerProvider = DoubleCheck<JMXTransientOperationsHandler>.provider(JMXTransientOperationsHandler_Factory.create());
                this.exitPointStackReporterProvider = DoubleCheck<ExitPointStackReporter>.provider(ExitPointStackReporter_Factory.create(MembersInjectors.noOp<ExitPointStackReporter>(), this._parent.getConfigurationChannelProvider));
                this.transientBTDiscoveryOperationsHandlerProvider = DoubleCheck<TransientBTDiscoveryOperationsHandler>.provider(TransientBTDiscoveryOperationsHandler_Factory.create(this.exitPointStackReporterProvider));
                this.liveModeOperationsHandlerProvider = DoubleCheck<LiveModeOperationsHandler>.provider(LiveModeOperationsHandler_Factory.create(MembersInjectors.noOp<LiveModeOperationsHandler>()));
                // The transient event manager needs the three operation handlers built just above
                // along with the parent's scheduler, kernel MetricHandler and configuration
                // channel.
                this.agentTransientEventManagerProvider = DoubleCheck<AgentTransientEventManager>.provider(AgentTransientEventManager_Factory.create(this._parent.getAgentSchedulerManagerProvider, this._parent.getMetricHandlerProvider, this.jMXTransientOperationsHandlerProvider, this._parent.getConfigurationChannelProvider, this.transientBTDiscoveryOperationsHandlerProvider, this.liveModeOperationsHandlerProvider));
                this.leakManagerProvider = DoubleCheck<LeakManager>.provider(LeakManager_Factory.create());
                // ObjectRegistry takes nine providers, among them the parent's kernel and its
                // uncached Instrumentation provider, plus the leak manager, ADD registration
                // channel and application metric reporter.
                this.objectRegistryProvider = DoubleCheck<ObjectRegistry>.provider(ObjectRegistry_Factory.create(this._parent.getConfigurationChannelProvider, this._parent.getAgentSchedulerManagerProvider,this.getBCIEngineServiceProvider, this._parent.getKernelProvider, this._parent.eventGenerationServiceFactoryProvider, this._parent.getInstrumentationProvider, this.leakManagerProvider, this.aDDRegistrationChannelProvider, this.applicationMetricReporterProvider));
                this.instanceCounterFactoryProvider = DoubleCheck<InstanceCounterFactory>.provider(InstanceCounterFactory_Factory.create());
                this.instanceCountingManagerHelperProvider = DoubleCheck<InstanceCountingManagerHelper>.provider(InstanceCountingManagerHelper_Factory.create());
                this.instanceCountingManagerProvider = DoubleCheck<InstanceCountingManager>.provider(InstanceCountingManager_Factory.create(this._parent.getAgentSchedulerManagerProvider, this.objectRegistryProvider, this.instanceCounterFactoryProvider, this.instanceCountingManagerHelperProvider));
                // ObjectMonitoringService ties together the leak manager, object registry,
                // instance counting manager, the LifeCycleManager's engine and the scheduler; it
                // is the only factory here that takes the parent's install manager provider.
                this.objectMonitoringServiceProvider = DoubleCheck<ObjectMonitoringService>.provider(ObjectMonitoringService_Factory.create(MembersInjectors.noOp<ObjectMonitoringService>(), this.leakManagerProvider, this.objectRegistryProvider, this.getBCIEngineServiceProvider, this.instanceCountingManagerProvider, this._parent.getAgentSchedulerManagerProvider, this._parent.getInstallManagerProvider));
                this.rSDSizeCalculatorProvider = DoubleCheck<RSDSizeCalculator>.provider(RSDSizeCalculator_Factory.create(this._parent.getInstrumentationProvider));
                // The request segment data pipeline is wired bottom-up: processor, pending queue,
                // main queue, snapshot queue, then the reporter that takes the scheduler and both
                // queues.
                this.requestSegmentDataProcessorProvider = DoubleCheck<RequestSegmentDataProcessor>.provider(RequestSegmentDataProcessor_Factory.create(this.errorProcessorProvider , this.errorRegistryProvider));
                this.pendingRSDQueueProvider = DoubleCheck<PendingRSDQueue>.provider(PendingRSDQueue_Factory.create(this.requestSegmentDataProcessorProvider));
                // The main queue takes ten providers, including the parent's REST request factory
                // and agent delegate, the size calculator, both RSD processors,
                // TopBackendsProcessor and the BT registry.
                this.requestSegmentDataQueueProvider = DoubleCheck<RequestSegmentDataQueue>.provider(RequestSegmentDataQueue_Factory.create(this._parent.getConfigurationChannelProvider, this._parent.getConfigManagerProvider, this.getMetricHandlerProvider, this._parent.getAgentRESTRequestFactoryProvider, this._parent.getAgentDelegateProvider, this.rSDSizeCalculatorProvider, this.requestSegmentDataProcessorProvider, this.pendingRSDQueueProvider, this.topBackendsProcessorProvider, this.businessTransactionRegistryProvider));
                this.snapshotQueueProvider = DoubleCheck<SnapshotQueue>.provider(SnapshotQueue_Factory.create(this._parent.getConfigurationChannelProvider, this.requestSegmentDataQueueProvider));
                this.requestSegmentDataReporterProvider = DoubleCheck<RequestSegmentDataReporter>.provider(RequestSegmentDataReporter_Factory.create(this._parent.getAgentSchedulerManagerProvider, this.requestSegmentDataQueueProvider, this.snapshotQueueProvider));
                this.snapshotMetricHolderProvider = DoubleCheck<SnapshotMetricHolder>.provider(SnapshotMetricHolder_Factory.create(this.getMetricHandlerProvider));
                this.errorSnapshotPolicyHelperProvider = DoubleCheck<ErrorSnapshotPolicyHelper>.provider(ErrorSnapshotPolicyHelper_Factory.create(this._parent.getAgentSchedulerManagerProvider));
                // SnapshotPolicyHandler takes 17 providers, including the whole segment data
                // pipeline above, so it comes after all of them; TransactionSnapshotServiceConfig
                // and TransactionSnapshotService then take it.
                this.snapshotPolicyHandlerProvider = DoubleCheck<SnapshotPolicyHandler>.provider(SnapshotPolicyHandler_Factory.create(this._parent.getKernelProvider, this.transactionConfigChannelProvider, this._parent.getConfigurationChannelProvider, this._parent.eventHandlerProvider, this._parent.getAgentSchedulerManagerProvider, this._parent.getConfigManagerProvider, this._parent.getDataScrubberProvider, this.businessTransactionRegistryProvider, this.threadLocalManagerProvider, this.analyticsConfigStateProvider, this.devModeConfigProvider, this.requestSegmentDataQueueProvider, this.requestSegmentDataProcessorProvider, this.requestSegmentDataReporterProvider, this.snapshotMetricHolderProvider, this.errorSnapshotPolicyHelperProvider, this.otelBridgeProvider));
                this.transactionSnapshotServiceConfigProvider = DoubleCheck<TransactionSnapshotServiceConfig>.provider(TransactionSnapshotServiceConfig_Factory.create(this.requestSegmentDataQueueProvider, this.requestSegmentDataReporterProvider, this.topBackendsProcessorProvider, this.jDBCConfigurationProvider, this.snapshotPolicyHandlerProvider, this.sqlCacheHolderProvider));
                // TransactionSnapshotService is built from this component's own providers and the
                // LifeCycleManager's engine; it is not the ITransactionSnapshotService given to
                // TransactionMonitoringService.
                this.transactionSnapshotServiceProvider = DoubleCheck<TransactionSnapshotService>.provider(TransactionSnapshotService_Factory.create(MembersInjectors.noOp<TransactionSnapshotService>(), this.getBCIEngineServiceProvider, this._parent.getAgentSchedulerManagerProvider, this._parent.getKernelProvider, this.getMBeanRegistrationManagerProvider, this.transactionSnapshotServiceConfigProvider, this.devModeConfigProvider, this.snapshotPolicyHandlerProvider));
                // Built with no dependencies and not connected to getBCIEngineServiceProvider, so
                // getBCIEngineService and getIBCIEngineService come from separate providers.
                this.bCIEngineServiceProvider = DoubleCheck<BCIEngineService>.provider(BCIEngineService_Factory.create());
                this.hotEnableDisableNotifierProvider = DoubleCheck<HotEnableDisableNotifier>.provider(HotEnableDisableNotifier_Factory.create(MembersInjectors.noOp<HotEnableDisableNotifier>()));
                this.disablingHeaderGeneratorProvider = DoubleCheck<DisablingHeaderGenerator>.provider(DisablingHeaderGenerator_Factory.create(this._parent.getConfigurationChannelProvider, this._parent.getConfigManagerProvider));
                this.resourceMetricsHolderProvider = DoubleCheck<ResourceMetricsHolder>.provider(ResourceMetricsHolder_Factory.create());
                this.netVizSocketEventUtilityProvider = DoubleCheck<NetVizSocketEventUtility>.provider(NetVizSocketEventUtility_Factory.create());
                this.netVizExitInfoRegistryProvider = DoubleCheck<NetVizExitInfoRegistry>.provider(NetVizExitInfoRegistry_Factory.create(this._parent.getConfigurationChannelProvider));
                // The NetViz handler reuses the SocketEventManager wired in initialize together
                // with the two NetViz helpers built just above.
                this.netVizExitNotificationHandlerProvider = DoubleCheck<NetVizExitNotificationHandler>.provider(NetVizExitNotificationHandler_Factory.create(this._parent.getAgentSchedulerManagerProvider, this.netVizSocketEventUtilityProvider, this.netVizExitInfoRegistryProvider, this.socketEventManagerProvider));
                this.batchSqlQueryDetailStringUtilProvider = DoubleCheck<BatchSqlQueryDetailStringUtil>.provider(BatchSqlQueryDetailStringUtil_Factory.create(this.jDBCConfigurationProvider));
                this.asyncLocalStorageManagerProvider = DoubleCheck<AsyncLocalStorageManager>.provider(AsyncLocalStorageManager_Factory.create());
                this.infoPointRateLimitManagerProvider = DoubleCheck<InfoPointRateLimitManager>.provider(InfoPointRateLimitManager_Factory.create(MembersInjectors.noOp<InfoPointRateLimitManager>(), this._parent.getAgentSchedulerManagerProvider));
                this.mongoMaskerProvider = DoubleCheck<MongoMasker>.provider(MongoMasker_Factory.create());
                this.asyncConfigurationProvider = DoubleCheck<AsyncConfiguration>.provider(AsyncConfiguration_Factory.create(this._parent.getConfigManagerProvider));
                this.openTelemetryModuleProvider = DoubleCheck<OpenTelemetryModule>.provider(OpenTelemetryModule_Factory.create());
                this.torlelinOpenTelemetryConfigurationProvider = DoubleCheck<TorlelinOpenTelemetryConfiguration>.provider(TorlelinOpenTelemetryConfiguration_Factory.create(this._parent.getConfigManagerProvider));
                this.findEntryPointSchedulerProvider = DoubleCheck<FindEntryPointScheduler>.provider(FindEntryPointScheduler_Factory.create(this._parent.getAgentSchedulerManagerProvider));
                // The entry point configuration takes the scheduler provider from the line above;
                // the event channel after it depends only on the parent's config manager.
                this.findEntryPointConfigurationProvider = DoubleCheck<FindEntryPointConfiguration>.provider(FindEntryPointConfiguration_Factory.create(this._parent.getConfigManagerProvider, this._parent.getAgentSchedulerManagerProvider, this.findEntryPointSchedulerProvider));
                this.findEntryPointEventChannelProvider = DoubleCheck<FindEntryPointEventChannel>.provider(FindEntryPointEventChannel_Factory.create(this._parent.getConfigManagerProvider));
                // The last three configuration objects each depend only on the parent's config
                // manager and are cached like the rest.
                this.boundedOverflowErrorConfigProvider = DoubleCheck<BoundedOverflowErrorConfig>.provider(BoundedOverflowErrorConfig_Factory.create(this._parent.getConfigManagerProvider));
                this.sensitiveDataConfigurationProvider = DoubleCheck<SensitiveDataConfiguration>.provider(SensitiveDataConfiguration_Factory.create(this._parent.getConfigManagerProvider));
                this.ignoreNestedExceptionMessageConfigProvider = DoubleCheck<IgnoreNestedExceptionMessageConfig>.provider(IgnoreNestedExceptionMessageConfig_Factory.create(this._parent.getConfigManagerProvider));
            }
            
           
            /// <summary>
            /// Kernel-level getters below read _parent's providers, so they return the same
            /// instances as the parent's own getters and as every other child of that parent.
            /// </summary>
            public IAgentInstallManager getInstallManager()
            {
                return _parent.getInstallManagerProvider.Get();
            }
  
            public IAgentSchedulerManager getSchedulerManager()
            {
                return _parent.getAgentSchedulerManagerProvider.Get();
            }

            /// <summary>
            /// Same EventHandler the child's BT, exit call, ADD repository and snapshot providers
            /// were wired with.
            /// </summary>
            public EventHandler getEventHandler()
            {
                return _parent.eventHandlerProvider.Get();
            }
            
            /// <summary>
            /// The scrubber comes from the kernel through the parent; the same provider feeds HTTP
            /// error reporting, current segment processing, top backends and snapshot policy.
            /// </summary>
            public SensitiveDataScrubber getSensitiveDataScrubber()
            {
                return _parent.getDataScrubberProvider.Get();
            }

            /// <summary>
            /// Returns the parent's config manager, the most common dependency in this component's
            /// wiring.
            /// </summary>
            public IConfigManager getConfigManager()
            {
                return _parent.getConfigManagerProvider.Get();
            }

            public ActivityInProcessConsumerConfiguration activityInProcessConsumerConfiguration()
            {
                return activityInProcessConsumerConfigurationProvider.Get();
            }

            public HeapOptimisationConfiguration heapOptimisationConfiguration()
            {
                return heapOptimisationConfigurationProvider.Get();
            }

            public TraceContextConfiguration getTraceContextConfiguration()
            {
                return traceContextConfigurationProvider.Get();
            }

            /// <summary>
            /// Returns the LifeCycleManager's handler, not the parent's MetricHandler; because this
            /// provider is uncached here, this component does not ensure repeated calls give the
            /// same object.
            /// </summary>
            public IMetricHandler getMetricHandler()
            {
                return getMetricHandlerProvider.Get();
            }

            /// <summary>
            /// After construction the field holds the cached provider, not the placeholder, so this
            /// is the same AsyncTransactionUtil that the payload map and NewTransactionDelegate
            /// reach.
            /// </summary>
            public AsyncTransactionUtil getAsyncTransactionUtil()
            {
                return asyncTransactionUtilProvider.Get();
            }

            public SqlCacheHolder getSqlCacheHolder()
            {
                return sqlCacheHolderProvider.Get();
            }

            /// <summary>
            /// The dynamic service manager depends only on the parent's scheduler and config
            /// manager.
            /// </summary>
            public DynamicServiceManager getDynamicServiceManager()
            {
                return dynamicServiceManagerProvider.Get();
            }

            public TopBackendsProcessor getTopBackendsProcessor()
            {
                return topBackendsProcessorProvider.Get();
            }

            /// <summary>
            /// Returns the instance the earlier placeholder forwards to, so callers and the
            /// interceptors wired in initialize share one service.
            /// </summary>
            public TransactionMonitoringService getTransactionMonitorService()
            {
                return transactionMonitoringServiceProvider.Get();
            }
            
            /// <summary>
            /// The transient event manager, on first call, is built with the JMX, BT discovery and
            /// live mode handlers wired in initialize2.
            /// </summary>
            public AgentTransientEventManager getAgentTransientEventManager()
            {
                return agentTransientEventManagerProvider.Get();
            }
            
            /// <summary>
            /// Same ObjectMonitoringService built over the object registry and instance counting
            /// manager.
            /// </summary>
            public ObjectMonitoringService getObjectMonitoringService()
            {
                return objectMonitoringServiceProvider.Get();
            }

            /// <summary>
            /// Same StackTraceHelper that ErrorMonitor and StackTraceErrorObjectFactory were given.
            /// </summary>
            public StackTraceHelper getStackTraceHelper()
            {
                return stackTraceHelperProvider.Get();
            }

            public StackTraceErrorObjectFactory getStackTraceErrorObjectFactory()
            {
                return stackTraceErrorObjectFactoryProvider.Get();
            }

            /// <summary>
            /// Built from this component's providers; separate from the ITransactionSnapshotService
            /// the LifeCycleManager supplies through getSnapshotServiceProvider.
            /// </summary>
            public TransactionSnapshotService getTransactionSnapshotService()
            {
                return transactionSnapshotServiceProvider.Get();
            }

            /// <summary>
            /// Returns the dependency-free engine from initialize2; the LifeCycleManager's engine,
            /// which the wiring passes around, is returned by getIBCIEngineService instead.
            /// </summary>
            public BCIEngineService getBCIEngineService()
            {
                return bCIEngineServiceProvider.Get();
            }

            public IBCIEngineService getIBCIEngineService()
            {
                return this.getBCIEngineServiceProvider.Get();
            }
            
            /// <summary>
            /// Same registry that JDBCConfiguration was built with.
            /// </summary>
            public ReaperBasedCPMLimiterRegistry getReaperBasedCPMLimiterRegistry()
            {
                return reaperBasedCPMLimiterRegistryProvider.Get();
            }
            
            /// <summary>
            /// BCIFixerService from initialize; TransactionConfigChannel and
            /// TransactionMonitoringService share it.
            /// </summary>
            public BCIFixerService getBCIFixerService()
            {
                return bCIFixerServiceProvider.Get();
            }

            public HotEnableDisableNotifier hotEnableDisableNotifier()
            {
                return hotEnableDisableNotifierProvider.Get();
            }
            
            /// <summary>
            /// The header generator and the header reader both take only the parent's configuration
            /// channel and config manager, yet are separate objects with separate providers.
            /// </summary>
            public DisablingHeaderGenerator getDisablingHeaderGenerator()
            {
                return disablingHeaderGeneratorProvider.Get();
            }

            public ResourceMetricsHolder getResourceMetricsHolder()
            {
                return resourceMetricsHolderProvider.Get();
            }
  
            /// <summary>
            /// Same ThreadLocalManager handed to TransactionMonitoringService and the other
            /// consumers in the wiring.
            /// </summary>
            public ThreadLocalManager getThreadLocalManager()
            {
                return threadLocalManagerProvider.Get();
            }

            public NetVizExitNotificationHandler netVizExitNotificationHandler()
            {
                return netVizExitNotificationHandlerProvider.Get();
            }

            /// <summary>
            /// The current segment helper that the real AsyncTransactionUtil was built over.
            /// </summary>
            public CurrentSegmentDataProcessorHelper getCsdProcessorHelper()
            {
                return currentSegmentDataProcessorHelperProvider.Get();
            }

            /// <summary>
            /// Same registry given to TransactionMonitoringService, the request segment data queue
            /// and the snapshot policy handler.
            /// </summary>
            public BusinessTransactionRegistry getBusinessTransactionRegistry()
            {
                return businessTransactionRegistryProvider.Get();
            }

            /// <summary>
            /// Same SocketEventManager that TransactionMonitoringService and the NetViz handler
            /// were given.
            /// </summary>
            public SocketEventManager socketEventManager()
            {
                return socketEventManagerProvider.Get();
            }
            
            public TransientBTDiscoveryOperationsHandler getTransientBTDiscoveryOperationsHandler()
            {
                return transientBTDiscoveryOperationsHandlerProvider.Get();
            }

            /// <summary>
            /// Same JDBCConfiguration that TopBackendsProcessor, the snapshot service config and
            /// the batch SQL helper share.
            /// </summary>
            public JDBCConfiguration getJDBCConfiguration()
            {
                return jDBCConfigurationProvider.Get();
            }

            public BatchSqlQueryDetailStringUtil getBatchSqlQueryDetailStringUtil()
            {
                return batchSqlQueryDetailStringUtilProvider.Get();
            }

            /// <summary>
            /// Same handler held by TransactionSnapshotServiceConfig and
            /// TransactionSnapshotService.
            /// </summary>
            public SnapshotPolicyHandler getSnapshotPolicyHandler()
            {
                return snapshotPolicyHandlerProvider.Get();
            }
            
            public GeneratedClassChecker getGeneratedClassChecker()
            {
                return generatedClassCheckerProvider.Get();
            }
            
            /// <summary>
            /// Same reader that NewTransactionDelegate was wired with.
            /// </summary>
            public DisablingHeaderReader getDisablingHeaderReader()
            {
                return disablingHeaderReaderProvider.Get();
            }

            /// <summary>
            /// Same registrar that ServiceEndpointRegistry was built over.
            /// </summary>
            public ServiceEndPointADDRegistrar getServiceEndPointAddRegistrar()
            {
                return serviceEndPointADDRegistrarProvider.Get();
            }

            /// <summary>
            /// Returns the ServiceEndpointDetector built over the ServiceEndpointRegistry that
            /// TransactionMonitoringService also uses.
            /// </summary>
            public ServiceEndpointDetector getServiceEndpointDelegate()
            {
                return serviceEndpointDetectorProvider.Get();
            }

            public AsyncLocalStorageManager getAsyncLocalStorageManager()
            {
                return asyncLocalStorageManagerProvider.Get();
            }
            
            /// <summary>
            /// The rate limit manager takes only the parent's scheduler.
            /// </summary>
            public InfoPointRateLimitManager getInfoPointRateLimitManager()
            {
                return infoPointRateLimitManagerProvider.Get();
            }
            
            public MongoMasker getMongoMasker()
            {
                return mongoMaskerProvider.Get();
            }

            public AsyncConfiguration getAsyncConfiguration()
            {
                return asyncConfigurationProvider.Get();
            }
            
            public OpenTelemetryModule getOpenTelemetryModule()
            {
                return openTelemetryModuleProvider.Get();
            }

            public TorlelinOpenTelemetryConfiguration getTorlelinOpenTelemetryConfiguration()
            {
                return torlelinOpenTelemetryConfigurationProvider.Get();
            }

            /// <summary>
            /// Returns the FindEntryPointConfiguration, which was wired with the
            /// FindEntryPointScheduler provider and the parent's scheduler.
            /// </summary>
            public FindEntryPointConfiguration findEntryPointReporter()
            {
                return findEntryPointConfigurationProvider.Get();
            }

            public FindEntryPointEventChannel getFindEntryPointEventChannel()
            {
                return findEntryPointEventChannelProvider.Get();
            }

            public BoundedOverflowErrorConfig boundedOverflowConfig()
            {
                return boundedOverflowErrorConfigProvider.Get();
            }

            public SensitiveDataConfiguration sensitiveDataConfiguration()
            {
                return sensitiveDataConfigurationProvider.Get();
            }

            public IgnoreNestedExceptionMessageConfig ignoreNestedExceptionMessageConfig()
            {
                return ignoreNestedExceptionMessageConfigProvider.Get();
            }

            /// <summary>
            /// Same OtelBridge that trace context configuration, TransactionMonitoringService and
            /// SnapshotPolicyHandler were wired with.
            /// </summary>
            public OtelBridge getOtelBridge()
            {
                return otelBridgeProvider.Get();
            }
        }
    }
}
