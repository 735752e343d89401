/*
 * Builds DynamicServiceManager objects for the Dagger graph, taking the scheduler manager and the
 * config manager from two providers. Nothing is cached: each Get asks both providers again and
 * constructs a new manager. Any sharing of instances therefore depends on what the providers
 * themselves return.
 */
namespace com.alvirel.ee.agent.appagent.kernel
{
    using dagger.@internal;
    using com.alvirel.ee.agent.appagent.kernel.spi;
    using com.alvirel.ee.agent.configuration.spi;
    using AlviRel.Common;

    public sealed class DynamicServiceManager_Factory : Factory<DynamicServiceManager>, IServiceProvider<DynamicServiceManager>
    {
        private readonly IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider;
        private readonly IServiceProvider<IConfigManager> configManagerProvider;
        public DynamicServiceManager_Factory(IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider, IServiceProvider<IConfigManager> configManagerProvider)
        {
            this.schedulerManagerProvider = schedulerManagerProvider;
            this.configManagerProvider = configManagerProvider;
        }
        public DynamicServiceManager Get()
        {
            return new DynamicServiceManager(schedulerManagerProvider.Get(), configManagerProvider.Get());
        }
        /// <summary>
        /// Static entry point that does the same as the constructor but is typed as the Factory
        /// interface.
        /// </summary>
        public static Factory<DynamicServiceManager> create(IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider, IServiceProvider<IConfigManager> configManagerProvider)
        {
            return new DynamicServiceManager_Factory(schedulerManagerProvider, configManagerProvider);
        }
    }
}
