/*
 * Gives a view of the replicated resource client, the step between IStoreClient and
 * IGlobalAddressResolver on the way to the default endpoint. It targets the same type name in
 * DocumentDB.Core and Cosmos.Direct, with the same version gap as IDocumentServiceRequest.
 */
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;
using System;
using AlviRel.Agent.Interceptors.CosmosDb;


namespace AlviRel.Agent.Interceptors.CosmosDb.Reflectors
{
    [RuntimeTarget("Microsoft.Azure.Documents.ReplicatedResourceClient, Microsoft.Azure.DocumentDB.Core", MinimumSupportedVersion = "2.0.0")]
    [RuntimeTarget("Microsoft.Azure.Documents.ReplicatedResourceClient, Microsoft.Azure.Cosmos.Direct", MinimumSupportedVersion = "2.14.0")]
    [NugetPackage("Microsoft.Azure.DocumentDB.Core")]
    [NugetPackage("Microsoft.Azure.Cosmos.Direct", Versions = "(,3)")]
    [NugetPackage("Microsoft.Azure.Cosmos.Direct", Versions = "[3.0.0.25-preview,)")]
    public interface IReplicatedResourceClient
    {
        /// <summary>
        /// RuntimeResolution is set here, as on the Service Bus InnerBatch members, while
        /// IStoreClient.replicatedResourceClient carries no ReflectorTest attribute.
        /// </summary>
        [ReflectorTest(RuntimeResolution = true)]
        public Reflector<Object, IGlobalAddressResolver> addressResolver { get; }
    }
}
