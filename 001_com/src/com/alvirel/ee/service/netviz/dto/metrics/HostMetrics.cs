/*
 * Holds a host-level agent metrics collection by reference, with no copy or null check.
 */
using System.Collections.Generic;
using NetVizAgentCommunication = netvizagent.api.configuration.NetVizAgentCommunication;

namespace com.alvirel.ee.service.netviz.dto.metrics
{

	public class HostMetrics
	{
		internal ICollection<NetVizAgentCommunication.NetvizMetric> metrics;

		public HostMetrics(ICollection<NetVizAgentCommunication.NetvizMetric> metrics)
		{
			this.metrics = metrics;
		}

		public virtual ICollection<NetVizAgentCommunication.NetvizMetric> getMetrics()
		{
			return this.metrics;
		}

		public override string ToString()
		{
			// With null metrics the output is "HostMetrics{, Metrics=}".
			return "HostMetrics{" + ", Metrics=" + (this.metrics != null ? this.metrics.ToString() : null) + "}";
		}
	}
}
