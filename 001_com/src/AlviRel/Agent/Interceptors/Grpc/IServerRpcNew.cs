/*
 * Gives a server-side view of a new Grpc.Core RPC, exposing the called method name and the request
 * metadata.
 */
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;
using System;
using AlviRel.Agent.Interceptors.Grpc;

#nullable enable

namespace AlviRel.Agent.Interceptors.Grpc
{
    [NugetPackage("Grpc.Core", Versions = "[2.23.0,)")]
    [RuntimeTarget("Grpc.Core.Internal.ServerRpcNew, Grpc.Core", MinimumSupportedVersion = "2.0.0.0")]
    public interface IServerRpcNew
    {
        public string Method { get; }

        /// <summary>
        /// Uses the same IMetadata view as the client-side headers, so lookup by key works here
        /// too.
        /// </summary>
        public Reflector<Object, IMetadata> RequestMetadata { get; }
    }
}
