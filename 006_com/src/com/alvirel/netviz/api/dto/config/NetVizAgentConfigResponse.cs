/*
 * Groups what is returned for an agent configuration request: a flow group registration response,
 * configuration actions keyed by action type, and the ids of deleted flow groups. Only the
 * parameterless constructor exists, so each field stays null until its setter runs. Equality and
 * hashing run over all three fields through each one's own Equals and GetHashCode, with two nulls
 * counting as equal.
 */
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.netviz.api.dto.agentconfig;
using com.alvirel.netviz.api.dto.metadata;
namespace com.alvirel.netviz.api.dto.config
{

	internal class NetVizAgentConfigResponse : com.alvirel.ee.controller.api.dto.RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
	{
		private const long serialVersionUID = 1L;
		private FlowGroupsRegistrationResponse flowGroupsRegistrationResponse;
		/// <summary>
		/// Keyed by NetVizAgentConfigActionType; each value is a NetVizAgentConfigAction whose own
		/// equality ignores its configActionId.
		/// </summary>
		private ADMap<NetVizAgentConfigActionType, NetVizAgentConfigAction> agentConfigActionByActionType;
		/// <summary>
		/// Holds nullable longs, so a null entry can sit beside real ids; the collection is kept as
		/// the reference passed to the setter.
		/// </summary>
		private System.Collections.Generic.ICollection<long?> deletedFlowGroupIds;


		public NetVizAgentConfigResponse()
		{
		}

		public virtual FlowGroupsRegistrationResponse getFlowGroupsRegistrationResponse()
		{
			return flowGroupsRegistrationResponse;
		}

		public virtual ADMap<NetVizAgentConfigActionType, NetVizAgentConfigAction> getAgentConfigActionByActionType()
		{
			return agentConfigActionByActionType;
		}

		public virtual System.Collections.Generic.ICollection<long?> getDeletedFlowGroupIds()
		{
			return deletedFlowGroupIds;
		}

		public virtual void setFlowGroupsRegistrationResponse(FlowGroupsRegistrationResponse flowGroupsRegistrationResponse)
		{
			this.flowGroupsRegistrationResponse = flowGroupsRegistrationResponse;
		}

		public virtual void setAgentConfigActionByActionType(ADMap<NetVizAgentConfigActionType, NetVizAgentConfigAction> agentConfigActionByActionType)
		{
			this.agentConfigActionByActionType = agentConfigActionByActionType;
		}

		public virtual void setDeletedFlowGroupIds(System.Collections.Generic.ICollection<long?> deletedFlowGroupIds)
		{
			this.deletedFlowGroupIds = deletedFlowGroupIds;
		}

		public override bool Equals(object o)
		{
			if (o == this)
			{
				return true;
			}
			if (!(o is NetVizAgentConfigResponse))
			{
				return false;
			}
			NetVizAgentConfigResponse other = (NetVizAgentConfigResponse) o;
			if (!other.canEqual(this))
			{
				return false;
			}
			object thisFlowGroupsRegistrationResponse = this.getFlowGroupsRegistrationResponse();
			object otherFlowGroupsRegistrationResponse = other.getFlowGroupsRegistrationResponse();
			// A null field matches only another null field; otherwise the left side's Equals
			// decides, so Equals is never called on a null reference.
			if (thisFlowGroupsRegistrationResponse == null ? otherFlowGroupsRegistrationResponse != null : !thisFlowGroupsRegistrationResponse.Equals(otherFlowGroupsRegistrationResponse))
			{
				return false;
			}
			object thisAgentConfigActionByActionType = this.getAgentConfigActionByActionType();
			object otherAgentConfigActionByActionType = other.getAgentConfigActionByActionType();
			// Map equality here is whatever the map type's Equals does; no entry-by-entry
			// comparison is added.
			if (thisAgentConfigActionByActionType == null ? otherAgentConfigActionByActionType != null : !thisAgentConfigActionByActionType.Equals(otherAgentConfigActionByActionType))
			{
				return false;
			}
			object thisDeletedFlowGroupIds = this.getDeletedFlowGroupIds();
			object otherDeletedFlowGroupIds = other.getDeletedFlowGroupIds();
			if (thisDeletedFlowGroupIds == null ? otherDeletedFlowGroupIds != null : !thisDeletedFlowGroupIds.Equals(otherDeletedFlowGroupIds))
			{
				return false;
			}
			return true;
		}

		protected internal virtual bool canEqual(object other)
		{
			return other is NetVizAgentConfigResponse;
		}

		public override int GetHashCode()
		{
			// Three fields are mixed with 59 from a start of 1; if only deletedFlowGroupIds is
			// set, with hash h, the result is 3481 * 59 + h = 205379 + h.
			int PRIME = 59;
			int result = 1;
			object flowGroupsRegistrationResponse = this.getFlowGroupsRegistrationResponse();
			result = result * PRIME + (flowGroupsRegistrationResponse == null ? 0 : flowGroupsRegistrationResponse.GetHashCode());
			object agentConfigActionByActionType = this.getAgentConfigActionByActionType();
			result = result * PRIME + (agentConfigActionByActionType == null ? 0 : agentConfigActionByActionType.GetHashCode());
			object deletedFlowGroupIds = this.getDeletedFlowGroupIds();
			result = result * PRIME + (deletedFlowGroupIds == null ? 0 : deletedFlowGroupIds.GetHashCode());
			return result;
		}

		public override string ToString()
		{
			// Null fields print as empty text; others print through their own ToString.
			return "NetVizAgentConfigResponse(flowGroupsRegistrationResponse=" + this.getFlowGroupsRegistrationResponse() + ", agentConfigActionByActionType=" + this.getAgentConfigActionByActionType() + ", deletedFlowGroupIds=" + this.getDeletedFlowGroupIds() + ")";
		}
	}

}
