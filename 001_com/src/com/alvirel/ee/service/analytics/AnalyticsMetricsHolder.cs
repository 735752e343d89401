/*
 * Creates and feeds the agent's analytics self-monitoring metrics. The constructor takes an
 * IMetricHandler and at once asks its aggregator factory for eight aggregators, all identified
 * under an "Agent" category with an "Analytics" link. Sent, failed and dropped message counts use
 * summing aggregators, latency uses an averaging one, and queue depth, sink writer count and
 * collector count use observation aggregators. The public report methods pass each value to the
 * matching aggregator and skip any aggregator that was never created.
 */
using AlviRel.Log;

using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.metrics.boot;

namespace com.alvirel.ee.service.analytics
{

    public class AnalyticsMetricsHolder
    {

        /// <summary>
        /// ANALYTICS_CATEGORY is the link added under the "Agent" category node; the other
        /// constants name the individual metrics beneath it.
        /// </summary>
        protected internal const string ANALYTICS_CATEGORY = "Analytics";
        protected internal const string MSG_SENT = "Messages Sent";
        protected internal const string MSG_LATENCY = "Message Latency (ms)";
        protected internal const string MSG_SEND_ERROR = "Message Send Errors";
        protected internal const string MSG_DROPPED_QUEUE_FULL = "Messages Dropped Since Input Queue Full";
        protected internal const string MSG_DROPPED_SIZE_EXCEEDED = "Messages Dropped Since Size Exceeded";
        protected internal const string MSG_PENDING_IN_QUEUE = "Pending Messages In Queue";
        protected internal const string NUM_SINK_WRITERS = "Sink Writers Count";
        protected internal const string NUM_COLLECTORS_IN_USE = "Collector Objects Count";
        private static readonly ILogger logger = new LazyLogger("com.alvirel.analytics.AnalyticsMetricsHolder");
        /// <summary>
        /// Used only during construction to obtain the reporter factory.
        /// </summary>
        private readonly IMetricHandler metricHandler;

        /// <summary>
        /// Each field is volatile and stays null when creation stopped before reaching it, which
        /// every report method checks for.
        /// </summary>
        private volatile IMetricAggregator msgSentAggregator;
        private volatile IMetricAggregator msgLatencyAggregator;
        private volatile IMetricAggregator msgSendErrorAggregator;
        private volatile IMetricAggregator msgQueueFullAggregator;
        private volatile IMetricAggregator msgSizeExceededAggregator;
        private volatile IMetricAggregator pendingMsgInQueueAggregator;
        private volatile IMetricAggregator sinkWriterCountAggregator;
        private volatile IMetricAggregator analyticsCollectorsInUseAggregator;

        public AnalyticsMetricsHolder(IMetricHandler metricHandler)
        {
            this.metricHandler = metricHandler;
            initAnalyticsMetricAggregators();
        }

        private void initAnalyticsMetricAggregators()
        {
            // Aggregators are created in a fixed order, so if either caught exception is raised
            // part way, those already assigned stay usable, the rest stay null, and construction
            // still completes with only a warning logged.
            try
            {
                // All eight metrics share this one category path, so they are identified under the
                // same Agent then Analytics prefix.
                CategoryNav categoryNav = new CategoryNav("Agent");
                categoryNav.addMetricLink(ANALYTICS_CATEGORY);

                IMetricReporterFactory reporterFactory = metricHandler.getAggregatorFactory();
                msgSentAggregator = createSumMetricAggregator(MSG_SENT, categoryNav, reporterFactory);
                msgLatencyAggregator = createAvgMetricAggregator(MSG_LATENCY, categoryNav, reporterFactory);
                msgSendErrorAggregator = createSumMetricAggregator(MSG_SEND_ERROR, categoryNav, reporterFactory);
                msgQueueFullAggregator = createSumMetricAggregator(MSG_DROPPED_QUEUE_FULL, categoryNav, reporterFactory);
                msgSizeExceededAggregator = createSumMetricAggregator(MSG_DROPPED_SIZE_EXCEEDED, categoryNav, reporterFactory);
                pendingMsgInQueueAggregator = createObsMetricAggregator(MSG_PENDING_IN_QUEUE, categoryNav, reporterFactory);
                sinkWriterCountAggregator = createObsMetricAggregator(NUM_SINK_WRITERS, categoryNav, reporterFactory);
                analyticsCollectorsInUseAggregator = createObsMetricAggregator(NUM_COLLECTORS_IN_USE, categoryNav, reporterFactory);
                logger.Info("Created Analytics metric aggregators");
            }
            catch (MetricReporterTypeMismatchException me)
            {
                logger.Warn(me, "Error creating Analytics metric aggregators");
            }
            catch (MetricOverflowException mo)
            {
                logger.Warn(mo, "Metric overflow, error creating Analytics metric aggregators");
            }
        }

