/*
 * Tracks the outcome of one configuration action as a nullable state, an error message and a
 * timestamp. An instance from the parameterless constructor starts in the PENDING state, while the
 * three-argument constructor stores whatever state it is given, null included. Equality and
 * hashing use the state and error message only, so updating recentTimeStamp does not change
 * whether two statuses match.
 */
namespace com.alvirel.netviz.api.dto.agentconfig
{


	/// <summary>
	/// Holds the status information of a configuration
	/// </summary>
	public class NetVizAgentConfigActionStatus : com.alvirel.ee.controller.api.dto.RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
	{
		private const long serialVersionUID = 1L;

		/// <summary>
		/// The PENDING initializer runs before any constructor body, so the three-argument
		/// constructor overwrites it and only the parameterless one keeps it.
		/// </summary>
		internal NetVizAgentConfigActionState? netVizAgentConfigActionState = NetVizAgentConfigActionState.PENDING;
		internal string errorMessage;
		internal long recentTimeStamp;
		public NetVizAgentConfigActionStatus(NetVizAgentConfigActionState? netVizAgentConfigActionState, string errorMessage, long recentTimeStamp)
		{
			this.netVizAgentConfigActionState = netVizAgentConfigActionState;
			this.errorMessage = errorMessage;
			this.recentTimeStamp = recentTimeStamp;
		}

		public NetVizAgentConfigActionStatus()
		{
		}

		public virtual NetVizAgentConfigActionState? getNetVizAgentConfigActionState()
		{
			return netVizAgentConfigActionState;
		}

		public virtual string getErrorMessage()
		{
			return errorMessage;
		}

		public virtual long getRecentTimeStamp()
		{
			return recentTimeStamp;
		}

		/// <summary>
		/// Accepts null, which leaves the state unset; two statuses with null state and the same
		/// message then compare equal.
		/// </summary>
		public virtual void setNetVizAgentConfigActionState(NetVizAgentConfigActionState? netVizAgentConfigActionState)
		{
			this.netVizAgentConfigActionState = netVizAgentConfigActionState;
		}

		public virtual void setErrorMessage(string errorMessage)
		{
			this.errorMessage = errorMessage;
		}

		public virtual void setRecentTimeStamp(long recentTimeStamp)
		{
			this.recentTimeStamp = recentTimeStamp;
		}

		public override bool Equals(object o)
		{
			if (o == this)
			{
				return true;
			}
			if (!(o is NetVizAgentConfigActionStatus))
			{
				return false;
			}
			NetVizAgentConfigActionStatus other = (NetVizAgentConfigActionStatus) o;
			if (!other.canEqual(this))
			{
				return false;
			}
			object thisNetVizAgentConfigActionState = this.getNetVizAgentConfigActionState();
			object otherNetVizAgentConfigActionState = other.getNetVizAgentConfigActionState();
			if (thisNetVizAgentConfigActionState == null ? otherNetVizAgentConfigActionState != null : !thisNetVizAgentConfigActionState.Equals(otherNetVizAgentConfigActionState))
			{
				return false;
			}
			object thisErrorMessage = this.getErrorMessage();
			object otherErrorMessage = other.getErrorMessage();
			// String.Equals compares error messages by exact content and case, so "Timeout" and
			// "timeout" differ.
			if (thisErrorMessage == null ? otherErrorMessage != null : !thisErrorMessage.Equals(otherErrorMessage))
			{
				return false;
			}
			return true;
		}

		protected internal virtual bool canEqual(object other)
		{
			return other is NetVizAgentConfigActionStatus;
		}

		public override int GetHashCode()
		{
			// Example: state null and message null give (1 * 59 + 0) * 59 + 0 = 3481.
			int PRIME = 59;
			int result = 1;
			object netVizAgentConfigActionState = this.getNetVizAgentConfigActionState();
			result = result * PRIME + (netVizAgentConfigActionState == null ? 0 : netVizAgentConfigActionState.GetHashCode());
			object errorMessage = this.getErrorMessage();
			result = result * PRIME + (errorMessage == null ? 0 : errorMessage.GetHashCode());
			return result;
		}

		public override string ToString()
		{
			// A null state or message prints as empty text after its label.
			return "NetVizAgentConfigActionStatus(netVizAgentConfigActionState=" + this.getNetVizAgentConfigActionState() + ", errorMessage=" + this.getErrorMessage() + ", recentTimeStamp=" + this.getRecentTimeStamp() + ")";
		}
	}

}
