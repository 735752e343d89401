/*
 * Metric-specific debug events layered on the base sender. It reports registration success or
 * failure for lists of raw metric data, and send, send-failure or dropped outcomes for whole
 * timeslices.
 */
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.agent.debug.spi;
using com.alvirel.ee.util.csspecific.collections;
using System.Collections.Generic;

namespace com.alvirel.ee.agent.debug
{
	internal interface IAgentDebugEventSender : IAgentDebugEventSenderBase
	{

		void sendMetricRegistrationFailedEvent(IList<AgentRawMetricData> unregisteredMetrics);

		/// <summary>
		/// Invalid metrics are passed as a set of strings, not as metric data.
		/// </summary>
		void sendInvalidMetricsEvent(ADHashSet<string> invalidMetrics);

		void sendMetricRegistrationEvent(IList<AgentRawMetricData> registeredMetrics);

		void sendMetricDebugEventDropped(MetricsForTimeslice removed);

		void sendMetricSendFailureEvent(MetricsForTimeslice metrics);

		void sendMetricSendEvent(MetricsForTimeslice metrics);

	}

}
