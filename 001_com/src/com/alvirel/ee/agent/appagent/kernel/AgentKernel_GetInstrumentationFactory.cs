/*
 * Lets dependents receive the Instrumentation object returned by AgentKernel.getInstrumentation.
 */
using AlviRel.Common;
using AlviRel.Utils.Wrappers;
using dagger.@internal;
using System;

namespace com.alvirel.ee.agent.appagent.kernel
{
    public sealed class AgentKernel_GetInstrumentationFactory : global::dagger.@internal.Factory<Instrumentation>, IServiceProvider<Instrumentation>
    {
        private readonly AgentKernel module;

        public AgentKernel_GetInstrumentationFactory(AgentKernel module)
        {
            this.module = module;
        }

        /// <summary>
        /// The kernel is asked again on each call; a null Instrumentation is rejected by
        /// Preconditions.checkNotNull with the quoted message instead of being returned.
        /// </summary>
        public Instrumentation Get()
        {
            return Preconditions.checkNotNull(module.getInstrumentation(), "Cannot return null from a non-@Nullable @Provides method");
        }

        public static global::dagger.@internal.Factory<Instrumentation> create(AgentKernel module)
        {
            return new AgentKernel_GetInstrumentationFactory(module);
        }
    }
}
