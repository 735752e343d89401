/*
 * One object serves three metadata extractor interfaces. Transaction and web request metadata are
 * new wrappers around the shared transaction monitor, built on every call. Service metadata is
 * built once in the constructor from the agent configuration and reused on every call.
 */
using System;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using ITransactionMonitor = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ITransactionMonitor;

namespace AlviRel.Agent.Services.Metadata
{
    /// <summary>
    /// The interfaces are implemented explicitly, so a caller must hold one of the interface types
    /// to choose which TryGetMetadata runs.
    /// </summary>
    public class AgentMetadataExtractor : IMetadataExtractor<ITransactionMetadata>,
        IAgentComponent,
        IMetadataExtractor<IWebRequestMetadata>,
        IMetadataExtractor<IServiceMetadata>
    {
        private readonly ITransactionMonitor _transactionMonitor;
        private readonly IServiceMetadata _serviceMetadata;

        public AgentMetadataExtractor(IAgentConfiguration agentConfiguration, ITransactionMonitor transactionMonitor)
        {
            // The configuration is checked here even though it is not stored, because it is only
            // passed on to ServiceMetadata.
            if (agentConfiguration == null)
                throw new ArgumentNullException(nameof(agentConfiguration));

            _transactionMonitor = transactionMonitor ?? throw new ArgumentNullException(nameof(transactionMonitor));
            _serviceMetadata = new ServiceMetadata(agentConfiguration);
        }

        ITransactionMetadata IMetadataExtractor<ITransactionMetadata>.TryGetMetadata()
        {
            // Nothing is cached here, so each call returns a separate wrapper over the same
            // monitor.
            return new TransactionMetadata(_transactionMonitor);
        }
        
        IWebRequestMetadata IMetadataExtractor<IWebRequestMetadata>.TryGetMetadata()
        {
            return new WebRequestMetadata(_transactionMonitor);
        }

        IServiceMetadata IMetadataExtractor<IServiceMetadata>.TryGetMetadata()
        {
            // Every call returns the same instance created in the constructor.
            return _serviceMetadata;
        }
    }

    public class ServiceMetadata : IServiceMetadata
    {
        private readonly IAgentConfiguration _agentConfiguration;

        public ServiceMetadata(IAgentConfiguration agentConfiguration)
        {
            _agentConfiguration = agentConfiguration ?? throw new ArgumentNullException(nameof(agentConfiguration));
        }

        /// <summary>
        /// These values are read from the configuration on each access rather than copied at
        /// construction.
        /// </summary>
        public string ApplicationName => _agentConfiguration.ApplicationName;

        public string NodeName=> _agentConfiguration.NodeName;

        public string TierName => _agentConfiguration.TierName;

        /// <summary>
        /// This is the file location of the assembly that defines DotNetAgent.
        /// </summary>
        public string ApplicationPath => typeof(DotNetAgent).Assembly.Location;
    }
}
