/*
 * Declares what a controller request for agent network configuration carries: the agent's id, info
 * and configuration, config actions keyed by action type, action statuses keyed by id, flow group
 * and IP metadata registrations, deleted flow group ids, and flags for the kind of request. Each
 * piece of data has a getter and setter pair, so a caller fills the request and another part reads
 * the same fields back. The interface holds no state and sets no call order.
 */
using System;

namespace com.alvirel.ee.rest.controller.request.spi.controller
{
	public interface INetVizControllerConfigurationRequest : IAgentControllerRequest
	{
		com.alvirel.netviz.api.dto.metadata.FlowGroupsRegistrationResponse getFlowGroupsRegistrationsResponse();

		void setFlowGroupsRegistrationsResponse(com.alvirel.netviz.api.dto.metadata.FlowGroupsRegistrationResponse response);

		/// <summary>
		/// Active flow group requests are nullable longs, so the collection's type allows null
		/// elements.
		/// </summary>
		void setActiveFlowGroupRequests(System.Collections.Generic.ICollection<System.Nullable<long>> requests);

		System.Collections.Generic.ICollection<System.Nullable<long>> getActiveFlowGroupRequests();

		System.Collections.Generic.ICollection<com.alvirel.netviz.api.dto.metadata.FlowGroupsRegistrationRequest> getFlowGroupsRegistrationRequests();

		void setFlowGroupsRegistrationRequests(System.Collections.Generic.ICollection<com.alvirel.netviz.api.dto.metadata.FlowGroupsRegistrationRequest> requests);

		com.alvirel.netviz.api.dto.agentconfig.NetVizAgent getAgentInfo();

		void setAgentInfo(com.alvirel.netviz.api.dto.agentconfig.NetVizAgent agent);

		void setIPMetadataRegistrationRequests(System.Collections.Generic.ICollection<com.alvirel.netviz.api.dto.metadata.NetVizIPMetadata> ipMetadataRegistrationRequests);

		System.Collections.Generic.ICollection<com.alvirel.netviz.api.dto.metadata.NetVizIPMetadata> getIPMetadataRegistrationRequests();

		com.alvirel.ee.util.csspecific.collections.ADMap<com.alvirel.netviz.api.dto.agentconfig.NetVizAgentConfigActionType, com.alvirel.netviz.api.dto.agentconfig.NetVizAgentConfigAction> getAgentConfigActions();

		void setAgentConfigActions(com.alvirel.ee.util.csspecific.collections.ADMap<com.alvirel.netviz.api.dto.agentconfig.NetVizAgentConfigActionType, com.alvirel.netviz.api.dto.agentconfig.NetVizAgentConfigAction> netVizAgentConfigActionsByType);

		com.alvirel.netviz.api.dto.agentconfig.NetVizAgentConfiguration getAgentConfiguration();

		void setAgentConfiguration(com.alvirel.netviz.api.dto.agentconfig.NetVizAgentConfiguration agentConfiguration);

		bool isMonitoringDisabled();

		/// <summary>
		/// This setter reuses the getter's name. Only its bool parameter tells it apart from the
		/// getter.
		/// </summary>
		void isMonitoringDisabled(bool disabled);

		void setAgentId(long id);

		long getAgentId();

		/// <summary>
		/// Statuses are keyed by a nullable long id, so the key type itself admits null.
		/// </summary>
		com.alvirel.ee.util.csspecific.collections.ADMap<System.Nullable<long>, com.alvirel.netviz.api.dto.agentconfig.NetVizAgentConfigActionStatus> getConfigActionStatus();

		void setConfigActionStatus(com.alvirel.ee.util.csspecific.collections.ADMap<System.Nullable<long>, com.alvirel.netviz.api.dto.agentconfig.NetVizAgentConfigActionStatus> configActionStatusById);
		
		bool isRegistrationRequest();

		void setRegistrationRequest(bool registrationRequest);

		bool isRegistrationRequired();

		void setRegistrationRequired(bool registrationRequired);

		bool isAgentInfoRequest();

		void setAgentInfoRequest(bool agentInfoRequest);

		System.Collections.Generic.ICollection<System.Nullable<long>> getDeletedFlowGroupIds();

		void setDeletedFlowGroupIds(System.Collections.Generic.ICollection<System.Nullable<long>> flowGroupIds);
	}
}
