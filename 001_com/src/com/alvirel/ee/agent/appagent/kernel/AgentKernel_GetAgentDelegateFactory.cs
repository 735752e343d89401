/*
 * Exposes the IAgentDelegate returned by AgentKernel.getAgentDelegate as a provider, so injection
 * code can obtain it without calling the kernel directly.
 */
using AlviRel.Common;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using dagger.@internal;
using System;

namespace com.alvirel.ee.agent.appagent.kernel
{
    public sealed class AgentKernel_GetAgentDelegateFactory : global::dagger.@internal.Factory<IAgentDelegate>, IServiceProvider<IAgentDelegate>
    {
        private readonly AgentKernel module;

        public AgentKernel_GetAgentDelegateFactory(AgentKernel module)
        {
            this.module = module;
        }

        /// <summary>
        /// Asks the kernel on every call and passes the result through Preconditions.checkNotNull,
        /// which fails with the quoted message if the kernel returns null.
        /// </summary>
        public IAgentDelegate Get()
        {
            return Preconditions.checkNotNull(module.getAgentDelegate(), "Cannot return null from a non-@Nullable @Provides method");
        }

        public static global::dagger.@internal.Factory<IAgentDelegate> create(AgentKernel module)
        {
            return new AgentKernel_GetAgentDelegateFactory(module);
        }
    }
}
