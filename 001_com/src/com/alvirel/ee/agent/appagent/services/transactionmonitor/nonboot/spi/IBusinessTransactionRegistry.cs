/*
 * Declares the registry of business transactions: lookup by name and entry type or by id,
 * reporting of discovered, custom, pending, remote and overflow transactions, and queries on the
 * transaction limit and lockdown. Local registrations are exposed as a map keyed by a nullable
 * long, and remote ones as a map keyed by RegisteredBTInfo. Every report method returns an
 * AgentBusinessTransaction, and the remote ones take a remote component id and a list of component
 * links.
 */
using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.federation;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.exitpoint;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi
{
	public interface IBusinessTransactionRegistry
	{
		IList<AgentBusinessTransaction> getAllBusinessTransactions();

		AgentBusinessTransaction getRegisteredTransaction(string name, string entryPointType, DiscoveryNamingConfig componentLinks);

		/// <summary>
		/// Remote lookup is by numeric id plus component links, where local lookup uses name, entry
		/// point type and naming config.
		/// </summary>
		AgentBusinessTransaction getRemoteRegistereredTransaction(long id, IList<ComponentLink> componentLinks);

		void removeTransaction(string transactionName, string entryType);

		/// <summary>
		/// The business transaction type is nullable here and in the other local report methods, so
		/// callers may pass no type.
		/// </summary>
		AgentBusinessTransaction reportDiscoveredTransaction(string transactionName, DiscoveryNamingConfig discoveryConfig, string entryType, BusinessTransactionType? businessTransactionType, long componentID);

		AgentBusinessTransaction reportPendingDiscoveredTransaction(string transactionName, DiscoveryNamingConfig discoveryConfig, string entryTypeString, BusinessTransactionType? businessTransactionType, long componentID);

		AgentBusinessTransaction reportCustomTransaction(string transactionName, string entryType, BusinessTransactionType? businessTransactionType, long componentID);

		AgentBusinessTransaction reportRemoteCustomTransaction(string transactionName, string entryType, long remoteCompID, IList<ComponentLink> componentLinks);

		AgentBusinessTransaction reportRemoteDiscoveredTransaction(string transactionName, DiscoveryNamingConfig discoveryConfig, string entryType, long remoteCompID, IList<ComponentLink> componentLinks);

		AgentBusinessTransaction reportRemoteRegisteredTransaction(long id, IList<ComponentLink> componentLinks);

		ExitCallRegistry getExitCallRegistry();

		BackendRegistrationDelegate getBackendRegistrationDelegate();

		FederationMetadataRegistrationDelegate getMetadataRegistrationDelegate();

		void registerTransactions();

		int unregisteredTransactionsSize();

		int registeredTransactionsSize();
		/// <summary>
		/// Takes a nullable id, matching the long? keys of getLocalRegisteredTransactions.
		/// </summary>
		AgentBusinessTransaction getBusinessTransactionForID(long? id);
		ICollection<long?> getAllBusinessTransactionIDs();
		void setBTDataRequest(bool btDataRequest);
		/// <summary>
		/// Written with the full namespace, so the element type is the controller DTO
		/// BusinessTransaction, not AgentBusinessTransaction.
		/// </summary>
		void setTransactions(ICollection<com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.BusinessTransaction> allKnownTransactions);
		ADConcurrentHashMap<RegisteredBTInfo, AgentBusinessTransaction> getRemoteRegisteredTransactions();
		ADConcurrentHashMap<long?, AgentBusinessTransaction> getLocalRegisteredTransactions();
		void reportEUMCanEnabled(long id);
		/// <summary>
		/// Maps each BTInfo to an ADLong value rather than to an AgentBusinessTransaction.
		/// </summary>
		ADConcurrentHashMap<BTInfo, com.alvirel.ee.agent.util.javalang.ADLong> getKnownTransactions();
		AgentBusinessTransaction findKnownTransaction(string overflowBtName, string pojo, DiscoveryNamingConfig namingConfig, BTInfo info);
		ICollection<BTInfo> getBlackListedTransactions();
		void clearBlackListedTransactions();
		/// <summary>
		/// The id comes back nullable, so callers must be ready for null.
		/// </summary>
		long? findTransactionIDIfExists(string name, string entryPointType);
		void validatePendingBt(BTInfo btInfo);
		void filterPendingBt(BTInfo btInfo);
		/// <summary>
		/// Besides the name, only the pending flag and a nullable type are passed; no entry type or
		/// component id is given.
		/// </summary>
		AgentBusinessTransaction reportOverflowBT(string btName, bool isPendingBT, BusinessTransactionType? type);
		int getTransactionLimit();
		/// <summary>
		/// Limit reached and under limit are separate queries; the interface does not state that
		/// one is the negation of the other.
		/// </summary>
		bool isTransactionLimitReached();
		bool isTransactionUnderLimit();
		bool isBTLockdownInEffect();
		void setBTLockdownInEffect(bool value);
	}
}
