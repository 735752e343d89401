/*
 * Turns AgentKernel.getConfigurationChannel into an injectable IConfigurationChannel provider,
 * following the same module-getter pattern as the other kernel factories.
 */
using AlviRel.Common;
using com.alvirel.ee.agent.appagent.kernel.spi;
using dagger.@internal;
using System;

namespace com.alvirel.ee.agent.appagent.kernel
{
    public sealed class AgentKernel_GetConfigurationChannelFactory : global::dagger.@internal.Factory<IConfigurationChannel>, IServiceProvider<IConfigurationChannel>
    {
        private readonly AgentKernel module;

        public AgentKernel_GetConfigurationChannelFactory(AgentKernel module)
        {
            this.module = module;
        }

        /// <summary>
        /// No caching happens here, so repeated Get calls return whatever the kernel returns each
        /// time, provided it is not null; Preconditions.checkNotNull enforces that.
        /// </summary>
        public IConfigurationChannel Get()
        {
            return Preconditions.checkNotNull(module.getConfigurationChannel(), "Cannot return null from a non-@Nullable @Provides method");
        }

        public static global::dagger.@internal.Factory<IConfigurationChannel> create(AgentKernel module)
        {
            return new AgentKernel_GetConfigurationChannelFactory(module);
        }
    }
}
