using System.Collections.Generic;

namespace AlviRel.Agent.CLRMetrics {
	/// <summary>
	/// Base for pollers that turn performance counter definitions into reported metrics. Subclasses
	/// decide how and when values are fetched through Update and Stop.
	/// </summary>
	internal abstract class MetricPoller {

		protected static readonly Log.LazyLogger Log = new Log.LazyLogger("com.alvirel.METRICS.MetricPoller");

		/// <summary>
		/// Order follows the accepted definitions, so a value array from the coordinator must come
		/// back in this same order.
		/// </summary>
		private readonly List<PerfCounterMetric> _metrics = new List<PerfCounterMetric>();

		protected List<PerfCounterMetric> Metrics {
			get { return _metrics; }
		}

		protected MetricPoller(IEnumerable<Communication.IPC.Proto.PerfCounterMetricDefinition> defs, com.alvirel.ee.agent.appagent.kernel.nonboot.spi.IMetricHandler metricHandlerService) {

			// Definitions whose reporter cannot be created are dropped, so Metrics can be shorter
			// than defs and indices may not line up with the original sequence.
			foreach (Communication.IPC.Proto.PerfCounterMetricDefinition def in defs) {
				com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.IMetricReporter metricReporter = CreateMetricReporter(def, metricHandlerService);
				if (metricReporter != null) {
					var metric = new PerfCounterMetric(metricReporter, def);
					_metrics.Add(metric);
				}
			}
		}

		/**
		 * Initialize support for a metric by creating the internal reporter used internally to track metrics. This
		 * results in the metrics being subsequently reported to the backend according to the metric type. The backend
		 * then associates a display name - which is distinct from metric type and the path - internally based on these
		 * characteristics.
		 *
		 * Note that once a metric is declared as a type and the controller has assigned a display name in the metric
		 * hierarchy, the type and metric name are expected to remain relatively static. This is unlike typical internal
		 * agent metrics, which can come and go (e.g. conditionally reported when a thing happens), whereas this metric
		 * is expected to be around throughout the life of the agent.
		 */
		com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.IMetricReporter CreateMetricReporter(Communication.IPC.Proto.PerfCounterMetricDefinition def, com.alvirel.ee.agent.appagent.kernel.nonboot.spi.IMetricHandler metricHandlerService) {
			try {
				Log.Trace($"Creating metric reporter for {def.RawName}");
				
				// Indicate that this is a simple observed single metric being tracked. Aggregation here is strictly
				// for local period rollup before reporting to the back-end, where additional hierarchical rollup may
				// occur. We prefer to have the back-end do the rollup to allow more efficient utilization of agent
				// resources, as well as allowing the back-end to apply consistent rollup rules across the entire
				// hierarchy.
				return metricHandlerService.getMetricReporter(
					def.RawName,
					com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.MetricAggregatorType.OBSERVATION,
					com.alvirel.ee.controller.api.constants.MetricTimeRollupType.AVERAGE,
					com.alvirel.ee.controller.api.constants.MetricClusterRollupType.INDIVIDUAL,
					com.alvirel.ee.controller.api.constants.MetricHoleHandlingType.REGULAR_COUNTER
				);
			}
			catch (com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.InvalidMetricTypeException e) {
				// Only these three reporter exceptions are swallowed. Any other exception from
				// getMetricReporter escapes and aborts the whole constructor.
				Log.Warn("Invalid Metric Type for metric [" + def.RawName + "]" + e);
			}
			catch (com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.MetricReporterTypeMismatchException e) {
				Log.Warn("Metric Reporter type mismatch for metric [" + def.RawName + "]" + e);
			}
			catch (com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.MetricOverflowException e) {
				Log.Warn("Metric Size exceeded, could not create reporter for [" + def.RawName + "]" + e);
			}

			// A null reporter tells the constructor to skip this definition, so one bad metric
			// does not stop the others from being registered.
			return null;
		}

		public abstract void Stop();
		public abstract void Update();
	}
}
