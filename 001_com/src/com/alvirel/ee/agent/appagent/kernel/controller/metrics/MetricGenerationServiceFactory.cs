/*
 * Builds and wires the app agent's metric pipeline in its constructor. It creates the aggregator
 * factory with the allowed metric limit, an AppAgentMetricSender, and a MetricGenerationService
 * that uses the sender as its subscriber. The aggregator factory is registered on the
 * configuration channel, and the service listens to two kernel property keys. The factory
 * registers itself for config property changes, so the annotated setters can change the metric
 * limit and queue length after construction.
 */
using com.alvirel.ee.agent.appagent.kernel.config.acnp;
using com.alvirel.ee.agent.appagent.kernel.controller.events;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.commonservices.eventgeneration;
using com.alvirel.ee.agent.commonservices.metricgeneration;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation;
using com.alvirel.ee.agent.configuration.spi;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.system;
namespace com.alvirel.ee.agent.appagent.kernel.controller.metrics
{
    [NodePropertyListener(id="MetricGenerationServiceFactory")]
    public class MetricGenerationServiceFactory
    {
        private static AlviRel.Log.ILogger logger = new AlviRel.Log.LazyLogger("com.alvirel.METRICS.MetricHandler");

        /// <summary>
        /// Starting value of queueLength. The same atomic integer is handed to the service, so
        /// setMetricPublishQueueLength affects it without rebuilding anything.
        /// </summary>
        private const int DEFAULT_METRIC_QUEUE_LENGTH = 2;

        /// <summary>
        /// Used when the system property is absent, and as the node property's default.
        /// </summary>
        public const int DEFAULT_APP_AGENT_MAX_METRICS = 5000;

        /// <summary>
        /// Passed unchanged to MetricGenerationService as its aggregation frequency.
        /// </summary>
        private const int AGGREGATION_FREQUENCY = 60000;

        private readonly com.alvirel.ee.util.spi.IAgentAtomicInteger queueLength = new com.alvirel.ee.util.csspecific.atomic.AgentAtomicIntegerImpl(DEFAULT_METRIC_QUEUE_LENGTH);

        private readonly com.alvirel.ee.agent.commonservices.metricgeneration.MetricGenerationService metricGenerationService;

        private readonly com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.AppMetricAggregatorFactory appMetricAggFactory;

        /// <summary>
        /// The current limit, kept in step with appMetricAggFactory by setMaxMetricsAllowed.
        /// </summary>
        private int maxMetricsAllowed;

        public MetricGenerationServiceFactory(com.alvirel.ee.agent.appagent.kernel.spi.IConfigManager configManager, com.alvirel.ee.agent.appagent.kernel.controller.events.EventGenerationServiceFactory eventGenerationServiceFactory, com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager schedulerManager, com.alvirel.ee.agent.appagent.kernel.config.IAgentDisableManager agentDisableManager, com.alvirel.ee.agent.appagent.kernel.nonboot.spi.IAgentDelegate agentDelegate)
        {
            configManager.registerConfigPropertyChangeListener(this);
            com.alvirel.ee.agent.appagent.kernel.spi.IConfigurationChannel configChannel = configManager.getIConfigChannel();
            // The system property overrides the default of 5000 when it is present.
            maxMetricsAllowed = com.alvirel.ee.util.system.SystemUtilsTranslateable.getIntProperty("alvirel.agent.maxMetrics", DEFAULT_APP_AGENT_MAX_METRICS);
            EventGenerationService eventGenerationService = eventGenerationServiceFactory.getEventGenerationService();
            appMetricAggFactory = new com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.AppMetricAggregatorFactory(logger, eventGenerationService, maxMetricsAllowed);
            AppAgentMetricSender metricSender;
            logger.Info($"Initialized with maximum number of metrics allowed of {maxMetricsAllowed}");
            metricSender = new com.alvirel.ee.agent.appagent.kernel.controller.metrics.AppAgentMetricSender(configChannel, logger, configChannel.getControllerPort(), configChannel.getControllerHost(), eventGenerationService, appMetricAggFactory, agentDisableManager);
            // The same aggregator factory is registered twice on the channel: as an event listener
            // and as a metric aggregator factory.
            configChannel.addEventListener(appMetricAggFactory);
            configChannel.addMetricAggregatorFactory(appMetricAggFactory);
            // Receives the shared queueLength, the channel's skew handler and the agent type. The
            // aggregator factory is cast to its abstract base type.
            metricGenerationService = new com.alvirel.ee.agent.commonservices.metricgeneration.MetricGenerationService(queueLength, AGGREGATION_FREQUENCY, logger, configChannel.getSkewHandler(), agentDelegate.getAgentType(), (com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.AMetricAggregatorFactory)appMetricAggFactory, false, schedulerManager);
            metricGenerationService.setMetricSubscriber(metricSender);
            com.alvirel.ee.agent.appagent.kernel.config.KernelProperties.getKernelProperties().addListener("metric-data-request", metricGenerationService);
            com.alvirel.ee.agent.appagent.kernel.config.KernelProperties.getKernelProperties().addListener("metric-data-aggregation", metricGenerationService);
        }

        [NodeProperty(key="max-metrics-allowed", defaultValue=DEFAULT_APP_AGENT_MAX_METRICS, description="Maximum number of metrics allowed on agent")]
        public virtual void setMaxMetricsAllowed(int value)
        {
            // A negative value is ignored and leaves the limit as it is. Zero is accepted.
            if (value < 0)
            {
                logger.Info($"Maximum number of metrics allowed will not change from {maxMetricsAllowed}");
                return;
            }
            // Raising the limit logs a plain message. Lowering it or keeping it equal logs a note
            // that no new metrics register while the registered count exceeds the new value.
            if (value > maxMetricsAllowed)
            {
                logger.Info($"Maximum number of metrics allowed has been updated from {maxMetricsAllowed} to {value}");
            }
            else
            {
                logger.Info($"Maximum number of metrics allowed has been updated from {maxMetricsAllowed} to {value}. Please note if number of metrics registered is greater than the new value, no new metrics will be registered.");
            }
            maxMetricsAllowed = value;
            // Pushes the new limit to the aggregator factory, where it takes effect.
            appMetricAggFactory.setMaxMetricsAllowed(maxMetricsAllowed);
        }

        [NodeProperty(key="max-metric-queue-length", defaultValue=DEFAULT_METRIC_QUEUE_LENGTH, description="Maximum time to hold a MetricTimeslice before discarding")]
        public virtual void setMetricPublishQueueLength(int value)
        {
            // The value is stored without any range check.
            queueLength.set(value);
        }

        public virtual com.alvirel.ee.agent.commonservices.metricgeneration.MetricGenerationService getMetricGenerationService()
        {
            return metricGenerationService;
        }
    }
}
