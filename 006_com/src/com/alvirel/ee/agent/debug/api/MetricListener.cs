/*
 * Debug callbacks tracing metric data through its life: registration and its failure, sending and
 * its failure, and dropping. Each receives the node and the affected metrics keyed by name, while
 * invalid metrics arrive only as a collection of names.
 */
using System;

using DoNotObfuscate = com.alvirel.ee.agent.appagent.kernel.spi.DoNotObfuscate;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.debug.api
{
	public interface MetricListener : DoNotObfuscate
	{
		void onMetricRegistration(Node node, Map<System.String, RawMetricValue> data);

		void onMetricRegistrationFailure(Node node, Map<System.String, RawMetricValue> metricData);

		void onMetricSent(Node node, Map<System.String, RawMetricValue> data);

		void onMetricSendFailure(Node node, Map<System.String, RawMetricValue> data);

		void onMetricDropped(Node node, Map<System.String, RawMetricValue> data);

		void onInvalidMetrics(Node node, Collection<System.String> names);
	}
}
