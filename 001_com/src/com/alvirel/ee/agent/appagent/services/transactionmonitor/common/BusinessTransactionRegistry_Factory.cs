/*
 * Assembles a BusinessTransactionRegistry from fourteen providers plus a dagger members injector.
 * Get first resolves every provider in argument order and calls the fourteen-argument constructor.
 * It then passes the finished object through MembersInjectors.injectMembers, so injectable members
 * are filled only after construction, and the constructor cannot rely on them. Apart from its
 * readonly references the factory is stateless and can build more than one registry. Whether those
 * registries share dependencies is decided by how the providers are scoped.
 */
using AlviRel.Common;

using com.alvirel.ee.agent.appagent.kernel.controller.events;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.federation;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config.businesstransaction;
using com.alvirel.ee.agent.configuration.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    public sealed class BusinessTransactionRegistry_Factory : dagger.@internal.Factory<BusinessTransactionRegistry>, IServiceProvider<BusinessTransactionRegistry>
    {
        /// <summary>
        /// Applied after the constructor. Under dagger, this is how members marked for injection on
        /// BusinessTransactionRegistry get their values. The same instance is then returned to the
        /// caller.
        /// </summary>
        private readonly dagger.MembersInjector<BusinessTransactionRegistry> businessTransactionRegistryMembersInjector;
        private readonly IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider;
        private readonly IServiceProvider<IConfigManager> configManagerProvider;
        private readonly IServiceProvider<IMetricHandler> metricHandlerProvider;
        private readonly IServiceProvider<IAgentDelegate> agentDelegateProvider;
        /// <summary>
        /// Supplies the EventHandler passed fifth to the constructor, right after the agent
        /// delegate.
        /// </summary>
        private readonly IServiceProvider<EventHandler> eventServiceProvider;
        private readonly IServiceProvider<BTLogger> btLoggerProvider;
        private readonly IServiceProvider<ExitCallRegistry> exitCallRegistryProvider;
        /// <summary>
        /// The registry receives the backend and metadata registration delegates directly and also
        /// receives a BTRegistrationChannel, whose factory takes the same two delegate types.
        /// Whether the registry and the channel hold the same delegate instances depends on how
        /// those providers are scoped.
        /// </summary>
        private readonly IServiceProvider<BackendRegistrationDelegate> backendRegistrationDelegateProvider;
        private readonly IServiceProvider<FederationMetadataRegistrationDelegate> metadataRegistrationDelegateProvider;
        private readonly IServiceProvider<BTRegistrationChannel> btRegistrationChannelProvider;
        /// <summary>
        /// The overflow counter, threshold calculator, config update handler and percentile method
        /// property are the last four constructor arguments, in this field order.
        /// </summary>
        private readonly IServiceProvider<BTOverflowCounter> counterProvider;
        private readonly IServiceProvider<BTThresholdCalculator> thresholdCalculatorProvider;
        private readonly IServiceProvider<BTConfigUpdateHandler> btConfigUpdateHandlerProvider;
        private readonly IServiceProvider<PercentileMethodProperty> percentileMethodPropertyProvider;

        /// <summary>
        /// Stores references only. No provider is called here, so the factory can be built before
        /// any dependency is available.
        /// </summary>
        public BusinessTransactionRegistry_Factory(dagger.MembersInjector<BusinessTransactionRegistry> businessTransactionRegistryMembersInjector, IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider, IServiceProvider<IConfigManager> configManagerProvider, IServiceProvider<IMetricHandler> metricHandlerProvider, IServiceProvider<IAgentDelegate> agentDelegateProvider, IServiceProvider<EventHandler> eventServiceProvider, IServiceProvider<BTLogger> btLoggerProvider, IServiceProvider<ExitCallRegistry> exitCallRegistryProvider, IServiceProvider<BackendRegistrationDelegate> backendRegistrationDelegateProvider, IServiceProvider<FederationMetadataRegistrationDelegate> metadataRegistrationDelegateProvider, IServiceProvider<BTRegistrationChannel> btRegistrationChannelProvider, IServiceProvider<BTOverflowCounter> counterProvider, IServiceProvider<BTThresholdCalculator> thresholdCalculatorProvider, IServiceProvider<BTConfigUpdateHandler> btConfigUpdateHandlerProvider, IServiceProvider<PercentileMethodProperty> percentileMethodPropertyProvider)
        {
            this.businessTransactionRegistryMembersInjector = businessTransactionRegistryMembersInjector;
            this.schedulerManagerProvider = schedulerManagerProvider;
            this.configManagerProvider = configManagerProvider;
            this.metricHandlerProvider = metricHandlerProvider;
            this.agentDelegateProvider = agentDelegateProvider;
            this.eventServiceProvider = eventServiceProvider;
            this.btLoggerProvider = btLoggerProvider;
            this.exitCallRegistryProvider = exitCallRegistryProvider;
            this.backendRegistrationDelegateProvider = backendRegistrationDelegateProvider;
            this.metadataRegistrationDelegateProvider = metadataRegistrationDelegateProvider;
            this.btRegistrationChannelProvider = btRegistrationChannelProvider;
            this.counterProvider = counterProvider;
            this.thresholdCalculatorProvider = thresholdCalculatorProvider;
            this.btConfigUpdateHandlerProvider = btConfigUpdateHandlerProvider;
            this.percentileMethodPropertyProvider = percentileMethodPropertyProvider;
        }

        public BusinessTransactionRegistry Get()
        {
            // Order of the fourteen Get calls, left to right: scheduler manager, config manager,
            // metric handler, agent delegate, event handler, logger, exit call registry, backend
            // delegate, metadata delegate, registration channel, overflow counter, threshold
            // calculator, config update handler, percentile property. All of them run before the
            // constructor. If any provider throws, no registry is built and the members injector
            // is never called.
            return dagger.@internal.MembersInjectors.injectMembers<BusinessTransactionRegistry>(businessTransactionRegistryMembersInjector, new BusinessTransactionRegistry(schedulerManagerProvider.Get(), configManagerProvider.Get(), metricHandlerProvider.Get(), agentDelegateProvider.Get(), eventServiceProvider.Get(), btLoggerProvider.Get(), exitCallRegistryProvider.Get(), backendRegistrationDelegateProvider.Get(), metadataRegistrationDelegateProvider.Get(), btRegistrationChannelProvider.Get(), counterProvider.Get(), thresholdCalculatorProvider.Get(), btConfigUpdateHandlerProvider.Get(), percentileMethodPropertyProvider.Get()));
        }

        /// <summary>
        /// Passes every argument through in constructor order. Adding a dependency therefore means
        /// changing the fields, the constructor, create and Get together, keeping the same position
        /// in each.
        /// </summary>
        public static dagger.@internal.Factory<BusinessTransactionRegistry> create(dagger.MembersInjector<BusinessTransactionRegistry> businessTransactionRegistryMembersInjector, IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider, IServiceProvider<IConfigManager> configManagerProvider, IServiceProvider<IMetricHandler> metricHandlerProvider, IServiceProvider<IAgentDelegate> agentDelegateProvider, IServiceProvider<EventHandler> eventServiceProvider, IServiceProvider<BTLogger> btLoggerProvider, IServiceProvider<ExitCallRegistry> exitCallRegistryProvider, IServiceProvider<BackendRegistrationDelegate> backendRegistrationDelegateProvider, IServiceProvider<FederationMetadataRegistrationDelegate> metadataRegistrationDelegateProvider, IServiceProvider<BTRegistrationChannel> btRegistrationChannelProvider, IServiceProvider<BTOverflowCounter> counterProvider, IServiceProvider<BTThresholdCalculator> thresholdCalculatorProvider, IServiceProvider<BTConfigUpdateHandler> btConfigUpdateHandlerProvider, IServiceProvider<PercentileMethodProperty> percentileMethodPropertyProvider)
        {
            return new BusinessTransactionRegistry_Factory(businessTransactionRegistryMembersInjector, schedulerManagerProvider, configManagerProvider, metricHandlerProvider, agentDelegateProvider, eventServiceProvider, btLoggerProvider, exitCallRegistryProvider, backendRegistrationDelegateProvider, metadataRegistrationDelegateProvider, btRegistrationChannelProvider, counterProvider, thresholdCalculatorProvider, btConfigUpdateHandlerProvider, percentileMethodPropertyProvider);
        }
    }
}
