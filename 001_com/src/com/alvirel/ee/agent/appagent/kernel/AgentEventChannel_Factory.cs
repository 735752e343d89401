/*
 * Builds AgentEventChannel instances for the dependency-injection graph, taking the scheduler
 * manager each channel needs from another provider.
 */
using AlviRel.Common;
using System;

namespace com.alvirel.ee.agent.appagent.kernel
{

    public sealed class AgentEventChannel_Factory : global::dagger.@internal.Factory<AgentEventChannel>, IServiceProvider<AgentEventChannel>
    {
        /// <summary>
        /// Consulted on each Get call rather than once at construction, so every channel receives
        /// whatever scheduler manager this provider hands out at that moment.
        /// </summary>
        private readonly IServiceProvider<com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager> schedulerManagerProvider;

        public AgentEventChannel_Factory(IServiceProvider<com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager> schedulerManagerProvider)
        {
            this.schedulerManagerProvider = schedulerManagerProvider;
        }

        /// <summary>
        /// Creates a new channel on every call; no instance is cached here.
        /// </summary>
        public AgentEventChannel Get()
        {
            return new AgentEventChannel(schedulerManagerProvider.Get());
        }

        public static global::dagger.@internal.Factory<AgentEventChannel> create(IServiceProvider<com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager> schedulerManagerProvider)
        {
            return new AgentEventChannel_Factory(schedulerManagerProvider);
        }
    }
}
