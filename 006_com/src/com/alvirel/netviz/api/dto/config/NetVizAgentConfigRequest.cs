/*
 * Groups what an agent sends in one configuration request: its flow group registration requests, a
 * NetVizAgent description, and action statuses keyed by config action id. Only a parameterless
 * constructor exists, so every field starts null and is filled through setters. Equals and
 * GetHashCode cover all three fields, each through that field's own Equals and GetHashCode.
 */
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.netviz.api.dto.agentconfig;
using com.alvirel.netviz.api.dto.metadata;
namespace com.alvirel.netviz.api.dto.config
{

	internal class NetVizAgentConfigRequest : com.alvirel.ee.controller.api.dto.RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
	{
		private const long serialVersionUID = 1L;
		/// <summary>
		/// Stored as the reference passed to the setter, so later changes to that collection show
		/// through the getter.
		/// </summary>
		private System.Collections.Generic.ICollection<FlowGroupsRegistrationRequest> flowGroupsRegistrationRequests;
		/// <summary>
		/// In request equality this field matches on the agent's uniqueHostId alone, since
		/// NetVizAgent.Equals looks at nothing else.
		/// </summary>
		private NetVizAgent netvizAgentInfo;
		/// <summary>
		/// Keys are nullable longs and values are status objects whose own equality ignores their
		/// timestamp.
		/// </summary>
		private ADMap<long?, NetVizAgentConfigActionStatus> configStatusByConfigActionId;

		public NetVizAgentConfigRequest()
		{
		}


		public virtual System.Collections.Generic.ICollection<FlowGroupsRegistrationRequest> getFlowGroupsRegistrationRequests()
		{
			return flowGroupsRegistrationRequests;
		}

		public virtual NetVizAgent getNetvizAgentInfo()
		{
			return netvizAgentInfo;
		}

		public virtual ADMap<long?, NetVizAgentConfigActionStatus> getConfigStatusByConfigActionId()
		{
			return configStatusByConfigActionId;
		}

		public virtual void setFlowGroupsRegistrationRequests(System.Collections.Generic.ICollection<FlowGroupsRegistrationRequest> flowGroupsRegistrationRequests)
		{
			this.flowGroupsRegistrationRequests = flowGroupsRegistrationRequests;
		}

		public virtual void setNetvizAgentInfo(NetVizAgent netvizAgentInfo)
		{
			this.netvizAgentInfo = netvizAgentInfo;
		}

		public virtual void setConfigStatusByConfigActionId(ADMap<long?, NetVizAgentConfigActionStatus> configStatusByConfigActionId)
		{
			this.configStatusByConfigActionId = configStatusByConfigActionId;
		}

		public override bool Equals(object o)
		{
			if (o == this)
			{
				return true;
			}
			if (!(o is NetVizAgentConfigRequest))
			{
				return false;
			}
			NetVizAgentConfigRequest other = (NetVizAgentConfigRequest) o;
			if (!other.canEqual(this))
			{
				return false;
			}
			// Whether two collections with the same items compare equal depends on the
			// collection's own Equals; no item-by-item check is added here.
			object thisFlowGroupsRegistrationRequests = this.getFlowGroupsRegistrationRequests();
			object otherFlowGroupsRegistrationRequests = other.getFlowGroupsRegistrationRequests();
			if (thisFlowGroupsRegistrationRequests == null ? otherFlowGroupsRegistrationRequests != null : !thisFlowGroupsRegistrationRequests.Equals(otherFlowGroupsRegistrationRequests))
			{
				return false;
			}
			object thisNetvizAgentInfo = this.getNetvizAgentInfo();
			object otherNetvizAgentInfo = other.getNetvizAgentInfo();
			if (thisNetvizAgentInfo == null ? otherNetvizAgentInfo != null : !thisNetvizAgentInfo.Equals(otherNetvizAgentInfo))
			{
				return false;
			}
			object thisConfigStatusByConfigActionId = this.getConfigStatusByConfigActionId();
			object otherConfigStatusByConfigActionId = other.getConfigStatusByConfigActionId();
			if (thisConfigStatusByConfigActionId == null ? otherConfigStatusByConfigActionId != null : !thisConfigStatusByConfigActionId.Equals(otherConfigStatusByConfigActionId))
			{
				return false;
			}
			return true;
		}

		protected internal virtual bool canEqual(object other)
		{
			return other is NetVizAgentConfigRequest;
		}

		public override int GetHashCode()
		{
			// Starting from 1, the running total is multiplied by 59 before each field's hash is
			// added; with all three fields null the result is 59 * 59 * 59 = 205379.
			int PRIME = 59;
			int result = 1;
			object flowGroupsRegistrationRequests = this.getFlowGroupsRegistrationRequests();
			result = result * PRIME + (flowGroupsRegistrationRequests == null ? 0 : flowGroupsRegistrationRequests.GetHashCode());
			object netvizAgentInfo = this.getNetvizAgentInfo();
			// The agent's hash comes from its uniqueHostId alone, in step with how Equals treats
			// it.
			result = result * PRIME + (netvizAgentInfo == null ? 0 : netvizAgentInfo.GetHashCode());
			object configStatusByConfigActionId = this.getConfigStatusByConfigActionId();
			result = result * PRIME + (configStatusByConfigActionId == null ? 0 : configStatusByConfigActionId.GetHashCode());
			return result;
		}

		public override string ToString()
		{
			return "NetVizAgentConfigRequest(flowGroupsRegistrationRequests=" + this.getFlowGroupsRegistrationRequests() + ", netvizAgentInfo=" + this.getNetvizAgentInfo() + ", configStatusByConfigActionId=" + this.getConfigStatusByConfigActionId() + ")";
		}
	}

}
