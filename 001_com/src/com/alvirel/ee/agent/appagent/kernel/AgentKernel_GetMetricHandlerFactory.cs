/*
 * Builds the MetricHandler dependency by passing a MetricGenerationServiceFactory from its own
 * provider to AgentKernel.getMetricHandler; unlike the other kernel factories, it takes that
 * second input at creation.
 */
using AlviRel.Common;
using com.alvirel.ee.agent.appagent.kernel.controller.metrics;
using dagger.@internal;
using System;

namespace com.alvirel.ee.agent.appagent.kernel
{
    public sealed class AgentKernel_GetMetricHandlerFactory : global::dagger.@internal.Factory<MetricHandler>, IServiceProvider<MetricHandler>
    {
        private readonly AgentKernel module;
        /// <summary>
        /// Resolved inside Get, so the generation service factory is fetched each time a handler is
        /// requested rather than once here.
        /// </summary>
        private readonly IServiceProvider<MetricGenerationServiceFactory> metricGenerationServiceFactoryProvider;

        public AgentKernel_GetMetricHandlerFactory(AgentKernel module, IServiceProvider<MetricGenerationServiceFactory> metricGenerationServiceFactoryProvider)
        {
            this.module = module;
            this.metricGenerationServiceFactoryProvider = metricGenerationServiceFactoryProvider;
        }

        /// <summary>
        /// Order per call: fetch the generation service factory, pass it to the kernel, then
        /// null-check the handler the kernel returns.
        /// </summary>
        public MetricHandler Get()
        {
            return Preconditions.checkNotNull(module.getMetricHandler(metricGenerationServiceFactoryProvider.Get()), "Cannot return null from a non-@Nullable @Provides method");
        }

        public static global::dagger.@internal.Factory<MetricHandler> create(AgentKernel module, IServiceProvider<MetricGenerationServiceFactory> metricGenerationServiceFactoryProvider)
        {
            return new AgentKernel_GetMetricHandlerFactory(module, metricGenerationServiceFactoryProvider);
        }
    }
}