        /// <summary>
        /// Identifies the counter by category path plus name and requests AVERAGE aggregation and
        /// time rollup with INDIVIDUAL cluster rollup; only message latency uses it.
        /// </summary>
        private IMetricAggregator createAvgMetricAggregator(string metricName,
                                                            CategoryNav metricPrefix, 
                                                            IMetricReporterFactory reporterFactory)
        {
            AgentRawMetricIdentifier metricIdentifier = new AgentRawMetricIdentifier(
                                          new PerformanceCounter(metricPrefix, metricName).getStringRepresentation(), 
                                          MetricAggregatorType.AVERAGE,
                                          MetricTimeRollupType.AVERAGE,
                                          MetricClusterRollupType.INDIVIDUAL,
                                          MetricHoleHandlingType.REGULAR_COUNTER);
            return reporterFactory.safeGetAggregator(metricIdentifier);
        }

        /// <summary>
        /// Same identifier scheme with SUM aggregation and time rollup and COLLECTIVE cluster
        /// rollup, used for the sent, send error and both dropped counts, so callers pass counts to
        /// be added up.
        /// </summary>
        private IMetricAggregator createSumMetricAggregator(string metricName, 
                                                            CategoryNav metricPrefix, 
                                                            IMetricReporterFactory reporterFactory)
        {
             AgentRawMetricIdentifier metricIdentifier = new AgentRawMetricIdentifier(
                                           new PerformanceCounter(metricPrefix, metricName).getStringRepresentation(), 
                                           MetricAggregatorType.SUM,
                                           MetricTimeRollupType.SUM,
                                           MetricClusterRollupType.COLLECTIVE,
                                           MetricHoleHandlingType.REGULAR_COUNTER);
            return reporterFactory.safeGetAggregator(metricIdentifier);
        }

        /// <summary>
        /// Same scheme with OBSERVATION aggregation and CURRENT time rollup, used for the three
        /// level metrics where callers report the present value.
        /// </summary>
        private IMetricAggregator createObsMetricAggregator(string metricName, 
                                                            CategoryNav metricPrefix, 
                                                            IMetricReporterFactory reporterFactory)
        {
            AgentRawMetricIdentifier metricIdentifier = new AgentRawMetricIdentifier(
                                          new PerformanceCounter(metricPrefix, metricName).getStringRepresentation(),
                                          MetricAggregatorType.OBSERVATION,
                                          MetricTimeRollupType.CURRENT,
                                          MetricClusterRollupType.INDIVIDUAL,
                                          MetricHoleHandlingType.REGULAR_COUNTER);
            return reporterFactory.safeGetAggregator(metricIdentifier);
        }

        /// <summary>
        /// Forwards only when the aggregator exists, so reports made after a failed initialization
        /// are dropped instead of throwing.
        /// </summary>
        public virtual void reportMsgSent(long count)
        {
            if (msgSentAggregator != null)
                msgSentAggregator.report(count);
            
        }

        /// <summary>
        /// Feeds the averaging aggregator, so pass one latency sample in milliseconds per call.
        /// </summary>
        public virtual void reportMsgLatency(long latency)
        {
            if (msgLatencyAggregator != null)
                msgLatencyAggregator.report(latency);
            
        }

        public virtual void reportMsgSendError(long count)
        {
            if (msgSendErrorAggregator != null)
                msgSendErrorAggregator.report(count);
            
        }

        /// <summary>
        /// Feeds a summing aggregator, so pass how many messages were dropped since the previous
        /// report.
        /// </summary>
        public virtual void reportMsgDroppedQueueFull(long count)
        {
            if (msgQueueFullAggregator != null)
                msgQueueFullAggregator.report(count);
            
        }

        public virtual void reportMsgDroppedSizeExceeded(long count)
        {
            if (msgSizeExceededAggregator != null)
                msgSizeExceededAggregator.report(count);
            
        }

        /// <summary>
        /// Feeds an observation aggregator, so pass the current queue size rather than a change.
        /// </summary>
        public virtual void reportMsgPendingInQueue(int count)
        {
            if (pendingMsgInQueueAggregator != null)
                pendingMsgInQueueAggregator.report(count);
            
        }

        public virtual void reportSinkWritersCount(int count)
        {
            if (sinkWriterCountAggregator != null)
                sinkWriterCountAggregator.report(count);
            
        }

        public virtual void reportAnalyticsCollectorsCount(int count)
        {
            if (analyticsCollectorsInUseAggregator != null)
                analyticsCollectorsInUseAggregator.report(count);
            
        }

    }

}
