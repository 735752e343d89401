/*
 * Gives a view of gRPC Metadata for reading a header value by key and for adding entries, either
 * as a key and value pair or as a prebuilt Metadata.Entry.
 */
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;
using System;
using AlviRel.Agent.Interceptors.Grpc;

#nullable enable

namespace AlviRel.Agent.Interceptors.Grpc
{
    [NugetPackage("Grpc.Core.Api", Versions = "[2.30.0-pre1,)")]
    [RuntimeTarget("Grpc.Core.Metadata, Grpc.Core.Api", MinimumSupportedVersion = "2.0.0")]
    public interface IMetadata
    {
        public string GetValue(String key);
        public void Add(String key, String value);

        /// <summary>
        /// ReflectionMethod binds AddEntry to the target's Add method, the overload whose parameter
        /// RuntimeType names as Metadata+Entry.
        /// </summary>
        [ReflectionMethod("Add")]
        public void AddEntry([RuntimeType("Grpc.Core.Metadata+Entry, Grpc.Core.Api")] Object entry);
    }
}
