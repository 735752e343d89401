/*
 * Gives a view of a Grpc.Net.Client call with its channel address, method descriptor and request
 * headers, and a handle to the response.
 */
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;
using System;
using AlviRel.Agent.Interceptors.Grpc;

#nullable enable

namespace AlviRel.Agent.Interceptors.Grpc
{
    [NugetPackage("Grpc.Net.Client", Versions = "[2.30,)")]
    [RuntimeTarget("Grpc.Net.Client.Internal.GrpcCall`2, Grpc.Net.Client", MinimumSupportedVersion = "2.0.0")]
    public interface IGrpcCall
    {
        /// <summary>
        /// Nullable; the path goes to Channel, then to its Address.
        /// </summary>
        [ReflectionProperty("Channel", "Address")]
        public Uri? Address { get; }

        /// <summary>
        /// Wrapped as IMethod to expose the service and method names.
        /// </summary>
        public Reflector<Object, IMethod> Method { get; }

        [ReflectionProperty("Options", "Headers")]
        public Reflector<Object, IMetadata> Headers { get; }

        /// <summary>
        /// Returned as IAsyncResult, which Task implements, so the caller gets the response task
        /// without its generic type.
        /// </summary>
        public IAsyncResult GetResponseAsync();
    }
}
