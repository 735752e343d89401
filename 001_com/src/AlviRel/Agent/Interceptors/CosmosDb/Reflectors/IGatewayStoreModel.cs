/*
 * Gives a view of the gateway store model that exposes its endpoint manager, from which
 * IGlobalEndpointManager yields the default endpoint. It targets the DocumentDB.Core and
 * Cosmos.Client assemblies.
 */
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;
using System;
using AlviRel.Agent.Interceptors.CosmosDb;


namespace AlviRel.Agent.Interceptors.CosmosDb.Reflectors
{
    /// <summary>
    /// The type sits in different namespaces in the two assemblies, so each assembly gets its own
    /// RuntimeTarget.
    /// </summary>
    [RuntimeTarget("Microsoft.Azure.Documents.GatewayStoreModel, Microsoft.Azure.DocumentDB.Core", MinimumSupportedVersion = "2.0.0")]
    [RuntimeTarget("Microsoft.Azure.Cosmos.GatewayStoreModel, Microsoft.Azure.Cosmos.Client", MinimumSupportedVersion = "3.0.0")]
    [NugetPackage("Microsoft.Azure.DocumentDB.Core")]
    [NugetPackage("Microsoft.Azure.Cosmos")]
    public interface IGatewayStoreModel
    {
        /// <summary>
        /// Wraps the raw endpoint manager as IGlobalEndpointManager.
        /// </summary>
        public Reflector<Object, IGlobalEndpointManager> endpointManager { get; }
    }
}
