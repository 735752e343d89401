/*
 * Makes the kernel's IAgentRESTRequestFactory injectable; the doubled Factory in the class name
 * reflects wrapping a getter that itself returns a request factory.
 */
using AlviRel.Common;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using dagger.@internal;
using System;

namespace com.alvirel.ee.agent.appagent.kernel
{
    public sealed class AgentKernel_GetAgentRESTRequestFactoryFactory : global::dagger.@internal.Factory<IAgentRESTRequestFactory>, IServiceProvider<IAgentRESTRequestFactory>
    {
        private readonly AgentKernel module;

        public AgentKernel_GetAgentRESTRequestFactoryFactory(AgentKernel module)
        {
            this.module = module;
        }

        /// <summary>
        /// Calls getAgentRESTRequestFactory afresh on each request and guards the result with
        /// Preconditions.checkNotNull, so dependents never receive null.
        /// </summary>
        public IAgentRESTRequestFactory Get()
        {
            return Preconditions.checkNotNull(module.getAgentRESTRequestFactory(), "Cannot return null from a non-@Nullable @Provides method");
        }

        public static global::dagger.@internal.Factory<IAgentRESTRequestFactory> create(AgentKernel module)
        {
            return new AgentKernel_GetAgentRESTRequestFactoryFactory(module);
        }
    }
}
