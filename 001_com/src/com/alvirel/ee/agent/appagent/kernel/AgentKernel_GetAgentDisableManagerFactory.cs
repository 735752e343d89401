/*
 * Adapts AgentKernel.getAgentDisableManager into a Factory and provider of IAgentDisableManager
 * for the injection graph.
 */
using AlviRel.Common;
using com.alvirel.ee.agent.appagent.kernel.config;
using dagger.@internal;
using System;

namespace com.alvirel.ee.agent.appagent.kernel
{
    public sealed class AgentKernel_GetAgentDisableManagerFactory : global::dagger.@internal.Factory<IAgentDisableManager>, IServiceProvider<IAgentDisableManager>
    {
        private readonly AgentKernel module;

        public AgentKernel_GetAgentDisableManagerFactory(AgentKernel module)
        {
            this.module = module;
        }

        /// <summary>
        /// Whether the same manager comes back each time depends on the kernel; this method caches
        /// nothing and rejects a null result through Preconditions.checkNotNull.
        /// </summary>
        public IAgentDisableManager Get()
        {
            return Preconditions.checkNotNull(module.getAgentDisableManager(), "Cannot return null from a non-@Nullable @Provides method");
        }

        /// <summary>
        /// Static entry point equivalent to the constructor, typed as the Factory interface.
        /// </summary>
        public static global::dagger.@internal.Factory<IAgentDisableManager> create(AgentKernel module)
        {
            return new AgentKernel_GetAgentDisableManagerFactory(module);
        }
    }
}
