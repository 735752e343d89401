using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.agent.debug.spi;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.debug
{
    /// <summary>
    /// Turns metric outcomes into debug events published for the Controller. Registration and
    /// registration failure take per-metric lists of raw data, invalid metrics take only a set of
    /// names, and drop, send and send-failure events take the whole batch for one time slice. A
    /// send failure and a drop therefore report an entire time slice, not individual metrics.
    /// </summary>
    internal interface IAgentDebugEventSender : IAgentDebugEventSenderBase
    {
        /// <summary>
        /// Creates metric registration failed events and publishes to a channel that the Controller can read from.
        /// </summary>
        /// <param name="unregisteredMetrics">the list of raw metrics that failed registration</param>
        void sendMetricRegistrationFailedEvent(IList<AgentRawMetricData> unregisteredMetrics);

        /// <summary>
        /// Creates an invalid metric debug event and publish it to a channel that the Controller can write to.
        /// </summary>
        /// <param name="invalidMetrics">A set of invalid metrics that could not be published</param>
        void sendInvalidMetricsEvent(ADHashSet<string> invalidMetrics);

        /// <summary>
        /// Creates metric registration events and publishes to a channel that the Controller can read from.
        /// </summary>
        /// <param name="registeredMetrics">the list of raw metrics that were registered</param>
        void sendMetricRegistrationEvent(IList<AgentRawMetricData> registeredMetrics);

        /// <summary>
        /// Creates a drop event for metrics for a time slice and publishes to a channel that the Controller can read from.
        /// </summary>
        /// <param name="removed">The metrics being dropped for the time slice.</param>
        void sendMetricDebugEventDropped(MetricsForTimeslice removed);

        /// <summary>
        /// Creates metric sent failure event for metrics for a time slice and publishes to a channel that the Controller can read from.
        /// </summary>
        /// <param name="metrics">The metrics being dropped for the time slice.</param>
        void sendMetricSendFailureEvent(MetricsForTimeslice metrics);

        /// <summary>
        /// Creates metric sent event for metrics for a time slice and publishes to a channel that the Controller can read from.
        /// </summary>
        /// <param name="metrics">The metrics being sent for the time slice.</param>
        void sendMetricSendEvent(MetricsForTimeslice metrics);
    }
}
