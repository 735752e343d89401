/*
 * Picks a synchronous or asynchronous background reporter when constructed and registers it with
 * AMetricAggregator. It then passes any async-all-metrics setting on to AMetricAggregator, and
 * later flushes the reporter's caches when asked.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    using AlviRel.Log;
    using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation;
    using com.alvirel.ee.util.stringop;
    using com.alvirel.ee.util.system;

    public class MetricAggregatorBackgroundTaskHandler
    {
        private const string SYNC_METRIC_AGGREGATOR_PROP_NAME = "alvirel.background.transaction.reporter.sync";

        private IMetricAggregatorBackgroundTask backgroundReporter;

        public MetricAggregatorBackgroundTaskHandler()
        {
            // The system property takes precedence, and the monitoring service's setting is read
            // only when that property is absent.
            string prop = SystemUtils.getProperty(SYNC_METRIC_AGGREGATOR_PROP_NAME);
            bool useSyncReporter = true;
            if (prop != null)
            {
                useSyncReporter = StringOperations.safeParseBoolean(prop, true);
            }
            else
            {
                useSyncReporter = TransactionMonitoringService.getSyncMetricAggregator();
            }

            if (useSyncReporter)
            {
                backgroundReporter = new BackgroundTransactionDataReporterSync();
            }
            else
            {
                backgroundReporter = new BackgroundTransactionDataReporter();
            }

            // The chosen reporter is handed to AMetricAggregator through a static setter rather
            // than kept only in this instance.
            AMetricAggregator.setMetricAggregatorBackgroundTask(backgroundReporter);

            string asyncProperties = TransactionMonitoringService.getAsyncAllMetrics();
            if (asyncProperties != null)
            {
                try
                {
                    AMetricAggregator.setMetricAsync(asyncProperties);
                }
                catch (System.ArgumentException)
                {
                    logger.Error($"Invalid value for {"async-all-metrics"} node property: {asyncProperties}");
                }
            }
        }

        public virtual void flushBackgroundMetricAggregators()
        {
            if (backgroundReporter != null)
            {
                // Flushing is delegated entirely to whichever reporter the constructor selected.
                backgroundReporter.flushAllCaches();
            }
        }

        private static ILogger logger = new LazyLogger("com.alvirel.tm.MetricAggregatorBackgroundTaskHandler");

    }
}
