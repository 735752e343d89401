/*
 * Builds ATEPConstructorArgs objects for the dagger-style injection graph. The constructor only
 * stores four providers. Each Get call asks every provider for one value and passes the four
 * values to the ATEPConstructorArgs constructor, so no dependency is resolved until Get runs.
 * Whether two Get calls share dependency instances is decided by the providers, not by this
 * factory. The static create method builds the factory and returns it typed as its dagger Factory
 * interface.
 */
using AlviRel.Common;

using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.tracing;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.topk;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    public sealed class ATEPConstructorArgs_Factory : dagger.@internal.Factory<ATEPConstructorArgs>, IServiceProvider<ATEPConstructorArgs>
    {
        /// <summary>
        /// The four provider fields are set once in the constructor and never replaced, so every
        /// object this factory builds comes from the same sources.
        /// </summary>
        private readonly IServiceProvider<TransactionMonitoringService> tmsProvider;
        private readonly IServiceProvider<IAgentProperties> agentPropertiesProvider;
        private readonly IServiceProvider<TopBackendsProcessor> topBackendsProcessorProvider;
        private readonly IServiceProvider<TraceContextConfiguration> traceContextConfigurationProvider;

        public ATEPConstructorArgs_Factory(IServiceProvider<TransactionMonitoringService> tmsProvider, IServiceProvider<IAgentProperties> agentPropertiesProvider, IServiceProvider<TopBackendsProcessor> topBackendsProcessorProvider, IServiceProvider<TraceContextConfiguration> traceContextConfigurationProvider)
        {
            this.tmsProvider = tmsProvider;
            this.agentPropertiesProvider = agentPropertiesProvider;
            this.topBackendsProcessorProvider = topBackendsProcessorProvider;
            this.traceContextConfigurationProvider = traceContextConfigurationProvider;
        }

        public ATEPConstructorArgs Get()
        {
            // C# evaluates arguments left to right, so the providers are queried in field order:
            // monitoring service, agent properties, top backends processor, trace context
            // configuration.
            return new ATEPConstructorArgs(tmsProvider.Get(), agentPropertiesProvider.Get(), topBackendsProcessorProvider.Get(), traceContextConfigurationProvider.Get());
        }

        public static dagger.@internal.Factory<ATEPConstructorArgs> create(IServiceProvider<TransactionMonitoringService> tmsProvider, IServiceProvider<IAgentProperties> agentPropertiesProvider, IServiceProvider<TopBackendsProcessor> topBackendsProcessorProvider, IServiceProvider<TraceContextConfiguration> traceContextConfigurationProvider)
        {
            return new ATEPConstructorArgs_Factory(tmsProvider, agentPropertiesProvider, topBackendsProcessorProvider, traceContextConfigurationProvider);
        }
    }
}
