/*
 * Central metric service that exposes its collaborators: subscriber, time-skew handler, logger,
 * metric reporter and both factories. It also offers flags for test mode, metric data requests and
 * aggregation, and a maximum publish queue length. Registration works through two list methods
 * over AgentRawMetricData. Observer listeners can be added to or removed from the metric
 * aggregator, and shutdown ends the service.
 */
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.agent.commonservices.timeskewhandling.spi;
using AlviRel.Log;
using AlviRel.Utils.Wrappers;
using System.Collections.Generic;
namespace com.alvirel.ee.agent.commonservices.metricgeneration
{
    public interface IMetricGenerationService
    {
        IMetricSubscriber getSubscriber();

        IControllerTimeSkewHandler getSkewHandler();

        ILogger getLogger();

        int getMaxPublishQueueLength();

        bool isMetricDataRequest();

        IMetricReporterFactory getMetricReporterFactory();

        void setMetricSubscriber(IMetricSubscriber subscriber);

        bool isTestMode();

        void setTestMode(bool testMode);

        IMetricAggregatorFactory getMetricAggregatorFactory();

        MetricReporter getMetricReporter();

        bool isBlockMetricDataAggregation();

        bool isMetricDataAggregation();

        /// <summary>
        /// Takes an IList&lt;AgentRawMetricData&gt;, the type separateUnregisteredMetrics returns,
        /// so that method's result can be passed straight in.
        /// </summary>
        IList<AgentRawMetricData> registerMetrics(IList<AgentRawMetricData> verifiedUnregisteredMetrics);

        /// <summary>
        /// Takes a whole MetricsForTimeslice and the metrics already registered, and returns a list
        /// of AgentRawMetricData.
        /// </summary>
        IList<AgentRawMetricData> separateUnregisteredMetrics(MetricsForTimeslice metricsForTimeslice, IList<AgentRawMetricData> registeredMetrics);

        void addObserverForMetricAggregator(Observer listener);

        void removeObserverForMetricAggregator(Observer listener);

        void shutdown();
    }
}
