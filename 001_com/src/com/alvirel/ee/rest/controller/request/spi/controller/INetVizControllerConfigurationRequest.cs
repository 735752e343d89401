/*
 * Declares the object exchanged with the controller on the network visibility configuration
 * channel. It builds on the common controller request (node id, send, payload as text) with paired
 * getters and setters for flow-group registration requests and responses, active and deleted
 * flow-group ids, IP metadata, agent info, config actions and their statuses, and agent
 * configuration. Registration, registration-required, agent-info-request and monitoring-disabled
 * flags choose what an exchange carries. The request factory returns this same type whether
 * building from a configuration channel or reading an HTTP response, so one object serves both
 * directions.
 */
using System.Collections.Generic;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.spi;
using com.alvirel.netviz.api.dto.agentconfig;
using com.alvirel.netviz.api.dto.metadata;

namespace com.alvirel.ee.rest.controller.request.spi.controller
{

    /// <summary>
    /// Request to send agent config channel to the controller
    /// </summary>
    public interface INetVizControllerConfigurationRequest : IAgentControllerRequest
    {
        FlowGroupsRegistrationResponse getFlowGroupsRegistrationsResponse();

        void setFlowGroupsRegistrationsResponse(FlowGroupsRegistrationResponse response);

        void setActiveFlowGroupRequests(ICollection<long?> requests);

        ICollection<long?> getActiveFlowGroupRequests();

        ICollection<FlowGroupsRegistrationRequest> getFlowGroupsRegistrationRequests();
        void setFlowGroupsRegistrationRequests(ICollection<FlowGroupsRegistrationRequest> requests);

        NetVizAgent getAgentInfo();
        void setAgentInfo(NetVizAgent agent);

        void setIPMetadataRegistrationRequests(ICollection<NetVizIPMetadata> ipMetadataRegistrationRequests);

        ICollection<NetVizIPMetadata> getIPMetadataRegistrationRequests();

        ADMap<NetVizAgentConfigActionType, NetVizAgentConfigAction> getAgentConfigActions();
        void setAgentConfigActions(ADMap<NetVizAgentConfigActionType, NetVizAgentConfigAction> netVizAgentConfigActionsByType);

        NetVizAgentConfiguration getAgentConfiguration();
        void setAgentConfiguration(NetVizAgentConfiguration agentConfiguration);

        /// <summary>
        /// The overload that takes a bool acts as the setter, and the parameterless one reads the
        /// flag.
        /// </summary>
        bool isMonitoringDisabled();
        void isMonitoringDisabled(bool disabled);

        void setAgentId(long id);
        long getAgentId();

        /// <summary>
        /// Statuses are keyed by config action id, the same map type that getNetVizConfigStatus on
        /// the agent request returns.
        /// </summary>
        ADMap<long?, NetVizAgentConfigActionStatus> getConfigActionStatus();
        void setConfigActionStatus(ADMap<long?, NetVizAgentConfigActionStatus> configActionStatusById);

        bool isRegistrationRequest();
        void setRegistrationRequest(bool registrationRequest);

        bool isRegistrationRequired();
        void setRegistrationRequired(bool registrationRequired);

        bool isAgentInfoRequest();
        void setAgentInfoRequest(bool agentInfoRequest);

        ICollection<long?> getDeletedFlowGroupIds();
        void setDeletedFlowGroupIds(ICollection<long?> flowGroupIds);
    }
}
