/*
 * Forwards custom metrics and events from the public agent APIs to the agent's metric and event
 * handlers, and attaches custom data to the current business transaction. The three shortcut
 * metric methods add a fixed name prefix, while the general reportMetric overloads and
 * publishEvent first turn their string arguments into controller enums through EnumHelper.
 * LifeCycleManager hands out one instance as the SDK metric publisher, the event publisher and the
 * IMetricAndEventReporter.
 */
using com.alvirel.apm.appagent.api;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.dtoconvert;
using com.alvirel.ee.util.enums;


namespace com.alvirel.ee.agent.appagent.kernel
{
    public class MetricAndEventReporter : com.alvirel.apm.appagent.api.IMetricAndEventReporter, com.alvirel.agent.api.MetricPublisher, com.alvirel.agent.api.EventPublisher
    {
        /// <summary>
        /// Example: reportSumMetric with name Orders and value 3 reports value 3 under Custom
        /// Metrics|Orders.
        /// </summary>
        private const string CUSTOM_METRIC_PREFIX = "Custom Metrics|";
        private IMetricHandler metricHandler;
        private IEventHandler eventHandler;

        /// <summary>
        /// Takes the concrete handler classes but stores them as interfaces; nothing here checks
        /// them for null.
        /// </summary>
        public MetricAndEventReporter(com.alvirel.ee.agent.appagent.kernel.controller.metrics.MetricHandler metricHandler, com.alvirel.ee.agent.appagent.kernel.controller.events.EventHandler eventHandler)
        {
            this.metricHandler = metricHandler;
            this.eventHandler = eventHandler;
        }

        public virtual void reportAverageMetric(string metricName, long metricValue)
        {
            this.metricHandler.reportAverageMetric(CUSTOM_METRIC_PREFIX + metricName, metricValue);
        }

        public virtual void reportSumMetric(string metricName, long metricValue)
        {
            this.metricHandler.reportSumMetric(CUSTOM_METRIC_PREFIX + metricName, metricValue);
        }

        public virtual void reportObservedMetric(string metricName, long metricValue)
        {
            this.metricHandler.reportObservationMetric(CUSTOM_METRIC_PREFIX + metricName, metricValue);
        }

        /// <summary>
        /// Unlike the three shortcut methods, the name is forwarded without the custom prefix, so
        /// callers supply the full path; each string is converted to its enum type before the
        /// handler call.
        /// </summary>
        public virtual void reportMetric(string metricName, long metricValue, string aggregationType, string timeRollupType, string clusterRollupType)
        {
            var metricType = EnumHelper.getEnum<MetricAggregatorType>(typeof(MetricAggregatorType), aggregationType);
            var metricTimeRollupType = EnumHelper.getEnum<com.alvirel.ee.controller.api.constants.MetricTimeRollupType>(typeof(com.alvirel.ee.controller.api.constants.MetricTimeRollupType), timeRollupType);
            var metricClusterRollupType = EnumHelper.getEnum<com.alvirel.ee.controller.api.constants.MetricClusterRollupType>(typeof(com.alvirel.ee.controller.api.constants.MetricClusterRollupType), clusterRollupType);
            this.metricHandler.reportMetric(metricName, metricValue, metricType, metricTimeRollupType, metricClusterRollupType);
        }

        /// <summary>
        /// Same conversions as the previous overload, additionally passing count, minimum and
        /// maximum through unchanged.
        /// </summary>
        public virtual void reportMetric(string metricName, long metricValue, long count, long minValue, long maxValue, string aggregationType, string timeRollupType, string clusterRollupType)
        {
            var metricType = EnumHelper.getEnum<MetricAggregatorType>(typeof(MetricAggregatorType), aggregationType);
            var metricTimeRollupType = EnumHelper.getEnum<com.alvirel.ee.controller.api.constants.MetricTimeRollupType>(typeof(com.alvirel.ee.controller.api.constants.MetricTimeRollupType), timeRollupType);
            var metricClusterRollupType = EnumHelper.getEnum<com.alvirel.ee.controller.api.constants.MetricClusterRollupType>(typeof(com.alvirel.ee.controller.api.constants.MetricClusterRollupType), clusterRollupType);
            this.metricHandler.reportMetric(metricName, metricValue, count, minValue, maxValue, metricType, metricTimeRollupType, metricClusterRollupType);
        }

        /// <summary>
        /// The error and info event methods pass their arguments straight through, with no prefix
        /// or conversion.
        /// </summary>
        public virtual void publishErrorEvent(string summaryMessage, ADMap<string, string> details, bool critical)
        {
            this.eventHandler.publishErrorEvent(summaryMessage, details, critical);
        }

        public virtual void publishErrorEvent(string summaryMessage, ADMap<string, string> details, string subType, bool critical)
        {
            this.eventHandler.publishErrorEvent(summaryMessage, details, subType, critical);
        }

        public virtual void publishInfoEvent(string summaryMessage, ADMap<string, string> details)
        {
            this.eventHandler.publishInfoEvent(summaryMessage, details);
        }

        public virtual void publishInfoEvent(string summaryMessage, ADMap<string, string> details, string subType)
        {
            this.eventHandler.publishInfoEvent(summaryMessage, details, subType);
        }

        public virtual void publishEvent(string eventSummary, string severity, string eventType, ADMap<string, string> details)
        {
            // Severity and event type strings become the controller enums the event handler takes.
            var notificationSeverity = EnumHelper.getEnum<com.alvirel.ee.controller.api.constants.NotificationSeverity>(typeof(com.alvirel.ee.controller.api.constants.NotificationSeverity), severity);
            var e = EnumHelper.getEnum<com.alvirel.ee.controller.api.constants.EventType>(typeof(com.alvirel.ee.controller.api.constants.EventType), eventType);
            this.eventHandler.publishEvent(eventSummary, notificationSeverity, e, details);
        }


        /// <summary>
        /// Returns false when there is no current transaction, so the data is dropped rather than
        /// queued.
        /// </summary>
        public virtual bool addSnapshotData(string key, object value, ADHashSet<com.alvirel.apm.appagent.api.DataScope> dataScopes)
        {
            var currBtTxnContext = TransactionMonitoringService.getTransactionMonitor().getBTContext().getCurrentTransaction();
            if (currBtTxnContext != null)
            {
                // The data is skipped only when snapshots are off for this transaction and
                // SNAPSHOTS is the sole requested scope. Example: scopes {SNAPSHOTS} with
                // snapshots off returns false, while a set holding SNAPSHOTS and any other scope
                // still goes through.
                if (!((false == currBtTxnContext.isSnapshotEnabled() && dataScopes.Count == 1 && dataScopes.contains(com.alvirel.apm.appagent.api.DataScope.SNAPSHOTS))))
                {
                    // Whenever snapshots or analytics are uploaded, also upload to the other.
                    // If both are on, upload to both...
                    bool addedToSnapshot = currBtTxnContext.addCustomSnapshotData(key, value, dataScopes);
                    // Both adds run before the results are combined, so the analytics add is
                    // attempted even when the snapshot add succeeds; the result is true if either
                    // accepted the data.
                    bool addedToAnalytics = currBtTxnContext.addCustomAnalyticsData(key, value, dataScopes);
                    return addedToSnapshot || addedToAnalytics;
                }
            }
            return false;
        }
    }
}
