/*
 * Wraps AgentKernel.getConfigManager so IConfigManager can be requested from the injection graph
 * like any other provider.
 */
using AlviRel.Common;
using com.alvirel.ee.agent.appagent.kernel.spi;
using dagger.@internal;
using System;

namespace com.alvirel.ee.agent.appagent.kernel
{
    public sealed class AgentKernel_GetConfigManagerFactory : global::dagger.@internal.Factory<IConfigManager>, IServiceProvider<IConfigManager>
    {
        private readonly AgentKernel module;

        public AgentKernel_GetConfigManagerFactory(AgentKernel module)
        {
            this.module = module;
        }

        /// <summary>
        /// The result comes straight from the kernel on every call; a null return is stopped by
        /// Preconditions.checkNotNull rather than handed to callers.
        /// </summary>
        public IConfigManager Get()
        {
            return Preconditions.checkNotNull(module.getConfigManager(), "Cannot return null from a non-@Nullable @Provides method");
        }

        public static global::dagger.@internal.Factory<IConfigManager> create(AgentKernel module)
        {
            return new AgentKernel_GetConfigManagerFactory(module);
        }
    }
}
