/*
 * Gives a view of the unary server call handler, whose HandleCall receives a new RPC and a
 * completion queue, both typed Object and named by RuntimeType.
 */
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;
using System;
using System.Threading.Tasks;
using AlviRel.Agent.Interceptors.Grpc;

#nullable enable

namespace AlviRel.Agent.Interceptors.Grpc
{
    /// <summary>
    /// The package range starts at 0.15.0, while the RuntimeTarget minimum is 1.0.0.0.
    /// </summary>
    [NugetPackage("Grpc.Core", Versions = "[0.15.0,)")]
    [RuntimeTarget("Grpc.Core.Internal.UnaryServerCallHandler`2, Grpc.Core", MinimumSupportedVersion = "1.0.0.0")]
    public interface IUnaryServerCallHandler
    {
        /// <summary>
        /// The newRpc argument is the type that IServerRpcNew targets, so it can be viewed through
        /// IServerRpcNew to read the method and request metadata.
        /// </summary>
        public Task HandleCall(
            [RuntimeType("Grpc.Core.Internal.ServerRpcNew, Grpc.Core")] Object newRpc,
            [RuntimeType("Grpc.Core.Internal.CompletionQueueSafeHandle, Grpc.Core")] Object cq);
    }
}
