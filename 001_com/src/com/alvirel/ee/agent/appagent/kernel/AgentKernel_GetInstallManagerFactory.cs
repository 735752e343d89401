/*
 * Exposes the kernel's IAgentInstallManager as a Factory and provider, forwarding each request to
 * AgentKernel.getInstallManager.
 */
using AlviRel.Common;
using dagger.@internal;

namespace com.alvirel.ee.agent.appagent.kernel
{
    public sealed class AgentKernel_GetInstallManagerFactory : global::dagger.@internal.Factory<IAgentInstallManager>, IServiceProvider<IAgentInstallManager>
    {
        private readonly AgentKernel module;

        public AgentKernel_GetInstallManagerFactory(AgentKernel module)
        {
            this.module = module;
        }

        /// <summary>
        /// Forwards on every call; Preconditions.checkNotNull turns a null install manager into a
        /// failure carrying the quoted message.
        /// </summary>
        public IAgentInstallManager Get()
        {
            return Preconditions.checkNotNull(module.getInstallManager(), "Cannot return null from a non-@Nullable @Provides method");
        }

        public static global::dagger.@internal.Factory<IAgentInstallManager> create(AgentKernel module)
        {
            return new AgentKernel_GetInstallManagerFactory(module);
        }
    }
}
