/*
 * Final link of the Cosmos endpoint chains: it exposes only defaultEndpoint as a Uri and is
 * reached from both the gateway store model and the global address resolver.
 */
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;
using System;

namespace AlviRel.Agent.Interceptors.CosmosDb.Reflectors
{
    /// <summary>
    /// Uses the same two-assembly layout as the gateway store model and the address resolver.
    /// </summary>
    [RuntimeTarget("Microsoft.Azure.Documents.Routing.GlobalEndpointManager, Microsoft.Azure.DocumentDB.Core", MinimumSupportedVersion = "2.0.0")]
    [RuntimeTarget("Microsoft.Azure.Cosmos.Routing.GlobalEndpointManager, Microsoft.Azure.Cosmos.Client", MinimumSupportedVersion = "3.0.0")]
    [NugetPackage("Microsoft.Azure.DocumentDB.Core")]
    [NugetPackage("Microsoft.Azure.Cosmos")]
    public interface IGlobalEndpointManager
    {
        /// <summary>
        /// Returned as a plain Uri, so no further Reflector wrapping is needed.
        /// </summary>
        public Uri defaultEndpoint { get; }
    }
}
