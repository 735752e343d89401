using System;

using com.alvirel.ee.controller.api.dto.transactionmonitor;

/// <summary>
/// Service for integration tests - provides an alternate means to determine when BTs are first discovered and when they are dropped.
/// </summary>
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.spi
{
	/// <summary>
	/// Integration-test hook that records BT discovery, exclusion and dropping by name.
	/// </summary>
	public interface IBTLogger
	{
		/// <summary>
		/// custom is true when the BT was identified by rules other than http or webservice.
		/// </summary>
		void logBTIdentification(System.String name, System.Nullable<TransactionEntryPointType> entryPointType, System.Boolean custom);

		/// <summary>
		/// Same arguments as logBTIdentification, recorded when a BT is excluded rather than
		/// identified.
		/// </summary>
		void logBTExclude(System.String name, System.Nullable<TransactionEntryPointType> entryPointType, System.Boolean custom);

		/// <summary>
		/// Clears the given names from the registered-name record.
		/// </summary>
		void clearRegisteredNames(System.Collections.Generic.IList<System.String> names);

		/// <summary>
        /// Logs the fact the trans with the given given name and entry point type (if custom)
        /// has been dropped because of it's living for too long.
        /// </summary>
        /// <param name="name">the transaction name </param>
        /// <param name="entryPointType">the transaction entry point type. </param>
        /// <param name="custom">true if this transaction has been identified using a rules other than http or webservice. </param>
		void logDroppedBT(System.String name, System.Nullable<TransactionEntryPointType> entryPointType, System.Boolean custom);
	}
}
