/*
 * Dependency-injection factory that builds a MetricGenerationServiceFactory from five providers.
 * The providers are stored at construction and resolved only when Get is called. Each Get
 * therefore yields a new MetricGenerationServiceFactory built from whatever the providers return
 * at that moment. The static create method is a shorthand for the constructor that returns the
 * result typed as the factory interface.
 */
using AlviRel.Common;
using com.alvirel.ee.agent.appagent.kernel.config;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.agent.configuration.spi;
using com.alvirel.ee.agent.appagent.kernel.controller.events;
using dagger.@internal;

namespace com.alvirel.ee.agent.appagent.kernel.controller.metrics
{
    public sealed class MetricGenerationServiceFactory_Factory : Factory<MetricGenerationServiceFactory>, IServiceProvider<MetricGenerationServiceFactory>
    {
        /// <summary>
        /// Each provider is kept unresolved, and resolution is deferred until Get.
        /// </summary>
        private readonly IServiceProvider<IConfigManager> configManagerProvider;
        private readonly IServiceProvider<EventGenerationServiceFactory> eventGenerationServiceFactoryProvider;
        private readonly IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider;
        private readonly IServiceProvider<IAgentDisableManager> agentDisableManagerProvider;
        private readonly IServiceProvider<IAgentDelegate> agentDelegateProvider;

        public MetricGenerationServiceFactory_Factory(
            IServiceProvider<IConfigManager> configManagerProvider,
            IServiceProvider<EventGenerationServiceFactory> eventGenerationServiceFactoryProvider,
            IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider,
            IServiceProvider<IAgentDisableManager> agentDisableManagerProvider,
            IServiceProvider<IAgentDelegate> agentDelegateProvider)
        {
            this.configManagerProvider = configManagerProvider;
            this.eventGenerationServiceFactoryProvider = eventGenerationServiceFactoryProvider;
            this.schedulerManagerProvider = schedulerManagerProvider;
            this.agentDisableManagerProvider = agentDisableManagerProvider;
            this.agentDelegateProvider = agentDelegateProvider;
        }

        public MetricGenerationServiceFactory Get()
        {
            // Nothing is cached here, so every call constructs a new instance. The provider
            // results must stay in the order the MetricGenerationServiceFactory constructor
            // declares its parameters.
            return new MetricGenerationServiceFactory(
                this.configManagerProvider.Get(),
                this.eventGenerationServiceFactoryProvider.Get(),
                this.schedulerManagerProvider.Get(),
                this.agentDisableManagerProvider.Get(),
                this.agentDelegateProvider.Get());
        }

        /// <summary>
        /// Callers receive only the Factory&lt;MetricGenerationServiceFactory&gt; view of the new
        /// object.
        /// </summary>
        public static Factory<MetricGenerationServiceFactory> create(
            IServiceProvider<IConfigManager> configManagerProvider,
            IServiceProvider<EventGenerationServiceFactory> eventGenerationServiceFactoryProvider,
            IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider,
            IServiceProvider<IAgentDisableManager> agentDisableManagerProvider,
            IServiceProvider<IAgentDelegate> agentDelegateProvider)
        {
            return new MetricGenerationServiceFactory_Factory(
                configManagerProvider,
                eventGenerationServiceFactoryProvider,
                schedulerManagerProvider,
                agentDisableManagerProvider,
                agentDelegateProvider);
        }
    }
}
