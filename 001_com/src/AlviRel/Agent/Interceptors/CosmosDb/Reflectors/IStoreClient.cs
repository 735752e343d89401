/*
 * Gives a view of the store client, the first step in the direct-mode chain: its replicated
 * resource client leads to the address resolver and then to the endpoint manager.
 */
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;
using System;
using AlviRel.Agent.Interceptors.CosmosDb;


namespace AlviRel.Agent.Interceptors.CosmosDb.Reflectors
{
    [RuntimeTarget("Microsoft.Azure.Documents.StoreClient, Microsoft.Azure.DocumentDB.Core", MinimumSupportedVersion = "2.0.0")]
    [RuntimeTarget("Microsoft.Azure.Documents.StoreClient, Microsoft.Azure.Cosmos.Direct", MinimumSupportedVersion = "2.14.0")]
    [NugetPackage("Microsoft.Azure.DocumentDB.Core")]
    [NugetPackage("Microsoft.Azure.Cosmos.Direct", Versions = "(,3)")]
    [NugetPackage("Microsoft.Azure.Cosmos.Direct", Versions = "[3.0.0.25-preview,)")]
    public interface IStoreClient
    {
        /// <summary>
        /// Wraps the raw member as IReplicatedResourceClient.
        /// </summary>
        public Reflector<Object, IReplicatedResourceClient> replicatedResourceClient { get; }
    }
}
