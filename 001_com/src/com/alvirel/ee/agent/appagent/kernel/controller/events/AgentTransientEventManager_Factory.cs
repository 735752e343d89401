/*
 * Builds AgentTransientEventManager objects for dagger's injection graph from six injected service
 * providers. The constructor or the static create method captures the providers once. Each call to
 * Get asks every provider for its value and passes the six results, in a fixed order, to a new
 * AgentTransientEventManager. The factory keeps only the provider references and never keeps a
 * manager, so every Get returns a distinct object.
 */
using dagger.@internal;
namespace com.alvirel.ee.agent.appagent.kernel.controller.events
{
    /// <summary>
    /// Typed as both a dagger Factory and an AlviRel IServiceProvider, so one instance can be
    /// passed wherever either interface is expected.
    /// </summary>
    public sealed class AgentTransientEventManager_Factory : Factory<AgentTransientEventManager>, AlviRel.Common.IServiceProvider<AgentTransientEventManager>
    {
        /// <summary>
        /// Providers are stored as given and never checked for null; a null provider only surfaces
        /// as a NullReferenceException when Get dereferences it.
        /// </summary>
        private readonly AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager> managerProvider;
        private readonly AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.kernel.controller.metrics.MetricHandler> metricHandlerProvider;
        private readonly AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.jmxservice.transientoperations.JMXTransientOperationsHandler> jmxTransientOperationsHandlerProvider;
        private readonly AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.kernel.spi.IConfigurationChannel> configurationChannelProvider;
        private readonly AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.transientoperations.TransientBTDiscoveryOperationsHandler> transientBTDiscoveryOperationsHandlerProvider;
        private readonly AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.transientoperations.LiveModeOperationsHandler> liveModeOperationsHandlerProvider;

        /// <summary>
        /// Only stores the six providers and resolves nothing, so dependency values are fetched on
        /// each Get rather than at construction.
        /// </summary>
        public AgentTransientEventManager_Factory(
            AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager> managerProvider,
            AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.kernel.controller.metrics.MetricHandler> metricHandlerProvider,
            AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.jmxservice.transientoperations.JMXTransientOperationsHandler> jmxTransientOperationsHandlerProvider,
            AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.kernel.spi.IConfigurationChannel> configurationChannelProvider,
            AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.transientoperations.TransientBTDiscoveryOperationsHandler> transientBTDiscoveryOperationsHandlerProvider,
            AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.transientoperations.LiveModeOperationsHandler> liveModeOperationsHandlerProvider)
        {
            this.managerProvider = managerProvider;
            this.metricHandlerProvider = metricHandlerProvider;
            this.jmxTransientOperationsHandlerProvider = jmxTransientOperationsHandlerProvider;
            this.configurationChannelProvider = configurationChannelProvider;
            this.transientBTDiscoveryOperationsHandlerProvider = transientBTDiscoveryOperationsHandlerProvider;
            this.liveModeOperationsHandlerProvider = liveModeOperationsHandlerProvider;
        }

        /// <summary>
        /// Resolves the providers in this order: scheduler manager, metric handler, JMX handler,
        /// configuration channel, BT discovery handler, live mode handler. The order mirrors the
        /// manager's constructor parameters. Whether the dependencies are shared or new instances
        /// is decided by each provider, not here.
        /// </summary>
        public AgentTransientEventManager Get()
        {
            return new AgentTransientEventManager(
                managerProvider.Get(),
                metricHandlerProvider.Get(),
                jmxTransientOperationsHandlerProvider.Get(),
                configurationChannelProvider.Get(),
                transientBTDiscoveryOperationsHandlerProvider.Get(),
                liveModeOperationsHandlerProvider.Get());
        }

        /// <summary>
        /// Static entry point that wraps the providers in a new factory. It does the same as the
        /// constructor but returns the result typed as Factory, so callers depend only on that
        /// interface.
        /// </summary>
        public static Factory<AgentTransientEventManager> create(
            AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager> managerProvider,
            AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.kernel.controller.metrics.MetricHandler> metricHandlerProvider,
            AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.jmxservice.transientoperations.JMXTransientOperationsHandler> jmxTransientOperationsHandlerProvider,
            AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.kernel.spi.IConfigurationChannel> configurationChannelProvider,
            AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.transientoperations.TransientBTDiscoveryOperationsHandler> transientBTDiscoveryOperationsHandlerProvider,
            AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.transientoperations.LiveModeOperationsHandler> liveModeOperationsHandlerProvider)
        {
            return new AgentTransientEventManager_Factory(
                managerProvider,
                metricHandlerProvider,
                jmxTransientOperationsHandlerProvider,
                configurationChannelProvider,
                transientBTDiscoveryOperationsHandlerProvider,
                liveModeOperationsHandlerProvider);
        }
    }
}
