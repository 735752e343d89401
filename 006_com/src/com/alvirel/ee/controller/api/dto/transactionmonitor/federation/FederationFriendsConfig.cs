/*
 * Serializable holder for a set of federated friend account keys and a timestamp, with getters,
 * setters and a ToString that prints both.
 */
using System;
using System.Text;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor.federation
{

	using com.alvirel.ee.util.csspecific.collections;
	using AlviRel.Utils.Wrappers;

	/// <summary>
	/// Object used to store the FriendsList within a FederationConfig
	/// </summary>
	public class FederationFriendsConfig : RalbevelSerializable, Serializable
	{

		private const long serialVersionUID = 1L;

		/// <summary>
		/// The timestamp defaults to 0 until setTimestamp is called; this class does not fix a unit
		/// for it.
		/// </summary>
		private long timestamp;
		/// <summary>
		/// The setter stores the caller's set by reference without copying, so changes made through
		/// either reference are shared.
		/// </summary>
		private ADHashSet<string> federatedFriendAccountKeys;

		public virtual long getTimestamp()
		{
			return timestamp;
		}

		public virtual void setTimestamp(long timestamp)
		{
			this.timestamp = timestamp;
		}

		public virtual ADHashSet<string> getFederatedFriendAccountKeys()
		{
			return federatedFriendAccountKeys;
		}

		public virtual void setFederatedFriendAccountKeys(ADHashSet<string> federatedFriendAccountKeys)
		{
			this.federatedFriendAccountKeys = federatedFriendAccountKeys;
		}

		/// <summary>
		/// A null key set prints as nothing after "federatedFriendAccountKeys=", because
		/// StringBuilder.Append(object) appends nothing for null.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder("FederationFriendsConfig{");
			sb.Append("federatedFriendAccountKeys=").Append(this.federatedFriendAccountKeys);
			sb.Append(", timestamp=").Append(this.timestamp);
			sb.Append('}');
			return sb.ToString();
		}
	}

}
