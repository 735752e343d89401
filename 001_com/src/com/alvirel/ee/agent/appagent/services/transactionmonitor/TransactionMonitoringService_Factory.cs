/*
 * Builds TransactionMonitoringService instances from fifty-one dependency providers that are
 * handed in once and kept for the factory's lifetime. The constructor and the static create method
 * only store those providers, and nothing is fetched from them until Get runs. Each Get call asks
 * every provider for its value in a fixed order and passes the results by position into a fresh
 * TransactionMonitoringService. The field list, both parameter lists, the assignments and the
 * argument list in Get must all keep the same order. Two of the providers share one type, so the
 * compiler cannot catch a swap between them.
 */
using System;
using AlviRel.Common;
using dagger.@internal;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor
{
    /// <summary>
    /// Because it is also an IServiceProvider&lt;TransactionMonitoringService&gt; whose Get returns
    /// the service, this factory can be passed to anything that expects a provider of that service,
    /// in the same way this class receives its own providers. Being sealed, no subclass can
    /// override how the service is assembled.
    /// </summary>
    public sealed class TransactionMonitoringService_Factory : Factory<TransactionMonitoringService>, IServiceProvider<TransactionMonitoringService>
    {
        /// <summary>
        /// Each field holds a provider, not the dependency itself, so a provider that would fail or
        /// return a bad value goes unnoticed until Get runs. All fields are readonly and assigned
        /// only in the constructor, so one factory instance always draws from the same set of
        /// providers.
        /// </summary>
        private readonly IServiceProvider<com.alvirel.ee.agent.appagent.kernel.nonboot.spi.IAgentDelegate> agentDelegateProvider;
        /// <summary>
        /// This dependency type is written without a namespace, unlike most of its neighbours, so
        /// it resolves through the enclosing namespace or the using directives; moving the file to
        /// another namespace can change or break that lookup.
        /// </summary>
        private readonly IServiceProvider<BTDataLifecycleManager> lifecycleManagerProvider;
        private readonly IServiceProvider<com.alvirel.ee.agent.appagent.kernel.custom.interceptors.CustomRuleApplier> customRuleApplierProvider;
        private readonly IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity.CustomActivityRuleApplier> customActivityRuleApplierProvider;
        private readonly IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.EUMRuleApplier> eumRuleApplierProvider;
        private readonly IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.async.correlation.AsyncCorrelationADDRepository> asyncCorrelationADDRepositoryProvider;
        private readonly IServiceProvider<com.alvirel.ee.agent.appagent.services.snapshot.nonboot.spi.ITransactionSnapshotService> snapshotServiceProvider;
        private readonly IServiceProvider<com.alvirel.ee.agent.appagent.services.bciengine.spi.IBCIEngineService> bciEngineProvider;
        private readonly IServiceProvider<com.alvirel.ee.agent.appagent.services.retransformation.BCIFixerService> bciFixerServiceProvider;
        private readonly IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.instrumentation.DynamicRulesManager> dynamicRulesManagerProvider;
        private readonly IServiceProvider<com.alvirel.ee.agent.appagent.kernel.spi.IConfigManager> configManagerProvider;
        private readonly IServiceProvider<com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager> schedulerManagerProvider;
        private readonly IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.AsyncInstrumentationStrategy> asyncInstrumentationStrategyProvider;
        private readonly IServiceProvider<com.alvirel.ee.agent.appagent.kernel.spi.IAgentProperties> agentPropertiesProvider;
        private readonly IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.async2.ETELatencyCorrelationDelegator> eteLatencyCorrDelegatorProvider;
        private readonly IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.async2.AsyncPayloadContextMap> asyncPayloadContextMapProvider;
        private readonly IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc.cache.SqlCacheHolder> sqlCacheHolderProvider;
        private readonly IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.ComponentMetricReporter> componentMetricReporterProvider;
        private readonly IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.TransactionMetricReporter> transactionMetricReporterProvider;
        private readonly IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.ApplicationMetricReporter> applicationMetricReporterProvider;
        private readonly IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml.TransactionConfigChannel> transactionConfigChannelProvider;
        private readonly IServiceProvider<com.alvirel.ee.agent.appagent.services.bciengine.spi.IAgentEventDataHandler> agentEventDataHandlerProvider;
        /// <summary>
        /// This field and entryPointDelegateContainerProvider have the same type,
        /// IServiceProvider&lt;TranslationPlaceHolder&gt;. They are told apart only by position in
        /// the constructor, in create and in Get, so swapping them in any of those places compiles
        /// without error but hands each value to the other's slot.
        /// </summary>
        private readonly IServiceProvider<TranslationPlaceHolder> delegateContainerProvider;
        private readonly IServiceProvider<com.alvirel.ee.agent.appagent.services.bciengine.inline.template.InlineTemplateManager> inlineTemplateManagerProvider;
        /// <summary>
        /// This is the second of the two TranslationPlaceHolder providers. Its place between
        /// inlineTemplateManagerProvider and mBeanRegistrationManagerProvider in the argument list
        /// of Get is what decides which service constructor parameter receives its value.
        /// </summary>
        private readonly IServiceProvider<TranslationPlaceHolder> entryPointDelegateContainerProvider;
        private readonly IServiceProvider<com.alvirel.ee.agent.appagent.services.jmxservice.IMBeanRegistrationManager> mBeanRegistrationManagerProvider;
        private readonly IServiceProvider<com.alvirel.ee.agent.appagent.kernel.config.IAgentDisableManager> agentDisableManagerProvider;
        private readonly IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.DevModeConfig> devModeConfigProvider;
        private readonly IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.BackendDataCache> backendDataCacheProvider;
        private readonly IServiceProvider<com.alvirel.ee.agent.appagent.kernel.controller.events.EventHandler> eventHandlerProvider;
        private readonly IServiceProvider<com.alvirel.ee.agent.appagent.kernel.nonboot.spi.IMetricHandler> metricHandlerProvider;
        private readonly IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.BTOverflowCounter> btOverflowCounterProvider;
        private readonly IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.BusinessTransactionRegistry> btRegistryProvider;
        private readonly IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.BTLogger> btLoggerProvider;
        private readonly IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.BTThresholdCalculator> btThresholdCalculatorProvider;
        private readonly IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.ErrorMonitor> errorMonitorProvider;
        /// <summary>
        /// Like the BTDataLifecycleManager and TranslationPlaceHolder fields, this type is
        /// unqualified and depends on the namespace and using directives for resolution.
        /// </summary>
        private readonly IServiceProvider<ThreadLocalManager> threadLocalManagerProvider;
        private readonly IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.segment.SegmentManager> segmentManagerProvider;
        private readonly IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.AnalyticsConfigState> analyticsConfigStateProvider;
        private readonly IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.CurrentSegmentDataProcessorHelper> csdProcessorHelperProvider;
        private readonly IServiceProvider<com.alvirel.ee.agent.appagent.kernel.AgentEventChannel> agentEventChannelProvider;
        private readonly IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.ToggleNodePropertyHandler> toggleNodePropertyHandlerProvider;
        private readonly IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig.BackendDiscoveryConfiguration> backendDiscoveryConfigurationProvider;
        private readonly IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents.SocketEventManager> socketEventManagerProvider;
        private readonly IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.NewTransactionIdManager> idManagerProvider;
        private readonly IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.api.NewTransactionDelegate> transactionDelegateProvider;
        private readonly IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.api.ApiTransactionDelegate> apiTransactionDelegateProvider;
        private readonly IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.CrossAppMetricPropertyListener> crossAppMetricPropertyListenerProvider;
        private readonly IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints.ServiceEndpointRegistry> serviceEndpointRegistryProvider;
        private readonly IServiceProvider<com.alvirel.ee.util.selfmonitoring.AgentSelfMonitoringManager> agentSelfMonitoringManagerProvider;
        private readonly IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.OtelBridge> otelBridgeProvider;

        /// <summary>
        /// Stores the providers without resolving or checking them. A null argument is accepted
        /// here and only shows up as a NullReferenceException the first time Get dereferences that
        /// field. Parameter order mirrors the field order and the argument order in Get.
        /// </summary>
        public TransactionMonitoringService_Factory(
            IServiceProvider<com.alvirel.ee.agent.appagent.kernel.nonboot.spi.IAgentDelegate> agentDelegateProvider,
            IServiceProvider<BTDataLifecycleManager> lifecycleManagerProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.kernel.custom.interceptors.CustomRuleApplier> customRuleApplierProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity.CustomActivityRuleApplier> customActivityRuleApplierProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.EUMRuleApplier> eumRuleApplierProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.async.correlation.AsyncCorrelationADDRepository> asyncCorrelationADDRepositoryProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.snapshot.nonboot.spi.ITransactionSnapshotService> snapshotServiceProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.bciengine.spi.IBCIEngineService> bciEngineProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.retransformation.BCIFixerService> bciFixerServiceProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.instrumentation.DynamicRulesManager> dynamicRulesManagerProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.kernel.spi.IConfigManager> configManagerProvider,
            IServiceProvider<com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager> schedulerManagerProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.AsyncInstrumentationStrategy> asyncInstrumentationStrategyProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.kernel.spi.IAgentProperties> agentPropertiesProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.async2.ETELatencyCorrelationDelegator> eteLatencyCorrDelegatorProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.async2.AsyncPayloadContextMap> asyncPayloadContextMapProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc.cache.SqlCacheHolder> sqlCacheHolderProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.ComponentMetricReporter> componentMetricReporterProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.TransactionMetricReporter> transactionMetricReporterProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.ApplicationMetricReporter> applicationMetricReporterProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml.TransactionConfigChannel> transactionConfigChannelProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.bciengine.spi.IAgentEventDataHandler> agentEventDataHandlerProvider,
            IServiceProvider<TranslationPlaceHolder> delegateContainerProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.bciengine.inline.template.InlineTemplateManager> inlineTemplateManagerProvider,
            IServiceProvider<TranslationPlaceHolder> entryPointDelegateContainerProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.jmxservice.IMBeanRegistrationManager> mBeanRegistrationManagerProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.kernel.config.IAgentDisableManager> agentDisableManagerProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.DevModeConfig> devModeConfigProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.BackendDataCache> backendDataCacheProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.kernel.controller.events.EventHandler> eventHandlerProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.kernel.nonboot.spi.IMetricHandler> metricHandlerProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.BTOverflowCounter> btOverflowCounterProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.BusinessTransactionRegistry> btRegistryProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.BTLogger> btLoggerProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.BTThresholdCalculator> btThresholdCalculatorProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.ErrorMonitor> errorMonitorProvider,
            IServiceProvider<ThreadLocalManager> threadLocalManagerProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.segment.SegmentManager> segmentManagerProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.AnalyticsConfigState> analyticsConfigStateProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.CurrentSegmentDataProcessorHelper> csdProcessorHelperProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.kernel.AgentEventChannel> agentEventChannelProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.ToggleNodePropertyHandler> toggleNodePropertyHandlerProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig.BackendDiscoveryConfiguration> backendDiscoveryConfigurationProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents.SocketEventManager> socketEventManagerProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.NewTransactionIdManager> idManagerProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.api.NewTransactionDelegate> transactionDelegateProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.api.ApiTransactionDelegate> apiTransactionDelegateProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.CrossAppMetricPropertyListener> crossAppMetricPropertyListenerProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints.ServiceEndpointRegistry> serviceEndpointRegistryProvider,
            IServiceProvider<com.alvirel.ee.util.selfmonitoring.AgentSelfMonitoringManager> agentSelfMonitoringManagerProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.OtelBridge> otelBridgeProvider)
        {
            // Each assignment needs the this. prefix because the parameter has the same name as
            // its field; without it the parameter would be assigned to itself and the readonly
            // field would stay null.
            this.agentDelegateProvider = agentDelegateProvider;
            this.lifecycleManagerProvider = lifecycleManagerProvider;
            this.customRuleApplierProvider = customRuleApplierProvider;
            this.customActivityRuleApplierProvider = customActivityRuleApplierProvider;
            this.eumRuleApplierProvider = eumRuleApplierProvider;
            this.asyncCorrelationADDRepositoryProvider = asyncCorrelationADDRepositoryProvider;
            this.snapshotServiceProvider = snapshotServiceProvider;
            this.bciEngineProvider = bciEngineProvider;
            this.bciFixerServiceProvider = bciFixerServiceProvider;
            this.dynamicRulesManagerProvider = dynamicRulesManagerProvider;
            this.configManagerProvider = configManagerProvider;
            this.schedulerManagerProvider = schedulerManagerProvider;
            this.asyncInstrumentationStrategyProvider = asyncInstrumentationStrategyProvider;
            this.agentPropertiesProvider = agentPropertiesProvider;
            this.eteLatencyCorrDelegatorProvider = eteLatencyCorrDelegatorProvider;
            this.asyncPayloadContextMapProvider = asyncPayloadContextMapProvider;
            this.sqlCacheHolderProvider = sqlCacheHolderProvider;
            this.componentMetricReporterProvider = componentMetricReporterProvider;
            this.transactionMetricReporterProvider = transactionMetricReporterProvider;
            this.applicationMetricReporterProvider = applicationMetricReporterProvider;
            this.transactionConfigChannelProvider = transactionConfigChannelProvider;
            this.agentEventDataHandlerProvider = agentEventDataHandlerProvider;
            this.delegateContainerProvider = delegateContainerProvider;
            this.inlineTemplateManagerProvider = inlineTemplateManagerProvider;
            this.entryPointDelegateContainerProvider = entryPointDelegateContainerProvider;
            this.mBeanRegistrationManagerProvider = mBeanRegistrationManagerProvider;
            this.agentDisableManagerProvider = agentDisableManagerProvider;
            this.devModeConfigProvider = devModeConfigProvider;
            this.backendDataCacheProvider = backendDataCacheProvider;
            this.eventHandlerProvider = eventHandlerProvider;
            this.metricHandlerProvider = metricHandlerProvider;
            this.btOverflowCounterProvider = btOverflowCounterProvider;
            this.btRegistryProvider = btRegistryProvider;
            this.btLoggerProvider = btLoggerProvider;
            this.btThresholdCalculatorProvider = btThresholdCalculatorProvider;
            this.errorMonitorProvider = errorMonitorProvider;
            this.threadLocalManagerProvider = threadLocalManagerProvider;
            this.segmentManagerProvider = segmentManagerProvider;
            this.analyticsConfigStateProvider = analyticsConfigStateProvider;
            this.csdProcessorHelperProvider = csdProcessorHelperProvider;
            this.agentEventChannelProvider = agentEventChannelProvider;
            this.toggleNodePropertyHandlerProvider = toggleNodePropertyHandlerProvider;
            this.backendDiscoveryConfigurationProvider = backendDiscoveryConfigurationProvider;
            this.socketEventManagerProvider = socketEventManagerProvider;
            this.idManagerProvider = idManagerProvider;
            this.transactionDelegateProvider = transactionDelegateProvider;
            this.apiTransactionDelegateProvider = apiTransactionDelegateProvider;
            this.crossAppMetricPropertyListenerProvider = crossAppMetricPropertyListenerProvider;
            this.serviceEndpointRegistryProvider = serviceEndpointRegistryProvider;
            this.agentSelfMonitoringManagerProvider = agentSelfMonitoringManagerProvider;
            // To add a dependency to the service, give it a field, a constructor parameter and an
            // assignment here, a matching argument in Get, and a parameter and pass-through
            // argument in create, all at the same position in each list.
            this.otelBridgeProvider = otelBridgeProvider;
        }

        /// <summary>
        /// Each call builds a new TransactionMonitoringService and asks every provider for a value
        /// again. Whether two returned services share dependency instances depends on what each
        /// provider returns, not on this factory. The factory keeps no state between calls and
        /// takes no lock.
        /// </summary>
        public TransactionMonitoringService Get()
        {
            // C# evaluates arguments left to right, so the providers are queried in field order,
            // from agentDelegateProvider to otelBridgeProvider. If any Get throws, the providers
            // after it are not called and no service is constructed. Values reach the service
            // constructor by position only: delegateContainerProvider's value is the 23rd argument
            // and entryPointDelegateContainerProvider's the 25th, and those positions alone decide
            // which parameter each fills.
            return new TransactionMonitoringService(
                agentDelegateProvider.Get(),
                lifecycleManagerProvider.Get(),
                customRuleApplierProvider.Get(),
                customActivityRuleApplierProvider.Get(),
                eumRuleApplierProvider.Get(),
                asyncCorrelationADDRepositoryProvider.Get(),
                snapshotServiceProvider.Get(),
                bciEngineProvider.Get(),
                bciFixerServiceProvider.Get(),
                dynamicRulesManagerProvider.Get(),
                configManagerProvider.Get(),
                schedulerManagerProvider.Get(),
                asyncInstrumentationStrategyProvider.Get(),
                agentPropertiesProvider.Get(),
                eteLatencyCorrDelegatorProvider.Get(),
                asyncPayloadContextMapProvider.Get(),
                sqlCacheHolderProvider.Get(),
                componentMetricReporterProvider.Get(),
                transactionMetricReporterProvider.Get(),
                applicationMetricReporterProvider.Get(),
                transactionConfigChannelProvider.Get(),
                agentEventDataHandlerProvider.Get(),
                delegateContainerProvider.Get(),
                inlineTemplateManagerProvider.Get(),
                entryPointDelegateContainerProvider.Get(),
                mBeanRegistrationManagerProvider.Get(),
                agentDisableManagerProvider.Get(),
                devModeConfigProvider.Get(),
                backendDataCacheProvider.Get(),
                eventHandlerProvider.Get(),
                metricHandlerProvider.Get(),
                btOverflowCounterProvider.Get(),
                btRegistryProvider.Get(),
                btLoggerProvider.Get(),
                btThresholdCalculatorProvider.Get(),
                errorMonitorProvider.Get(),
                threadLocalManagerProvider.Get(),
                segmentManagerProvider.Get(),
                analyticsConfigStateProvider.Get(),
                csdProcessorHelperProvider.Get(),
                agentEventChannelProvider.Get(),
                toggleNodePropertyHandlerProvider.Get(),
                backendDiscoveryConfigurationProvider.Get(),
                socketEventManagerProvider.Get(),
                idManagerProvider.Get(),
                transactionDelegateProvider.Get(),
                apiTransactionDelegateProvider.Get(),
                crossAppMetricPropertyListenerProvider.Get(),
                serviceEndpointRegistryProvider.Get(),
                agentSelfMonitoringManagerProvider.Get(),
                otelBridgeProvider.Get()
            );
        }

        /// <summary>
        /// Static entry point that wraps the same providers in a new factory and returns it typed
        /// as Factory&lt;TransactionMonitoringService&gt;, so callers see only that type and not
        /// the concrete class. Like the constructor, it resolves and checks nothing, and each call
        /// returns a separate factory instance.
        /// </summary>
        public static Factory<TransactionMonitoringService> create(
            IServiceProvider<com.alvirel.ee.agent.appagent.kernel.nonboot.spi.IAgentDelegate> agentDelegateProvider,
            IServiceProvider<BTDataLifecycleManager> lifecycleManagerProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.kernel.custom.interceptors.CustomRuleApplier> customRuleApplierProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity.CustomActivityRuleApplier> customActivityRuleApplierProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.EUMRuleApplier> eumRuleApplierProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.async.correlation.AsyncCorrelationADDRepository> asyncCorrelationADDRepositoryProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.snapshot.nonboot.spi.ITransactionSnapshotService> snapshotServiceProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.bciengine.spi.IBCIEngineService> bciEngineProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.retransformation.BCIFixerService> bciFixerServiceProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.instrumentation.DynamicRulesManager> dynamicRulesManagerProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.kernel.spi.IConfigManager> configManagerProvider,
            IServiceProvider<com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager> schedulerManagerProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.AsyncInstrumentationStrategy> asyncInstrumentationStrategyProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.kernel.spi.IAgentProperties> agentPropertiesProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.async2.ETELatencyCorrelationDelegator> eteLatencyCorrDelegatorProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.async2.AsyncPayloadContextMap> asyncPayloadContextMapProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc.cache.SqlCacheHolder> sqlCacheHolderProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.ComponentMetricReporter> componentMetricReporterProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.TransactionMetricReporter> transactionMetricReporterProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.ApplicationMetricReporter> applicationMetricReporterProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml.TransactionConfigChannel> transactionConfigChannelProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.bciengine.spi.IAgentEventDataHandler> agentEventDataHandlerProvider,
            IServiceProvider<TranslationPlaceHolder> delegateContainerProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.bciengine.inline.template.InlineTemplateManager> inlineTemplateManagerProvider,
            IServiceProvider<TranslationPlaceHolder> entryPointDelegateContainerProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.jmxservice.IMBeanRegistrationManager> mBeanRegistrationManagerProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.kernel.config.IAgentDisableManager> agentDisableManagerProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.DevModeConfig> devModeConfigProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.BackendDataCache> backendDataCacheProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.kernel.controller.events.EventHandler> eventHandlerProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.kernel.nonboot.spi.IMetricHandler> metricHandlerProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.BTOverflowCounter> btOverflowCounterProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.BusinessTransactionRegistry> btRegistryProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.BTLogger> btLoggerProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.BTThresholdCalculator> btThresholdCalculatorProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.ErrorMonitor> errorMonitorProvider,
            IServiceProvider<ThreadLocalManager> threadLocalManagerProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.segment.SegmentManager> segmentManagerProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.AnalyticsConfigState> analyticsConfigStateProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.CurrentSegmentDataProcessorHelper> csdProcessorHelperProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.kernel.AgentEventChannel> agentEventChannelProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.ToggleNodePropertyHandler> toggleNodePropertyHandlerProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig.BackendDiscoveryConfiguration> backendDiscoveryConfigurationProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents.SocketEventManager> socketEventManagerProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.NewTransactionIdManager> idManagerProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.api.NewTransactionDelegate> transactionDelegateProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.api.ApiTransactionDelegate> apiTransactionDelegateProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.CrossAppMetricPropertyListener> crossAppMetricPropertyListenerProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints.ServiceEndpointRegistry> serviceEndpointRegistryProvider,
            IServiceProvider<com.alvirel.ee.util.selfmonitoring.AgentSelfMonitoringManager> agentSelfMonitoringManagerProvider,
            IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.OtelBridge> otelBridgeProvider)
        {
            // Arguments pass straight through in parameter order. Because two parameters share the
            // TranslationPlaceHolder provider type, reordering them here would swap the two
            // containers without any compile error.
            return new TransactionMonitoringService_Factory(
                agentDelegateProvider,
                lifecycleManagerProvider,
                customRuleApplierProvider,
                customActivityRuleApplierProvider,
                eumRuleApplierProvider,
                asyncCorrelationADDRepositoryProvider,
                snapshotServiceProvider,
                bciEngineProvider,
                bciFixerServiceProvider,
                dynamicRulesManagerProvider,
                configManagerProvider,
                schedulerManagerProvider,
                asyncInstrumentationStrategyProvider,
                agentPropertiesProvider,
                eteLatencyCorrDelegatorProvider,
                asyncPayloadContextMapProvider,
                sqlCacheHolderProvider,
                componentMetricReporterProvider,
                transactionMetricReporterProvider,
                applicationMetricReporterProvider,
                transactionConfigChannelProvider,
                agentEventDataHandlerProvider,
                delegateContainerProvider,
                inlineTemplateManagerProvider,
                entryPointDelegateContainerProvider,
                mBeanRegistrationManagerProvider,
                agentDisableManagerProvider,
                devModeConfigProvider,
                backendDataCacheProvider,
                eventHandlerProvider,
                metricHandlerProvider,
                btOverflowCounterProvider,
                btRegistryProvider,
                btLoggerProvider,
                btThresholdCalculatorProvider,
                errorMonitorProvider,
                threadLocalManagerProvider,
                segmentManagerProvider,
                analyticsConfigStateProvider,
                csdProcessorHelperProvider,
                agentEventChannelProvider,
                toggleNodePropertyHandlerProvider,
                backendDiscoveryConfigurationProvider,
                socketEventManagerProvider,
                idManagerProvider,
                transactionDelegateProvider,
                apiTransactionDelegateProvider,
                crossAppMetricPropertyListenerProvider,
                serviceEndpointRegistryProvider,
                agentSelfMonitoringManagerProvider,
                otelBridgeProvider
            );
        }
    }
}
