using System;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;

namespace AlviRel.Agent.CLRMetrics {

	internal class PerfCounterMetric {
		private readonly IMetricReporter _metricReporter;

		/**
		 * Encapsulation of the IPC Protobuf definition for a metric. This contains full information about the path
		 * and type of metric.
		 */
		public Communication.IPC.Proto.PerfCounterMetricDefinition Definition { get; private set; }
		
		public PerfCounterMetric(IMetricReporter metricReporter, Communication.IPC.Proto.PerfCounterMetricDefinition definition) {
			_metricReporter = metricReporter;
			Definition = definition;
		}

		/// <summary>
		/// A missing value means the counter could not be read this period. Nothing is reported,
		/// which leaves a hole rather than a zero.
		/// </summary>
		public void Update(float? value) {
			if (!value.HasValue)
				return;

			// Convert.ToInt64 rounds to the nearest integer, with ties to even, so 2.5 reports as
			// 2 and 3.5 as 4. Fractional counters lose their decimals.
			_metricReporter.report(Convert.ToInt64(value));
		}
	}
}
