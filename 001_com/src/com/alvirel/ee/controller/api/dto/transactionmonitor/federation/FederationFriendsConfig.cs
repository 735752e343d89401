/*
 * Holds a timestamp and the set of account keys for a remote service's federated friends, set and
 * read through plain virtual accessors and printed together by ToString.
 */
using System;
using System.Text;
using com.alvirel.ee.util.csspecific.collections;
using AlviRel.Utils.Wrappers;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor.federation {
	/// <summary>
	/// Configuration for a controller remote service's friends list.
	/// </summary>
	public class FederationFriendsConfig : RalbevelSerializable, Serializable {
		private const long serialVersionUID = 1L;

		/// <summary>
		/// No unit or range is enforced; the value is stored and returned exactly as given.
		/// </summary>
		private long timestamp;
		/// <summary>
		/// Account keys for this remote service's federated friends.
		/// </summary>
		private ADHashSet<string> federatedFriendAccountKeys;
	
		public virtual long getTimestamp() {
			return timestamp;
		}
	
		public virtual void setTimestamp(long timestamp) {
			this.timestamp = timestamp;
		}
	
		/// <summary>
		/// Returns the stored set itself, so caller changes show up in this config; it is null
		/// until the setter runs.
		/// </summary>
		public virtual ADHashSet<string> getFederatedFriendAccountKeys() {
			return federatedFriendAccountKeys;
		}
	
		public virtual void setFederatedFriendAccountKeys(ADHashSet<string> federatedFriendAccountKeys) {
			this.federatedFriendAccountKeys = federatedFriendAccountKeys;
		}
	
		////////////////////////////////////////////////////////////////////////////////
		// Overridden methods
		////////////////////////////////////////////////////////////////////////////////
	
		public override string ToString() {
			StringBuilder buf = new StringBuilder("FederationFriendsConfig{");
			// A null set appends nothing, so the output then reads "federatedFriendAccountKeys="
			// with no value.
			buf.Append("federatedFriendAccountKeys=").Append(this.federatedFriendAccountKeys);
			buf.Append(", timestamp=").Append(this.timestamp);
	        buf.Append('}');

			return buf.ToString();
		}
	}
}
