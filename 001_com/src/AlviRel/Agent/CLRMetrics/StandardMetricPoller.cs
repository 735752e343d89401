using System;
using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;

namespace AlviRel.Agent.CLRMetrics {
	internal class StandardMetricPoller : MetricPoller {
		
		public StandardMetricPoller(IEnumerable<Communication.IPC.Proto.PerfCounterMetricDefinition> defs, IMetricHandler metricHandlerService) 
			:base(defs, metricHandlerService) {
		}

		public override void Stop() {
		}

		/// <summary>
		/// Fetches all counter values in one call and pushes each to its metric. It does nothing
		/// when there are no metrics or the agent runs standalone.
		/// </summary>
		public override void Update() {
			if (Metrics.Count == 0) {
				return;
			}

			if (DotNetAgent.Configuration.Standalone.IsStandalone) {
				Log.Debug("MetricPoller updates are disabled in standalone agent mode.");
				return;
			}

			try {
				// Build list of metrics to query (which may or may not ultimately be processed by the Agent Controller).
				var metricsToQuery = Metrics.ConvertAll(item => item.Definition);
				// Store just the values for future use.
				float?[] values = DotNetAgent.Communicator.GetPerformanceCounterValues(metricsToQuery);
				
				if (values == null) {
					// IPC communications failed. We'll try again on the next window.
					Log.Info("GetPerformanceCounterValues failed");
					return;
				}
				
				// Both bounds are checked, so a shorter or longer reply updates only the
				// overlapping entries instead of throwing.
				for (int i = 0; i < Metrics.Count && i < values.Length; i++) {
					Metrics[i].Update(values[i]);
				}
			}
			catch (Exception e) {
				Log.Warn("Coordinator connection problem: " + e);
			}
		}
	}
}
