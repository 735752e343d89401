/*
 * Pairs a configuration id with a mode and an agent state as a serializable value. Unlike
 * NetVizAgent, equality here takes all three fields, id included, so two configurations with the
 * same mode and state but different ids do not match.
 */
namespace com.alvirel.netviz.api.dto.agentconfig
{

	public class NetVizAgentConfiguration : com.alvirel.ee.controller.api.dto.RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
	{
		private const long serialVersionUID = 1L;
		/// <summary>
		/// Starts at -1 until the three-argument constructor or setId replaces it.
		/// </summary>
		private long id = -1;

		private NetVizDMMMode netVizDmmMode;
		private AgentState state;

		public NetVizAgentConfiguration(long id, NetVizDMMMode netVizDmmMode, AgentState state)
		{
			this.id = id;
			this.netVizDmmMode = netVizDmmMode;
			this.state = state;
		}

		public NetVizAgentConfiguration()
		{
		}


		public virtual long getId()
		{
			return id;
		}

		public virtual NetVizDMMMode getNetVizDmmMode()
		{
			return netVizDmmMode;
		}

		public virtual AgentState getState()
		{
			return state;
		}

		public virtual void setId(long id)
		{
			this.id = id;
		}

		public virtual void setNetVizDmmMode(NetVizDMMMode netVizDmmMode)
		{
			this.netVizDmmMode = netVizDmmMode;
		}

		public virtual void setState(AgentState state)
		{
			this.state = state;
		}

		public override bool Equals(object o)
		{
			if (o == this)
			{
				return true;
			}
			if (!(o is NetVizAgentConfiguration))
			{
				return false;
			}
			NetVizAgentConfiguration other = (NetVizAgentConfiguration) o;
			if (!other.canEqual(this))
			{
				return false;
			}
			// The id is compared first as a plain long, so a mismatch returns before the mode and
			// state are looked at.
			if (this.getId() != other.getId())
			{
				return false;
			}
			object thisNetVizDmmMode = this.getNetVizDmmMode();
			object otherNetVizDmmMode = other.getNetVizDmmMode();
			if (thisNetVizDmmMode == null ? otherNetVizDmmMode != null : !thisNetVizDmmMode.Equals(otherNetVizDmmMode))
			{
				return false;
			}
			object thisState = this.getState();
			object otherState = other.getState();
			if (thisState == null ? otherState != null : !thisState.Equals(otherState))
			{
				return false;
			}
			return true;
		}

		protected internal virtual bool canEqual(object other)
		{
			return other is NetVizAgentConfiguration;
		}

		public override int GetHashCode()
		{
			int PRIME = 59;
			int result = 1;
			long id = this.getId();
			// Folds the id's upper and lower 32 bits together with XOR; the default id -1 yields
			// 0, so a fresh instance starts from 1 * 59 + 0 = 59 before mode and state are mixed
			// in.
			result = result * PRIME + (int)((id >> 32) ^ id);
			object netVizDmmMode = this.getNetVizDmmMode();
			result = result * PRIME + (netVizDmmMode == null ? 0 : netVizDmmMode.GetHashCode());
			object state = this.getState();
			result = result * PRIME + (state == null ? 0 : state.GetHashCode());
			return result;
		}

		public override string ToString()
		{
			return "NetVizAgentConfiguration(id=" + this.getId() + ", netVizDmmMode=" + this.getNetVizDmmMode() + ", state=" + this.getState() + ")";
		}
	}

}
