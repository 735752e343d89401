/*
 * Hands out the agent's services and components from one type-keyed dictionary guarded by a single
 * lock, so lookups and the one-time creation of the SecureApp service never interleave. On a miss,
 * GetAgentService builds that service from a metadata extractor, a communicator built from the
 * configuration, and system properties, then stores it so later calls get the same instance.
 * GetComponent and TryGetComponent only read the dictionary and create nothing.
 */
using System;
using System.Collections.Generic;
using AlviRel.Agent.Services;
using AlviRel.Agent.Services.Metadata;
using AlviRel.Agent.Services.SecureApp;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using ITransactionMonitor = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ITransactionMonitor;

namespace AlviRel.Agent
{
    /// <summary>
    /// The agent's services as LifetimeManager sets them on DotNetAgent.Services: the SecureApp
    /// service is made on first request, talking to the security server over the controller
    /// connection, and is held for the agent's lifetime.
    /// </summary>
    internal class AgentServiceManager : IAgentServiceManager
    {
        private readonly object _lock = new object();
        /// <summary>
        /// Services and components share this map, keyed by the exact requested type; only
        /// GetAgentService ever adds to it.
        /// </summary>
        private readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();

        public AgentServiceManager(IAgentConfiguration configuration)
        {
            // A null configuration fails construction at once rather than at the first service
            // creation.
            Configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
        }

        public IAgentConfiguration Configuration { get; }

        /// <summary>
        /// Read anew from the transaction monitoring service on every access, not cached here.
        /// </summary>
        public ITransactionMonitor TransactionMonitor => TransactionMonitoringService.getTransactionMonitor();

        public T GetAgentService<T>() where T : IAgentService
        {
            lock (_lock)
            {
                // Only ISecureAppService is built on a miss; for any other type missing from the
                // map, service stays null going into the cast below.
                if (!_services.TryGetValue(typeof(T), out object service) && typeof(T) == typeof(ISecureAppService))
                {
                    var metadata = (IMetadataExtractor<IServiceMetadata>)new AgentMetadataExtractor(Configuration, TransactionMonitor);
                    var communicator = new CaldenexCommunicator(new DefaultHttpCommunicatorFactory(Configuration), Configuration);
                    // Metadata is extracted once, at creation, and fixed into the service.
                    service = new SecAppService(communicator, metadata.TryGetMetadata(), new AgentSystemProperties());
                    _services[typeof(T)] = service;
                }
                return (T)service;
            }
        }

        public T GetComponent<T>() where T : IAgentComponent
        {
            // Gives default(T) when nothing is stored under T.
            TryGetComponent(out T component);
            return component;
        }

        public bool TryGetComponent<T>(out T component) where T : IAgentComponent
        {
            lock (_lock)
            {
                bool found = _services.TryGetValue(typeof(T), out object value);
                component = found ? (T)value : default(T);
                return found;
            }
        }
    }
}
