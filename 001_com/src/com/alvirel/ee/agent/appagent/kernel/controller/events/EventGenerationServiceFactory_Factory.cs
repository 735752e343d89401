/*
 * Supplies EventGenerationServiceFactory objects to dagger by holding three providers: the
 * scheduler manager, the configuration channel and the config manager. Get resolves the three in
 * that order and builds a new EventGenerationServiceFactory from them on every call. create is a
 * static shortcut to the constructor that returns the result typed as Factory.
 */
using dagger.@internal;
namespace com.alvirel.ee.agent.appagent.kernel.controller.events
{
    public sealed class EventGenerationServiceFactory_Factory : Factory<EventGenerationServiceFactory>, AlviRel.Common.IServiceProvider<EventGenerationServiceFactory>
    {
        /// <summary>
        /// References are stored unchecked; a null provider only fails, with a
        /// NullReferenceException, when Get calls it.
        /// </summary>
        private readonly AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager> schedulerManagerProvider;
        private readonly AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.kernel.spi.IConfigurationChannel> channelProvider;
        private readonly AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.kernel.spi.IConfigManager> configManagerProvider;

        public EventGenerationServiceFactory_Factory(
            AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager> schedulerManagerProvider,
            AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.kernel.spi.IConfigurationChannel> channelProvider,
            AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.kernel.spi.IConfigManager> configManagerProvider)
        {
            this.schedulerManagerProvider = schedulerManagerProvider;
            this.channelProvider = channelProvider;
            this.configManagerProvider = configManagerProvider;
        }

        /// <summary>
        /// Each call yields a fresh EventGenerationServiceFactory. EventHandler gets its event
        /// generation service from such an object, so two Get calls give two separate factories.
        /// </summary>
        public EventGenerationServiceFactory Get()
        {
            return new EventGenerationServiceFactory(
                schedulerManagerProvider.Get(),
                channelProvider.Get(),
                configManagerProvider.Get());
        }

        public static Factory<EventGenerationServiceFactory> create(
            AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager> schedulerManagerProvider,
            AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.kernel.spi.IConfigurationChannel> channelProvider,
            AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.kernel.spi.IConfigManager> configManagerProvider)
        {
            return new EventGenerationServiceFactory_Factory(
                schedulerManagerProvider,
                channelProvider,
                configManagerProvider);
        }
    }
}
