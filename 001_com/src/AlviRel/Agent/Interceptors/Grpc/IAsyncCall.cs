/*
 * Gives a generic view of AsyncCall`2 that exposes its unary call entry points, with TRequest and
 * TResponse as the call's message types.
 */
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;
using System.Threading.Tasks;
using AlviRel.Agent.Interceptors.Grpc;

#nullable enable

namespace AlviRel.Agent.Interceptors.Grpc
{
    /// <summary>
    /// The package range [0.7.0,) starts earlier than the non-generic view's [2.23.0,).
    /// </summary>
    [NugetPackage("Grpc.Core", Versions = "[0.7.0,)")]
    [RuntimeTarget("Grpc.Core.Internal.AsyncCall`2, Grpc.Core", MinimumSupportedVersion = "0.7.0.0")]
    public interface IAsyncCall<TRequest, TResponse>
    {
        public Task<TResponse> UnaryCallAsync(TRequest msg);
        /// <summary>
        /// Synchronous counterpart of UnaryCallAsync, returning TResponse directly.
        /// </summary>
        public TResponse UnaryCall(TRequest msg);
    }
}
