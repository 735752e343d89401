/*
 * Gives a view of the global address resolver, the link between IReplicatedResourceClient and
 * IGlobalEndpointManager in the chain that starts at IStoreClient and ends at the default
 * endpoint.
 */
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;
using System;

namespace AlviRel.Agent.Interceptors.CosmosDb.Reflectors
{
    /// <summary>
    /// As with the gateway store model, the namespace differs between DocumentDB.Core and
    /// Cosmos.Client.
    /// </summary>
    [RuntimeTarget("Microsoft.Azure.Documents.Routing.GlobalAddressResolver, Microsoft.Azure.DocumentDB.Core", MinimumSupportedVersion = "2.0.0")]
    [RuntimeTarget("Microsoft.Azure.Cosmos.Routing.GlobalAddressResolver, Microsoft.Azure.Cosmos.Client", MinimumSupportedVersion = "3.0.0")]
    [NugetPackage("Microsoft.Azure.DocumentDB.Core")]
    [NugetPackage("Microsoft.Azure.Cosmos")]
    public interface IGlobalAddressResolver
    {
        /// <summary>
        /// Has the same member name and typed side as IGatewayStoreModel.endpointManager, so both
        /// chains end at IGlobalEndpointManager.
        /// </summary>
        public Reflector<Object, IGlobalEndpointManager> endpointManager { get; }
    }
}
