using System;
using System.Text;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor.federation.exitcall
{

	using AlviRel.Utils.Wrappers;

	/// <summary>
	/// Key we'll use to send federation resolution requests to controllers. This object allows the controller
	/// to route the request to the correct target controller.
	/// 
	/// In MAL the agent always identifies itself as the downstream, whether this is a channel in which a node upstream from the account owner is making
	/// a call, or if it is an agent sending a resolution to a downstream portion of a channel if it owns the resolution (it is the upstream account).
	/// </summary>
	public class FederatedUnresolvedBackendKey : RalbevelSerializable, Serializable
	{

		/// <summary>
		/// Serialization version marker for the routing key.
		/// </summary>
		private const long serialVersionUID = 1L;

		/// <summary>
		/// The three fields together form the key's identity. Equals and GetHashCode compare all of
		/// them.
		/// </summary>
		internal long? unresolvedBackEndID;
		internal string upstreamAcctGuid;
		internal string upstreamAppId;

		public FederatedUnresolvedBackendKey(long? unresolvedBackEndID, string upstreamAcctGuid, string upstreamAppId)
		{
			this.unresolvedBackEndID = unresolvedBackEndID;
			this.upstreamAcctGuid = upstreamAcctGuid;
			this.upstreamAppId = upstreamAppId;
		}

		public virtual long? getUnresolvedBackEndID()
		{
			return unresolvedBackEndID;
		}

		public virtual string getUpstreamAcctGuid()
		{
			return upstreamAcctGuid;
		}

		public virtual string getUpstreamAppId()
		{
			return upstreamAppId;
		}

		public override bool Equals(object o)
		{
			if (this == o)
			{
				return true;
			}
			if (!(o is FederatedUnresolvedBackendKey))
			{
				return false;
			}

			FederatedUnresolvedBackendKey that = (FederatedUnresolvedBackendKey) o;
			// Throws if upstreamAcctGuid or upstreamAppId is null. Callers must construct keys
			// with non-null strings before using them in hashed collections.
			if (!unresolvedBackEndID.Equals(that.unresolvedBackEndID))
			{
				return false;
			}
			if (!upstreamAcctGuid.Equals(that.upstreamAcctGuid))
			{
				return false;
			}
			return upstreamAppId.Equals(that.upstreamAppId);
		}

		public override int GetHashCode()
		{
			// A null id hashes to 0. The hash uses the usual 31-multiplier combination, so with id
			// hash h, guid hash g and app hash a the result is (31*h + g)*31 + a, and it may
			// overflow and wrap.
			int result = unresolvedBackEndID.GetHashCode();
			result = 31 * result + upstreamAcctGuid.GetHashCode();
			result = 31 * result + upstreamAppId.GetHashCode();
			return result;
		}

		public override string ToString()
		{
			return new StringBuilder("FederatedUnresolvedBackendKey{")
					.Append("unresolvedBackEndID=").Append(unresolvedBackEndID)
					.Append(", upstreamAcctGuid='").Append(upstreamAcctGuid).Append('\'')
					.Append(", upstreamAppId='").Append(upstreamAppId).Append('\'')
					.Append('}').ToString();
		}
	}
}
