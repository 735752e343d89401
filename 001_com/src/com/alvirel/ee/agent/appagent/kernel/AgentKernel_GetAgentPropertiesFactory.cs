/*
 * Supplies the kernel's IAgentProperties to dependents by wrapping AgentKernel.getAgentProperties
 * in a provider.
 */
using AlviRel.Common;
using com.alvirel.ee.agent.appagent.kernel.spi;
using dagger.@internal;
using System;

namespace com.alvirel.ee.agent.appagent.kernel
{
    public sealed class AgentKernel_GetAgentPropertiesFactory : global::dagger.@internal.Factory<IAgentProperties>, IServiceProvider<IAgentProperties>
    {
        /// <summary>
        /// Module whose getAgentProperties method backs every Get call on this factory.
        /// </summary>
        private readonly AgentKernel module;

        public AgentKernel_GetAgentPropertiesFactory(AgentKernel module)
        {
            this.module = module;
        }

        /// <summary>
        /// A null from the kernel is not passed on: Preconditions.checkNotNull rejects it with the
        /// quoted message.
        /// </summary>
        public IAgentProperties Get()
        {
            return Preconditions.checkNotNull(module.getAgentProperties(), "Cannot return null from a non-@Nullable @Provides method");
        }

        public static global::dagger.@internal.Factory<IAgentProperties> create(AgentKernel module)
        {
            return new AgentKernel_GetAgentPropertiesFactory(module);
        }
    }
}
