using System.Collections.Generic;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.federation;
using com.alvirel.ee.controller.api.dto.transactionmonitor.federation.exitcall;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.rest.controller.request.spi
{

    /// <summary>
    /// The transaction registration request to be sent to the Single-Tenant Controller.
    /// </summary>
    public interface IBTRegistrationRequest : IAgentRequest, IAppAgentRequest
    {
        /// <summary>
        /// Replaces the set of transactions this request asks the controller to register; read back
        /// the outcome with the getters below.
        /// </summary>
        void setTransactions(ICollection<BusinessTransaction> businessTransactions);

        /// <summary>
        /// Get all transactions that were successfully registered.
        /// </summary>
        /// <returns> all transactions that were successfully registered.</returns>
        ICollection<BusinessTransaction> getTransactions();

        /// <summary>
        /// Return all transactions that could not be registered.
        /// </summary>
        /// <returns> transactions that could not be registered. </returns>
        ICollection<BusinessTransaction> getInvalidTransactions();
        /// <summary>
        /// Transactions that were neither registered nor rejected as invalid, so they can be sent
        /// again in a later request.
        /// </summary>
        ICollection<BusinessTransaction> getUnregisteredTransactions();

        /// <summary>
        /// Backend calls whose identity the controller is asked to resolve; the resolved entries
        /// come back through getRegisteredBackends.
        /// </summary>
        void setUnresolvedBackendCallInfos(ICollection<UnresolvedBackendCallInfo> calls);

        ICollection<UnresolvedBackendCallInfo> getRegisteredBackends();

        /// <summary>
        /// Used to set the list of Backend calls that need to be resolved for the metadata key in the payload of the request. The resolution
        /// involves retrieving Database connection and label.
        /// 
        /// @since 4.4
        /// </summary>
        /// <param name="unregisteredMetadataKeys"> </param>

        void setUnregisteredFederatedMetadataKeys(ICollection<UnregisteredMetadataKey> unregisteredMetadataKeys);

        /// <summary>
        /// This method returns all backend resolution information(db connection string and label) that was registered in the controller for a given set of exit point metadata.
        /// 
        /// @since 4.4
        /// </summary>
        /// <returns>
        /// registeredMetadataCollection
        /// A collection of the registered metadata response sent by the controller </returns>
        ICollection<RegisteredMetadata> getRegisteredFederatedMetadataCollection();

        /// <summary>
        /// Keys are nullable longs, so a lookup must use a long? key, and an absent id yields no
        /// entry rather than a default.
        /// </summary>
        ADMap<long?, NodeResolutionInfo> getResolvedBackendCallInfosMap();

        /// <summary>
        /// Ids of backend calls to resolve; the results are read from
        /// getResolvedBackendCallInfosMap.
        /// </summary>
        void setBackendCallsToResolve(ICollection<long?> set);

        /// <summary>
        /// Federated backends are passed as an array; the same array is read back through the
        /// getter below.
        /// </summary>
        void setFederatedUnresolvedBackendsToResolve(FederatedUnresolvedBackendKey[] unresolvedFederatedBackends);


        FederatedUnresolvedBackendKey[] getFederatedUnresolvedBackendsToResolve();

        void registerApplicationDiagnosticData(ICollection<ApplicationDiagnosticData> data);

        /// <summary>
        /// Nested map grouped by diagnostic data type, then by a string name, giving a nullable
        /// long per entry.
        /// </summary>
        ADMap<ApplicationDiagnosticDataType, ADMap<string, long?>> getRegisteredApplicationDiagnosticDataMap();

        /// <summary>
        /// Transaction ids that end user monitoring may enable; the elements are nullable longs.
        /// </summary>
        void setEUMCanEnableTransactions(long?[] set);

        /// <summary>
        /// Two separate arrays split transaction ids by whether end user monitoring auto enable is
        /// possible for them.
        /// </summary>
        void setEumAutoEnablePossibleBtIds(long[] possibleBtIds);

        void setEumAutoEnableNotPossibleBtIds(long[] notPossibleBtIds);

        /// <summary>
        /// Raw key/value payload of the request, exposed as a map of string to object.
        /// </summary>
        ADMap<string, object> getPayload();
    }

}
