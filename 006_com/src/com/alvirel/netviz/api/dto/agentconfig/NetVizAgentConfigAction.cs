/*
 * Records one configuration change for an agent, addressed by agentId. It carries an optional
 * type, state and mode as nullable values, plus packet capture settings and a status object.
 * Equality and hashing cover every field except configActionId, so the same change stored under
 * two different action ids still matches. The status field is compared through
 * NetVizAgentConfigActionStatus.Equals, which leaves its timestamp out.
 */
using com.alvirel.netviz.api.dto.pcap;
namespace com.alvirel.netviz.api.dto.agentconfig
{

	/// <summary>
	/// Holds attributes of an agent configuration change.
	/// </summary>
	public class NetVizAgentConfigAction : com.alvirel.ee.controller.api.dto.RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
	{
		private const long serialVersionUID = 1L;

		/// <summary>
		/// Starts at -1 until a constructor or setConfigActionId gives it a value; ToString prints
		/// it, but Equals and GetHashCode ignore it.
		/// </summary>
		internal long configActionId = -1;

		/// <summary>
		/// These three fields are nullable, but their setters take plain values, so a null can only
		/// come from the parameterless or the seven-argument constructor.
		/// </summary>
		internal NetVizAgentConfigActionType? configurationActionType;

		internal AgentState? agentState;

		internal NetVizDMMMode? netVizDmmMode;

		internal PacketCaptureSettings pcapSettings;

		internal NetVizAgentConfigActionStatus actionStatus;

		/// <summary>
		/// Unlike the nullable fields, agentId is a plain long that defaults to 0 and is compared
		/// by value in Equals.
		/// </summary>
		internal long agentId;
		public NetVizAgentConfigAction(long configActionId, NetVizAgentConfigActionType? configurationActionType, AgentState? agentState, NetVizDMMMode? netVizDmmMode, PacketCaptureSettings pcapSettings, NetVizAgentConfigActionStatus actionStatus, long agentId)
		{
			this.configActionId = configActionId;
			this.configurationActionType = configurationActionType;
			this.agentState = agentState;
			this.netVizDmmMode = netVizDmmMode;
			this.pcapSettings = pcapSettings;
			this.actionStatus = actionStatus;
			this.agentId = agentId;
		}

		public NetVizAgentConfigAction()
		{
		}

		/// <summary>
		/// After the same-reference, type and canEqual checks, the five reference or nullable
		/// fields are compared with null equal to null, then agentId by value.
		/// </summary>
		public override bool Equals(object o)
		{
			if (o == this)
			{
				return true;
			}
			if (!(o is NetVizAgentConfigAction))
			{
				return false;
			}
			NetVizAgentConfigAction other = (NetVizAgentConfigAction) o;
			if (!other.canEqual(this))
			{
				return false;
			}
			// A nullable enum with no value boxes to a null reference, so the == null test here
			// sees an unset type as null rather than as a boxed value.
			object thisConfigurationActionType = this.getConfigurationActionType();
			object otherConfigurationActionType = other.getConfigurationActionType();
			if (thisConfigurationActionType == null ? otherConfigurationActionType != null : !thisConfigurationActionType.Equals(otherConfigurationActionType))
			{
				return false;
			}
			object thisAgentState = this.getAgentState();
			object otherAgentState = other.getAgentState();
			if (thisAgentState == null ? otherAgentState != null : !thisAgentState.Equals(otherAgentState))
			{
				return false;
			}
			object thisNetVizDmmMode = this.getNetVizDmmMode();
			object otherNetVizDmmMode = other.getNetVizDmmMode();
			if (thisNetVizDmmMode == null ? otherNetVizDmmMode != null : !thisNetVizDmmMode.Equals(otherNetVizDmmMode))
			{
				return false;
			}
			object thisPcapSettings = this.getPcapSettings();
			object otherPcapSettings = other.getPcapSettings();
			if (thisPcapSettings == null ? otherPcapSettings != null : !thisPcapSettings.Equals(otherPcapSettings))
			{
				return false;
			}
			// Status objects match when their state and error message match under
			// NetVizAgentConfigActionStatus.Equals, even if their timestamps differ.
			object thisActionStatus = this.getActionStatus();
			object otherActionStatus = other.getActionStatus();
			if (thisActionStatus == null ? otherActionStatus != null : !thisActionStatus.Equals(otherActionStatus))
			{
				return false;
			}
			if (this.getAgentId() != other.getAgentId())
			{
				return false;
			}
			return true;
		}

