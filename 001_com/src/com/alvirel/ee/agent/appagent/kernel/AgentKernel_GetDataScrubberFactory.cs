/*
 * Provides the kernel's SensitiveDataScrubber to dependents by forwarding to
 * AgentKernel.getDataScrubber.
 */
using AlviRel.Common;
using com.alvirel.ee.agent.util.scrub;
using dagger.@internal;
using System;

namespace com.alvirel.ee.agent.appagent.kernel
{
    public sealed class AgentKernel_GetDataScrubberFactory : global::dagger.@internal.Factory<SensitiveDataScrubber>, IServiceProvider<SensitiveDataScrubber>
    {
        private readonly AgentKernel module;

        public AgentKernel_GetDataScrubberFactory(AgentKernel module)
        {
            this.module = module;
        }

        /// <summary>
        /// Unlike the interface-typed factories, this yields the concrete SensitiveDataScrubber
        /// type; the null check with its quoted message still applies to the kernel's result.
        /// </summary>
        public SensitiveDataScrubber Get()
        {
            return Preconditions.checkNotNull(module.getDataScrubber(), "Cannot return null from a non-@Nullable @Provides method");
        }

        public static global::dagger.@internal.Factory<SensitiveDataScrubber> create(AgentKernel module)
        {
            return new AgentKernel_GetDataScrubberFactory(module);
        }
    }
}
