/*
 * Reads request details from a Cosmos DB DocumentServiceRequest: the operation and resource type,
 * the database and collection names, and the body stream. It targets the same type name in two
 * assemblies, DocumentDB.Core from 2.0.0 and Cosmos.Direct from 2.14.0.
 */
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;
using System;
using System.IO;
using AlviRel.Agent.Interceptors.CosmosDb;

namespace AlviRel.Agent.Interceptors.CosmosDb.Reflectors
{
    /// <summary>
    /// There are two RuntimeTarget entries, one for each assembly that holds the type.
    /// </summary>
    [RuntimeTarget("Microsoft.Azure.Documents.DocumentServiceRequest, Microsoft.Azure.DocumentDB.Core", MinimumSupportedVersion = "2.0.0")]
    [RuntimeTarget("Microsoft.Azure.Documents.DocumentServiceRequest, Microsoft.Azure.Cosmos.Direct", MinimumSupportedVersion = "2.14.0")]
    [NugetPackage("Microsoft.Azure.DocumentDB.Core")]
    [NugetPackage("Microsoft.Azure.Cosmos.Direct", Versions = "(,3)")]
    [NugetPackage("Microsoft.Azure.Cosmos.Direct", Versions = "[3.0.0.25-preview,)")]
    public interface IDocumentServiceRequest
    {
        /// <summary>
        /// Typed Object because its real type is defined in the target assembly.
        /// </summary>
        [ReflectionProperty("OperationType")]
        public Object OperationType { get; }
        [ReflectionProperty("ResourceType")]
        public Object ResourceType { get; }
        [ReflectionProperty("DatabaseName")]
        public string DatabaseName { get; }
        [ReflectionProperty("CollectionName")]
        public string CollectionName { get; }
        /// <summary>
        /// Exposed as a Stream, so reading it advances its position.
        /// </summary>
        [ReflectionProperty("Body")]
        public Stream Body { get; }
    }
}
