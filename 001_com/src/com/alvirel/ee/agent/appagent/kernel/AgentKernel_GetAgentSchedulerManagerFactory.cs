/*
 * Publishes the kernel's IAgentSchedulerManager through a provider; because it implements
 * IServiceProvider<IAgentSchedulerManager>, it can be passed to AgentEventChannel_Factory as that
 * factory's input.
 */
using AlviRel.Common;
using com.alvirel.ee.agent.configuration.spi;
using dagger.@internal;
using System;

namespace com.alvirel.ee.agent.appagent.kernel
{
    public sealed class AgentKernel_GetAgentSchedulerManagerFactory : global::dagger.@internal.Factory<IAgentSchedulerManager>, IServiceProvider<IAgentSchedulerManager>
    {
        private readonly AgentKernel module;

        public AgentKernel_GetAgentSchedulerManagerFactory(AgentKernel module)
        {
            this.module = module;
        }

        /// <summary>
        /// Each call asks the kernel again and fails via Preconditions.checkNotNull with the quoted
        /// message if the kernel yields null.
        /// </summary>
        public IAgentSchedulerManager Get()
        {
            return Preconditions.checkNotNull(module.getAgentSchedulerManager(), "Cannot return null from a non-@Nullable @Provides method");
        }

        public static global::dagger.@internal.Factory<IAgentSchedulerManager> create(AgentKernel module)
        {
            return new AgentKernel_GetAgentSchedulerManagerFactory(module);
        }
    }
}
