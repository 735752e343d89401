/*
 * Business transaction registration request, sent through inherited IAgentRequest members. Setters
 * hand over items to register or resolve, and getters return collections or maps for the same
 * areas: transactions, backend calls, federated metadata, federated backends and diagnostic data.
 * EUM ids go in as three arrays that have no getters here.
 */
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto.federation;
using com.alvirel.ee.controller.api.dto.transactionmonitor.federation.exitcall;

namespace com.alvirel.ee.rest.controller.request.spi
{
    using System.Collections.Generic;
    using com.alvirel.ee.controller.api.dto;
    using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
    using com.alvirel.ee.events;
    using com.alvirel.ee.events.translate;
    using com.alvirel.ee.util.csspecific.collections;

    public interface IBTRegistrationRequest : IAgentRequest
    {
        void setTransactions(ICollection<com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.BusinessTransaction> businessTransactions);

        /// <summary>
        /// getTransactions, getInvalidTransactions and getUnregisteredTransactions each return
        /// their own BusinessTransaction collection.
        /// </summary>
        ICollection<com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.BusinessTransaction> getTransactions();

        ICollection<com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.BusinessTransaction> getInvalidTransactions();

        ICollection<com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.BusinessTransaction> getUnregisteredTransactions();

        /// <summary>
        /// Unresolved backend calls go in, and getRegisteredBackends returns the same
        /// UnresolvedBackendCallInfo type.
        /// </summary>
        void setUnresolvedBackendCallInfos(ICollection<UnresolvedBackendCallInfo> calls);

        ICollection<UnresolvedBackendCallInfo> getRegisteredBackends();

        void setUnregisteredFederatedMetadataKeys(ICollection<UnregisteredMetadataKey> unregisteredMetadataKeys);

        ICollection<RegisteredMetadata> getRegisteredFederatedMetadataCollection();


        ADMap<long?, NodeResolutionInfo> getResolvedBackendCallInfosMap();

        /// <summary>
        /// Backend ids to resolve are nullable longs, the same key type as
        /// getResolvedBackendCallInfosMap.
        /// </summary>
        void setBackendCallsToResolve(ICollection<long?> set);
        
        void setFederatedUnresolvedBackendsToResolve(FederatedUnresolvedBackendKey[] unresolvedFederatedBackends);

        FederatedUnresolvedBackendKey[] getFederatedUnresolvedBackendsToResolve();

        void registerApplicationDiagnosticData(ICollection<ApplicationDiagnosticData> data);

        /// <summary>
        /// Keyed first by diagnostic data type, then by string, down to nullable long values.
        /// </summary>
        ADMap<ApplicationDiagnosticDataType, ADMap<string, long?>> getRegisteredApplicationDiagnosticDataMap();

        /// <summary>
        /// This call takes nullable longs, while the two auto-enable arrays below take plain longs.
        /// </summary>
        void setEUMCanEnableTransactions(long?[] set);
        
        void setEumAutoEnablePossibleBtIds(long[] possibleBtIds);

        void setEumAutoEnableNotPossibleBtIds(long[] notPossibleBtIds);

        ADMap<string, object> getPayload();
    }
}
