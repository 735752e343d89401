/*
 * Pairs one FlowGroup, fixed at construction, with the agent metrics reported for it. The metrics
 * collection is stored by reference, and code in the same assembly can still replace it.
 */
using System.Collections.Generic;
using com.alvirel.netviz.api.dto.metadata;
using NetVizAgentCommunication = netvizagent.api.configuration.NetVizAgentCommunication;

namespace com.alvirel.ee.service.netviz.dto.metrics
{

    public class FlowGroupMetrics
    {
        private readonly FlowGroup flowGroup;
        internal ICollection<NetVizAgentCommunication.NetvizMetric> metrics;

        public FlowGroupMetrics(FlowGroup flowGroup, ICollection<NetVizAgentCommunication.NetvizMetric> metricsList)
        {
            this.flowGroup = flowGroup;
            this.metrics = metricsList;
        }

        public virtual FlowGroup getFlowGroup()
        {
            return flowGroup;
        }

        public virtual ICollection<NetVizAgentCommunication.NetvizMetric> getMetrics()
        {
            return this.metrics;
        }

        public override string ToString()
        {
            // A null field prints as nothing, giving "flowGroup=, metrics=". The collection prints
            // whatever its own ToString returns, which for List<T> is the type name rather than
            // the elements.
            return "FlowGroupMetricContainer = {flowGroup=" + (flowGroup != null ? flowGroup.ToString() : null) + ", metrics=" + (this.metrics != null ? this.metrics.ToString() : null) + "} ";
        }
    }
}
