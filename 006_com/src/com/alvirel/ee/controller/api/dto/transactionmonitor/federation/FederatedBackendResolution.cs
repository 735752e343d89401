using System;
using System.Text;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor.federation
{

	using AlviRel.Utils.Wrappers;

	/// <summary>
	/// This object contains information about a resolved call to a federated backend.
	/// This is the resolution of an <seealso cref="UnresolvedBackendCallInfo"/> backendId. 
	/// A controller will generate this object and send it to agents waiting for this resolution.
	/// </summary>
	public class FederatedBackendResolution : RalbevelSerializable, Serializable
	{

		/// <summary>
		/// Serialization version marker. It is kept at 1 so that controllers and agents exchanging
		/// this object agree on its shape.
		/// </summary>
		private const long serialVersionUID = 1L;

		/// <summary>
		/// Nullable ids. A resolution may carry no backend id or no application entity id, and both
		/// getters pass null through.
		/// </summary>
		internal long? unresolvedBackEndID;
		internal string acctGuid;
		internal string appId;
		internal long? federatedApplicationEntityId;

		public FederatedBackendResolution()
		{
		}

		public virtual long? getUnresolvedBackEndID()
		{
			return unresolvedBackEndID;
		}

		public virtual void setUnresolvedBackEndID(long? unresolvedBackEndID)
		{
			this.unresolvedBackEndID = unresolvedBackEndID;
		}

		public virtual string getAcctGuid()
		{
			return acctGuid;
		}

		public virtual void setAcctGuid(string acctGuid)
		{
			this.acctGuid = acctGuid;
		}

		public virtual string getAppId()
		{
			return appId;
		}

		public virtual void setAppId(string appId)
		{
			this.appId = appId;
		}

		public virtual long? getFederatedApplicationEntityId()
		{
			return federatedApplicationEntityId;
		}

		public virtual void setFederatedApplicationEntityId(long? federatedApplicationEntityId)
		{
			this.federatedApplicationEntityId = federatedApplicationEntityId;
		}

		/// <summary>
		/// Strings are wrapped in quotes and ids are not. A null id or string is appended as an
		/// empty string, so the output is "unresolvedBackEndID=" with nothing after it.
		/// </summary>
		public override string ToString()
		{
			return new StringBuilder("FederatedBackendResolution{")
					.Append("unresolvedBackEndID=").Append(unresolvedBackEndID)
					.Append(", acctGuid='").Append(acctGuid).Append('\'')
					.Append(", appId='").Append(appId).Append('\'')
					.Append(", federatedApplicationEntityId=").Append(federatedApplicationEntityId)
					.Append('}').ToString();
		}
	}

}
