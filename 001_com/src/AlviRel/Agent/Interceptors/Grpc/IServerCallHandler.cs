/*
 * Maps the Grpc.AspNetCore.Server call handler base type onto an interface: the handled method and
 * the async call entry point.
 */
using System.Threading.Tasks;
using AlviRel.Common.Utilities;
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Agent.Interceptors.Grpc
{
    [RuntimeTarget("Grpc.AspNetCore.Server.Internal.CallHandlers.ServerCallHandlerBase`3, Grpc.AspNetCore.Server", MinimumSupportedVersion = "2.0.0")]
    [NugetPackage("Grpc.AspNetCore.Server", Versions = "[2.30,)")]
    public interface IServerCallHandler
    {
        /// <summary>
        /// Read via MethodInvoker, then its Method.
        /// </summary>
        [ReflectionProperty("MethodInvoker", "Method")]
        Reflector<object, IMethod> Method { get; }

        /// <summary>
        /// Both arguments are plain objects; their runtime types are given by the attributes.
        /// </summary>
        Task HandleCallAsyncCore(
           [RuntimeType("Microsoft.AspNetCore.Http.HttpContext, Microsoft.AspNetCore.Http.Abstractions")] object httpContext,
           [RuntimeType("Grpc.AspNetCore.Server.Internal.HttpContextServerCallContext, Grpc.AspNetCore.Server")]object serverCallContext
       );
    }
}
