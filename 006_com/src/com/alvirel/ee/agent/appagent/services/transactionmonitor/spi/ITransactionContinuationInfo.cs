using System;
using System.Collections.Generic;

using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.spi
{
	/// <summary>
	/// Interface for continuation object for a Tx
	/// </summary>
	public interface ITransactionContinuationInfo
	{
		/// <summary>
		/// Request GUID carried when a transaction continues in another tier.
		/// </summary>
		System.String getRequestGuid();

		void setRequestGuid(System.String requestGuid);

		/// <summary>
		/// Chain of component links for the callers before this tier.
		/// </summary>
		IList<ComponentLink> getCallerChain();

		void setCallerChain(IList<ComponentLink> callerChain);

		System.Boolean isSnapshotEnabled();

		void setSnapshotEnabled(System.Boolean snapshotEnabled);

		/// <summary>
		/// The snapshot sequence travels as a string.
		/// </summary>
		System.String getSnapshotSequenceString();

		void setSnapshotSequenceString(System.String snapshotSequenceString);

        /// <summary>
        /// Method to return the Adjusted Timestamp in UTC.
        /// </summary>
        System.String getSkewAdjustedOriginTimeStamp();
        /// <summary>
        /// Method to set the Skew Adjusted Timestamp.
        /// </summary>
        /// <param name="skewAdjustedOriginTimeStamp"></param>
        void setSkewAdjustedOriginTimeStamp(System.String skewAdjustedOriginTimeStamp);

		/// <summary>
		/// BT id carried with the continuation.
		/// </summary>
		long getBtID();

		void setBtID(long btID);

		System.Boolean isDisableDownStreamTxDetection();

		System.Boolean isDebugEnabled();

		/// <summary>
		/// The doNotResolve flag is set here and read back through isDoNotResolve.
		/// </summary>
		System.Boolean isDoNotResolve();

		void setDoNotResolve(System.Boolean doNotResolve);

        /// <summary>
        /// Replaces the async transaction configs with the given collection.
        /// </summary>
        void setAsyncTransactionConfigs(Collection<com.alvirel.ee.controller.api.dto.AsyncTransactionConfig> setOfAsyncConfigs);
	}
}
