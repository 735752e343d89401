using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.debug.api
{
    /// <summary>
    /// Listener for metric debug events.
    /// </summary>
    public interface MetricListener: DoNotObfuscate
    {
        /// <summary>
        /// Notify listeners when a metric registration has been sent.
        /// </summary>
        /// <param name="node">node that sent the metrics</param>
        /// <param name="data">The data that was sent in the registration</param>
        void onMetricRegistration(Node node, ADMap<string, RawMetricValue> data);

        /// <summary>
        /// Notify listeners when a metric registration failure has occurred.
        /// </summary>
        /// <param name="node">node that failed to send the metrics</param>
        /// <param name="metricData">the data that failed registration </param>
        void onMetricRegistrationFailure(Node node, ADMap<string, RawMetricValue> metricData);

        /// <summary>
        /// Notify listeners when metric data has been sent to the controller.
        /// </summary>
        /// <param name="node">node that sent the metrics</param>
        /// <param name="data">the data that was sent</param>
        void onMetricSent(Node node, ADMap<string, RawMetricValue> data);

        /// <summary>
        /// Notify listeners when a metric send failure has occurred.
        /// </summary>
        /// <param name="node">node that failed to send the metrics</param>
        /// <param name="data">the data part that was not sent to the Controller</param>
        void onMetricSendFailure(Node node, ADMap<string, RawMetricValue> data);

        /// <summary>
        /// Notify listeners when metrics are dropped because the metric publisher can't send fast enough.
        /// </summary>
        /// <param name="node">node that has dropped the metric</param>
        /// <param name="data">the metric data that was removed</param>
        void onMetricDropped(Node node, ADMap<string, RawMetricValue> data);

        /// <summary>
        /// Notify listeners of metrics that were not registered with the Controller.
        /// </summary>
        /// <param name="node">node that failed to publish</param>
        /// <param name="names">The list of metric names that could not be published</param>
        void onInvalidMetrics(Node node, ADHashSet<string> names);
    }
}