		protected internal virtual bool canEqual(object other)
		{
			return other is NetVizAgentConfigAction;
		}

		public override int GetHashCode()
		{
			// Mixes the same six fields Equals compares, multiplying the running total by 59
			// before each is added from a start of 1, so equal instances hash alike; null fields
			// add 0.
			int PRIME = 59;
			int result = 1;
			object configurationActionType = this.getConfigurationActionType();
			result = result * PRIME + (configurationActionType == null ? 0 : configurationActionType.GetHashCode());
			object agentState = this.getAgentState();
			result = result * PRIME + (agentState == null ? 0 : agentState.GetHashCode());
			object netVizDmmMode = this.getNetVizDmmMode();
			result = result * PRIME + (netVizDmmMode == null ? 0 : netVizDmmMode.GetHashCode());
			object pcapSettings = this.getPcapSettings();
			result = result * PRIME + (pcapSettings == null ? 0 : pcapSettings.GetHashCode());
			object actionStatus = this.getActionStatus();
			result = result * PRIME + (actionStatus == null ? 0 : actionStatus.GetHashCode());
			long agentId = this.getAgentId();
			// Folds the 64-bit id into 32 bits by XOR of its halves: agentId 5 gives 5, agentId -1
			// gives -1 ^ -1 = 0, and 0x1_0000_0002 gives 1 ^ 0x1_0000_0002, whose low 32 bits are
			// 3.
			result = result * PRIME + (int)((agentId >> 32) ^ agentId);
			return result;
		}

		public virtual long getConfigActionId()
		{
			return configActionId;
		}

		public virtual NetVizAgentConfigActionType? getConfigurationActionType()
		{
			return configurationActionType;
		}

		public virtual AgentState? getAgentState()
		{
			return agentState;
		}

		public virtual NetVizDMMMode? getNetVizDmmMode()
		{
			return netVizDmmMode;
		}

		public virtual PacketCaptureSettings getPcapSettings()
		{
			return pcapSettings;
		}

		public virtual NetVizAgentConfigActionStatus getActionStatus()
		{
			return actionStatus;
		}

		public virtual long getAgentId()
		{
			return agentId;
		}

		public virtual void setConfigActionId(long configActionId)
		{
			this.configActionId = configActionId;
		}

		public virtual void setConfigurationActionType(NetVizAgentConfigActionType configurationActionType)
		{
			this.configurationActionType = configurationActionType;
		}

		public virtual void setAgentState(AgentState agentState)
		{
			this.agentState = agentState;
		}

		public virtual void setNetVizDmmMode(NetVizDMMMode netVizDmmMode)
		{
			this.netVizDmmMode = netVizDmmMode;
		}

		public virtual void setPcapSettings(PacketCaptureSettings pcapSettings)
		{
			this.pcapSettings = pcapSettings;
		}

		public virtual void setActionStatus(NetVizAgentConfigActionStatus actionStatus)
		{
			this.actionStatus = actionStatus;
		}

		public virtual void setAgentId(long agentId)
		{
			this.agentId = agentId;
		}

		public override string ToString()
		{
			return "NetVizAgentConfigAction(configActionId=" + this.getConfigActionId() + ", configurationActionType=" + this.getConfigurationActionType() + ", agentState=" + this.getAgentState() + ", netVizDmmMode=" + this.getNetVizDmmMode() + ", pcapSettings=" + this.getPcapSettings() + ", actionStatus=" + this.getActionStatus() + ", agentId=" + this.getAgentId() + ")";
		}
	}

}
