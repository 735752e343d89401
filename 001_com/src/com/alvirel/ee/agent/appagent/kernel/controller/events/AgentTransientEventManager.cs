/*
 * Routes transient operation sessions that the controller piggybacks on REST responses to handlers
 * chosen by session type. The constructor builds the metric-stream and log-stream handlers and
 * fills a session-type map with them and the injected handlers. It then gives that map to a
 * TransientEventChannel and, only after that, registers itself with the REST request factory. From
 * then on, each response carrying sessions is forwarded to the channel, and lookups by session
 * type read the same map the channel received.
 */
using System.Collections.Generic;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.controller.metrics;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.jmxservice.transientoperations;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.transientoperations;
using com.alvirel.ee.agent.appagent.services.transientchannel.logs;
using com.alvirel.ee.agent.appagent.services.transientchannel.metrics;
using com.alvirel.ee.agent.commonservices;
using com.alvirel.ee.agent.commonservices.transientoperations;
using com.alvirel.ee.agent.configuration.spi;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.events;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.agent.appagent.kernel.controller.events
{
    public class AgentTransientEventManagerHelper
    {
        [AlviRel.Common.Translation.JavaNotImplemented]
        public static void registerJMXOperationHandlers(ADMap<TransientOperationConstants.SESSION_TYPE?, ITransientSessionOperationsHandler> handlers, ITransientSessionOperationsHandler jmxHandle)
        {
        }

        [AlviRel.Common.Translation.JavaNotImplemented]
        public static void registerLiveModeOperationHandlers(ADMap<TransientOperationConstants.SESSION_TYPE?, ITransientSessionOperationsHandler> handlers, LiveModeOperationsHandler liveModeHandle)
        {
        }
    }

    public class AgentTransientEventManager : IResponsePiggyBackObjectHandler
    {
        private static readonly ILogger logger = new LazyLogger("com.alvirel.transientevent.AgentTransientEventManager");

        private readonly JMXTransientOperationsHandler jmxTransientOperationsHandler;

        private readonly IConfigurationChannel configurationChannel;

        private readonly ITransientEventChannel eventChannel;

        private readonly IAgentScheduledExecutorService globalScheduler;

        private readonly LogStreamOperationsHandler logStreamOperationsHandler;

        private readonly TransientBTDiscoveryOperationsHandler transientBTDiscoveryOperationsHandler;

        private readonly MetricStreamOperationsHandler metricStreamOperationsHandler;
        
        private readonly LiveModeOperationsHandler transientLiveModeOperationsHandler;

        /// <summary>
        /// Filled during construction. The same map instance is handed to the TransientEventChannel
        /// and read by getOperationsHandler.
        /// </summary>
        private ADMap<TransientOperationConstants.SESSION_TYPE?, ITransientSessionOperationsHandler> handlers;

        public AgentTransientEventManager(IAgentSchedulerManager manager, MetricHandler metricHandler,
            JMXTransientOperationsHandler jmxTransientOperationsHandler, IConfigurationChannel configurationChannel,
            TransientBTDiscoveryOperationsHandler transientBTDiscoveryOperationsHandler,
            LiveModeOperationsHandler liveModeOperationsHandler)
        {
            globalScheduler = manager.getAgentGlobalScheduler();
            this.configurationChannel = configurationChannel;
            this.jmxTransientOperationsHandler = jmxTransientOperationsHandler;
            this.transientBTDiscoveryOperationsHandler = transientBTDiscoveryOperationsHandler;
            transientLiveModeOperationsHandler = liveModeOperationsHandler;
           
            // Both stream handlers must exist before registerOperationHandlers runs, otherwise
            // null values would be stored under METRIC_STREAM and LOGS.
            metricStreamOperationsHandler = new MetricStreamOperationsHandler(
                this.configurationChannel.getSkewHandler(), globalScheduler,
                metricHandler.getMetricService().getMetricAggregatorFactory());
            logStreamOperationsHandler = new LogStreamOperationsHandler(globalScheduler);
           

            // Must come before the channel is created, because the channel receives the handlers
            // map and that map is still null until this call creates it.
            registerOperationHandlers();
            eventChannel = new TransientEventChannel(logger,
                configurationChannel.getSkewHandler(), handlers,
                configurationChannel, manager.getTransientEventChannelScheduler());
            // Registering as the last step means a piggyback callback can only reach this instance
            // once eventChannel has been assigned.
            AgentRestRequestFactory.getAgentRESTRequestFactory().registerResponsePiggyBackObjectHandler(this);
        }

        private void registerOperationHandlers()
        {
            // The null check makes a repeated call reuse the existing map. The initial capacity of
            // 1 is only a starting size and the map grows as entries are added.
            if (handlers == null)
            {
                handlers = new ADHashMap<TransientOperationConstants.SESSION_TYPE?, ITransientSessionOperationsHandler>(1);
            }
            AgentTransientEventManagerHelper.registerJMXOperationHandlers(handlers, jmxTransientOperationsHandler);
            // These three handlers are stored directly under their keys, and a later put for the
            // same key would replace the earlier handler.
            handlers.put(TransientOperationConstants.SESSION_TYPE.BT_DISCOVERY, transientBTDiscoveryOperationsHandler);
            AgentTransientEventManagerHelper.registerLiveModeOperationHandlers(handlers, transientLiveModeOperationsHandler);
            handlers.put(TransientOperationConstants.SESSION_TYPE.METRIC_STREAM, metricStreamOperationsHandler);
            handlers.put(TransientOperationConstants.SESSION_TYPE.LOGS, logStreamOperationsHandler);
       }

        public virtual void handleResponsePiggyBackObject(ResponsePiggyBackObject responsePiggyBackObject)
        {
            // A null or empty session list is ignored, so the channel is only invoked with at
            // least one event. The cast requires eventChannel to implement the language-specific
            // interface, otherwise an InvalidCastException is thrown.
            IList<TransientEventData> eventList = responsePiggyBackObject.getTransientOperationSessions();
            if (eventList != null && eventList.Count > 0)
                ((com.alvirel.ee.agent.commonservices.transientoperations.ITransientEventChannelLanguageSpecific) eventChannel).handleOperations< com.alvirel.ee.events.TransientEventData>(eventList);
        }

        public virtual TransientBTDiscoveryOperationsHandler getTransientBTDiscoveryOperationsHandler()
        {
            // Returns null when nothing non-null is stored under BT_DISCOVERY, for example when
            // the constructor received null, since casting null succeeds.
            return (TransientBTDiscoveryOperationsHandler) getOperationsHandler(TransientOperationConstants.SESSION_TYPE.BT_DISCOVERY);
        }

        public virtual ITransientSessionOperationsHandler getOperationsHandler(TransientOperationConstants.SESSION_TYPE
        ? sessionType)
        {
            // Returns whatever the map holds for the key, which is null for a type that was never
            // registered.
            return handlers.get(sessionType);
        }
    }
}
