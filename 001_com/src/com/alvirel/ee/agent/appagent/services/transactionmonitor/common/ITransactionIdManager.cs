using System;

using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common {
	/// <summary>
	/// Maps transaction ids and identifiers to their current transaction contexts, and receives BT
	/// data lifecycle events.
	/// </summary>
	public interface ITransactionIdManager : IBTDataLifecycleListener {
		/// <summary>
		/// get the current transaction id
		/// </summary>
		String getCurrentTransactionId();

		/// <summary>
		/// set new transaction id
		/// </summary>
		/// <returns> boolean success</returns>
		bool setCurrentTransactionId(String newTransactionId);

		/// <summary>
		/// Get the originating transaction context
		/// </summary>
		ICurrentTransactionContext getOriginatingTransactionContext(String transactionId);

		/// <summary>
		/// Register the new BT
		/// </summary>
		/// <returns>the transactionId of the BT</returns>
		String registerTransaction(ICurrentTransactionContext context, String transactionId);

        /// <summary>
        /// add TransactionIdentificationContext-CurrentTransactionContext mapping
        /// </summary>
        void addTransactionIdentificationContextToCurrentTransactionContextMapping(ITransactionIdentifier transactionIdentifier, ICurrentTransactionContext context);

        /// <summary>
        /// Getter for current transaction context
        /// </summary>
        ICurrentTransactionContext getTransactionContext(ITransactionIdentifier transactionIdentifier);

		/// <summary>
		/// Returns whether the context was removed.
		/// </summary>
		bool removeTransaction(ICurrentTransactionContext context);

		/// <summary>
		/// Builds the identification context from an existing current transaction context.
		/// </summary>
		TransactionIdentificationContext initializeTransactionIdentificationContext(
						ICurrentTransactionContext currentCtx);

		/// <summary>
		/// Reuses an existing identification context, giving it a new request GUID and context
		/// instead of building a new one.
		/// </summary>
		void resetTransactionIdentificationContext(
						TransactionIdentificationContext transactionIdentificationContext,
						String newRequestGuid, ICurrentTransactionContext ctc);
	}
}
