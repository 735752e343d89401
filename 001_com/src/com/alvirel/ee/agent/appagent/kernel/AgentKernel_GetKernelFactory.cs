/*
 * Provides the AgentKernel returned by the module's own getKernel method, so the kernel that
 * serves as the module can also be injected as a dependency.
 */
using AlviRel.Common;
using dagger.@internal;
using System;

namespace com.alvirel.ee.agent.appagent.kernel
{
    public sealed class AgentKernel_GetKernelFactory : global::dagger.@internal.Factory<AgentKernel>, IServiceProvider<AgentKernel>
    {
        private readonly AgentKernel module;

        public AgentKernel_GetKernelFactory(AgentKernel module)
        {
            this.module = module;
        }

        /// <summary>
        /// The result is whatever getKernel returns; a null is rejected through
        /// Preconditions.checkNotNull.
        /// </summary>
        public AgentKernel Get()
        {
            return Preconditions.checkNotNull(module.getKernel(), "Cannot return null from a non-@Nullable @Provides method");
        }

        public static global::dagger.@internal.Factory<AgentKernel> create(AgentKernel module)
        {
            return new AgentKernel_GetKernelFactory(module);
        }
    }
}
