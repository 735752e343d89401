/*
 * Contract for the metric pipeline's central service, which hands out its collaborators:
 * subscriber, skew handler, logger, reporter and aggregator factories, and reporter. getSubscriber
 * is paired with setMetricSubscriber and isTestMode with setTestMode. The aggregator factory also
 * implements IMetricReporterFactory, so one object can serve both getters. Aggregator observers
 * are added and removed in pairs, and shutdown ends the service.
 */
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.agent.commonservices.timeskewhandling.spi;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.spi;
using System.Collections.Generic;

using ILogger = AlviRel.Log.ILogger;


namespace com.alvirel.ee.agent.commonservices.metricgeneration
{
    using IMetricListener = com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot.IMetricListener;
	using ControllerTimeSkewSnapshot = com.alvirel.ee.agent.commonservices.timeskewhandling.spi.ControllerTimeSkewSnapshot;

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
		/// Takes unregistered metrics and returns a list of the same type;
		/// IMetricSubscriber.registerMetrics also needs an aggregator factory, which
		/// getMetricAggregatorFactory can supply.
		/// </summary>
		IList<AgentRawMetricData> registerMetrics(IList<AgentRawMetricData> verifiedUnregisteredMetrics);

		/// <summary>
		/// Its result type matches registerMetrics' parameter, so the output can be passed straight
		/// on.
		/// </summary>
		IList<AgentRawMetricData> separateUnregisteredMetrics(MetricsForTimeslice metricsForTimeslice, IList<AgentRawMetricData> registeredMetrics);

		void addObserverForMetricAggregator(Observer listener);

		void removeObserverForMetricAggregator(Observer listener);

        void shutdown();
    }

}
