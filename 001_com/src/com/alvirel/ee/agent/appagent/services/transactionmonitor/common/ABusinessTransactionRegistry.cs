/*
 * Declares, as an abstract base implementing both IBTDataLifecycleListener and
 * IBusinessTransactionRegistry, every operation a business transaction registry must supply, with
 * no fields and no method bodies, so all behavior comes from a subclass. The operations cover
 * reporting transactions (discovered, pending, custom, remote and overflow), looking them up by
 * name and entry type or by numeric ID, and exposing the local, remote and known-transaction maps.
 * They also cover handling blacklisted and pending entries, checking a transaction limit and a
 * lockdown flag, and reacting when the transaction monitor is hot enabled or disabled.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.federation;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.csspecific.collections;
using System.Collections.Generic;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{

    /// <summary>
    /// Abstract with no bodies, so a concrete registry must override every member below before it
    /// can be instantiated.
    /// </summary>
    public abstract class ABusinessTransactionRegistry
        : IBTDataLifecycleListener, IBusinessTransactionRegistry
    {
        public abstract void onTransactionMonitorHotDisable();

        public abstract void onTransactionMonitorHotEnable();

        public abstract IList<AgentBusinessTransaction> getAllBusinessTransactions();


        public abstract AgentBusinessTransaction getRegisteredTransaction(string name, string entryPointType, DiscoveryNamingConfig componentLinks);

        /// <summary>
        /// The return type is long?, so a caller must handle null as well as an ID.
        /// </summary>
        public abstract long? findTransactionIDIfExists(string name, string entryPointType);

        public abstract AgentBusinessTransaction getRemoteRegistereredTransaction(long id, IList<ComponentLink> componentLinks);

        public abstract void removeTransaction(string transactionName, string entryType);

        public abstract AgentBusinessTransaction reportDiscoveredTransaction(string transactionName, DiscoveryNamingConfig discoveryConfig, string entryType, BusinessTransactionType? businessTransactionType, long componentID);

        public abstract AgentBusinessTransaction reportPendingDiscoveredTransaction(string transactionName, DiscoveryNamingConfig discoveryConfig, string entryType, BusinessTransactionType? businessTransactionType, long componentID);

        public abstract AgentBusinessTransaction reportCustomTransaction(string transactionName, string entryType, BusinessTransactionType? businessTransactionType, long componentID);

        public abstract AgentBusinessTransaction reportRemoteCustomTransaction(string transactionName, string entryType, long remoteCompID, IList<ComponentLink> componentLinks);

        public abstract AgentBusinessTransaction reportRemoteDiscoveredTransaction(string transactionName, DiscoveryNamingConfig discoveryConfig, string entryType, long remoteCompID, IList<ComponentLink> componentLinks);

        public abstract AgentBusinessTransaction reportRemoteRegisteredTransaction(long id, IList<ComponentLink> componentLinks);

        public abstract ExitCallRegistry getExitCallRegistry();

        public abstract BackendRegistrationDelegate getBackendRegistrationDelegate();

        public abstract FederationMetadataRegistrationDelegate getMetadataRegistrationDelegate();

        public abstract void registerTransactions();

        public abstract int unregisteredTransactionsSize();

        public abstract int registeredTransactionsSize();

        /// <summary>
        /// Takes a nullable ID, matching the long? keys of getLocalRegisteredTransactions and the
        /// elements of getAllBusinessTransactionIDs.
        /// </summary>
        public abstract AgentBusinessTransaction getBusinessTransactionForID(long? id);

        public abstract ICollection<long?> getAllBusinessTransactionIDs();

        public abstract void setBTDataRequest(bool btDataRequest);

        public abstract void setTransactions(ICollection<BusinessTransaction> allKnownTransactions);

        /// <summary>
        /// Remote registrations are keyed by RegisteredBTInfo while local ones are keyed by a long?
        /// ID, so the two maps cannot be searched with the same key.
        /// </summary>
        public abstract ADConcurrentHashMap<RegisteredBTInfo, AgentBusinessTransaction> getRemoteRegisteredTransactions();

        public abstract ADConcurrentHashMap<long?, AgentBusinessTransaction> getLocalRegisteredTransactions();

        public abstract void reportEUMCanEnabled(long id);

        public abstract ADConcurrentHashMap<BTInfo, com.alvirel.ee.agent.util.javalang.ADLong> getKnownTransactions();

        /// <summary>
        /// locate the business transation the error should be reported
        /// </summary>
        public abstract AgentBusinessTransaction findKnownTransaction(string overflowBtName, string pojo, DiscoveryNamingConfig namingConfig, BTInfo info);

        public abstract ICollection<BTInfo> getBlackListedTransactions();

        public abstract void clearBlackListedTransactions();

        public abstract void validatePendingBt(BTInfo btInfo);

        public abstract void filterPendingBt(BTInfo btInfo);

        /// <summary>
        /// The isPendingBT flag lets one method serve both the pending and the non-pending overflow
        /// case, and the transaction type may be null.
        /// </summary>
        public abstract AgentBusinessTransaction reportOverflowBT(string btName, bool isPendingBT, BusinessTransactionType? type);

        public abstract int getTransactionLimit();

        /// <summary>
        /// This and isTransactionUnderLimit are declared separately, so nothing in this class
        /// forces them to be exact opposites.
        /// </summary>
        public abstract bool isTransactionLimitReached();

        public abstract bool isTransactionUnderLimit();

        public abstract bool isBTLockdownInEffect();

        /// <summary>
        /// This setter and isBTLockdownInEffect form a pair, and how the flag affects registration
        /// is left to the subclass.
        /// </summary>
        public abstract void setBTLockdownInEffect(bool value);

        public abstract void onTransactionMonitorServiceProxyEnable();
    }

}
