/*
 * Declares the calls made to the network visibility agent: reading flow-group metrics, host
 * metrics, events and agent info, pushing configuration actions and metadata, and polling the
 * status of config actions.
 */
using System.Collections.Generic;
using com.alvirel.ee.service.netviz.dto;
using com.alvirel.ee.service.netviz.dto.metrics;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.netviz.api.dto.agentconfig;
using com.alvirel.netviz.api.dto.metadata;

namespace com.alvirel.ee.service.netviz.rest.agent
{
    public interface INetVizAgentRequest
    {
        ICollection<FlowGroupMetrics> getFlowGroupMetrics(string appNodePid, long applicationId, long nodeId);
        /// <summary>
        /// Same inputs as getFlowGroupMetrics plus an isAppContext flag.
        /// </summary>
        ICollection<FlowGroupMetrics> getFlowGroupMetricsV2(string appNodePid, long applicationId, long nodeId, bool isAppContext);

        HostMetrics getHostMetrics();

        NetVizAgentConfigActionStatus configureAgent(NetVizAgentConfigAction netvizAgentConfiguration, string appNodePid);

        NetVizAgentInfoResponse getAgentInfo(long? timestamp);

        /// <summary>
        /// The event timestamp is given in seconds.
        /// </summary>
        ICollection<Events> getNetVizEvents(string appNodePid, long eventTimestampInSecs);

        /// <summary>
        /// Takes the ids of config actions still in progress and returns their statuses keyed by
        /// id.
        /// </summary>
        ADMap<long?, NetVizAgentConfigActionStatus> getNetVizConfigStatus(ADConcurrentSet<long?> inProgressConfigActionIds);

        NetVizMetadataResponse configureMetadata(long timestamp, string appNodePid, NetVizMetadataConfiguration metadataConfiguration,
            ICollection<NetVizIPMetadata> ipMetadataFilterSet, long componentId, long appId);
    }
}
