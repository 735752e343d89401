/*
 * Builds ObjectRegistry instances for the dependency graph from nine providers, one for each
 * ObjectRegistry constructor argument. The constructor only stores the providers, so nothing is
 * resolved until Get runs. Each Get call asks every provider for its value at that moment and
 * passes the results straight into a new ObjectRegistry. Whether two registries share a dependency
 * therefore depends on what each provider returns. The static create wraps the same nine providers
 * in a new factory.
 */
using AlviRel.Common;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.kernel.controller.events;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.add;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics;
using com.alvirel.ee.agent.configuration.spi;
using dagger.@internal;
using System;


namespace com.alvirel.ee.agent.appagent.services.objectmonitor.memory {
    public sealed class ObjectRegistry_Factory : Factory<ObjectRegistry>, IServiceProvider<ObjectRegistry> {
        /// <summary>
        /// Providers are held instead of their values so that resolution happens on each Get call,
        /// not at wiring time.
        /// </summary>
        private readonly IServiceProvider<IConfigurationChannel> configChannelProvider;
        private readonly IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider;
        private readonly IServiceProvider<IBCIEngineService> bciEngineProvider;
        private readonly IServiceProvider<AgentKernel> agentKernelProvider;
        private readonly IServiceProvider<EventGenerationServiceFactory> eventFactoryProvider;
        private readonly IServiceProvider<Instrumentation> instrumentationProvider;
        private readonly IServiceProvider<LeakManager> leakManagerProvider;
        private readonly IServiceProvider<ADDRegistrationChannel> channelProvider;
        private readonly IServiceProvider<ApplicationMetricReporter> metricReporterProvider;

        /// <summary>
        /// Stores each provider as given with no null checks. A null provider therefore fails only
        /// when Get dereferences it, not here.
        /// </summary>
        public ObjectRegistry_Factory(IServiceProvider<IConfigurationChannel> configChannelProvider, IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider, IServiceProvider<IBCIEngineService> bciEngineProvider, IServiceProvider<AgentKernel> agentKernelProvider, IServiceProvider<EventGenerationServiceFactory> eventFactoryProvider, IServiceProvider<Instrumentation> instrumentationProvider, IServiceProvider<LeakManager> leakManagerProvider, IServiceProvider<ADDRegistrationChannel> channelProvider, IServiceProvider<ApplicationMetricReporter> metricReporterProvider) :base() {
            this.configChannelProvider = configChannelProvider;
            this.schedulerManagerProvider = schedulerManagerProvider;
            this.bciEngineProvider = bciEngineProvider;
            this.agentKernelProvider = agentKernelProvider;
            this.eventFactoryProvider = eventFactoryProvider;
            this.instrumentationProvider = instrumentationProvider;
            this.leakManagerProvider = leakManagerProvider;
            this.channelProvider = channelProvider;
            this.metricReporterProvider = metricReporterProvider;
        }
        /// <summary>
        /// Argument order mirrors the ObjectRegistry constructor parameters. Adding a dependency
        /// means a new field, constructor parameter, create parameter and argument here, each in
        /// the same position.
        /// </summary>
        public new ObjectRegistry Get() => new ObjectRegistry(configChannelProvider.Get(), schedulerManagerProvider.Get(), bciEngineProvider.Get(), agentKernelProvider.Get(), eventFactoryProvider.Get(), instrumentationProvider.Get(), leakManagerProvider.Get(), channelProvider.Get(), metricReporterProvider.Get());

        /// <summary>
        /// Forwards the providers unchanged to the constructor and returns the factory typed as
        /// Factory&lt;ObjectRegistry&gt;.
        /// </summary>
        public static Factory<ObjectRegistry> create(IServiceProvider<IConfigurationChannel> configChannelProvider, IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider, IServiceProvider<IBCIEngineService> bciEngineProvider, IServiceProvider<AgentKernel> agentKernelProvider, IServiceProvider<EventGenerationServiceFactory> eventFactoryProvider, IServiceProvider<Instrumentation> instrumentationProvider, IServiceProvider<LeakManager> leakManagerProvider, IServiceProvider<ADDRegistrationChannel> channelProvider, IServiceProvider<ApplicationMetricReporter> metricReporterProvider) => new ObjectRegistry_Factory(configChannelProvider, schedulerManagerProvider, bciEngineProvider, agentKernelProvider, eventFactoryProvider, instrumentationProvider, leakManagerProvider, channelProvider, metricReporterProvider); 
    }
}
