/*
 * Supplies the MBean registration manager through getMBeanRegistrationManager on a
 * LifeCycleManager module, feeding it the JMX service configuration and the agent scheduler
 * manager. Each Get obtains both inputs fresh from their providers, calls the module once and
 * rejects a null result through checkNotNull. Nothing is cached between calls.
 */
namespace com.alvirel.ee.agent.appagent.kernel
{
    using dagger;
    using dagger.@internal;
    using com.alvirel.ee.agent.appagent.services.jmxservice;
    using com.alvirel.ee.agent.configuration.spi;
    using AlviRel.Common;
    using static dagger.@internal.Preconditions;

    public sealed class LifeCycleManager_GetMBeanRegistrationManagerFactory : Factory<IMBeanRegistrationManager>, IServiceProvider<IMBeanRegistrationManager>
    {
        private readonly LifeCycleManager module;
        private readonly IServiceProvider<JMXServiceConfig> jmxServiceConfigProvider;
        private readonly IServiceProvider<IAgentSchedulerManager> agentSchedulerManagerProvider;
        public LifeCycleManager_GetMBeanRegistrationManagerFactory(LifeCycleManager module, IServiceProvider<JMXServiceConfig> jmxServiceConfigProvider, IServiceProvider<IAgentSchedulerManager> agentSchedulerManagerProvider)
        {
            this.module = module;
            this.jmxServiceConfigProvider = jmxServiceConfigProvider;
            this.agentSchedulerManagerProvider = agentSchedulerManagerProvider;
        }
        public IMBeanRegistrationManager Get()
        {
            // The configuration is fetched before the scheduler manager, because C# evaluates
            // arguments left to right. If a provider throws, the call stops before the module is
            // reached.
            return checkNotNull(module.getMBeanRegistrationManager(jmxServiceConfigProvider.Get(), agentSchedulerManagerProvider.Get()), "Cannot return null from a non-@Nullable @Provides method");
        }
        public static Factory<IMBeanRegistrationManager> create(LifeCycleManager module, IServiceProvider<JMXServiceConfig> jmxServiceConfigProvider, IServiceProvider<IAgentSchedulerManager> agentSchedulerManagerProvider)
        {
            return new LifeCycleManager_GetMBeanRegistrationManagerFactory(module, jmxServiceConfigProvider, agentSchedulerManagerProvider);
        }
    }
}
