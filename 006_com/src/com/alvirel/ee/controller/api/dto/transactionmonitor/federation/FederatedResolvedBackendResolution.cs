using System;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor.federation
{

	using AlviRel.Utils.Wrappers;

	/// <summary>
	/// This object contains all the information about a resolved
	/// <seealso cref="com.alvirel.ee.controller.api.dto.transactionmonitor.federation.exitcall.UnresolvedBackendCallInfo"/>. 
	/// This includes the CallResolution key we are solving as well as the CallResolution info containing
	/// the resolution information.
	/// </summary>
	public class FederatedResolvedBackendResolution : RalbevelSerializable, Serializable
	{

		/// <summary>
		/// Serialization version marker, shared in form with the other federation objects.
		/// </summary>
		private const long serialVersionUID = 1L;

		/// <summary>
		/// Pairs the unresolved call key with its resolution. Either part may still be null because
		/// both are set only through setters.
		/// </summary>
		private UnresolvedBackendCallInfo unresolvedBackendCallInfo;
		private FederatedBackendResolution federatedBackendResolution;

		public virtual UnresolvedBackendCallInfo getUnresolvedBackendCallInfo()
		{
			return unresolvedBackendCallInfo;
		}

		public virtual void setUnresolvedBackendCallInfo(UnresolvedBackendCallInfo unresolvedBackendCallInfo)
		{
			this.unresolvedBackendCallInfo = unresolvedBackendCallInfo;
		}

		public virtual FederatedBackendResolution getFederatedBackendResolution()
		{
			return federatedBackendResolution;
		}

		public virtual void setFederatedBackendResolution(FederatedBackendResolution federatedBackendResolution)
		{
			this.federatedBackendResolution = federatedBackendResolution;
		}
	}

}
