/*
 * Builds the endpoint reflector for a gRPC call served through ASP.NET Core. The call handler
 * instance is viewed through the IServerCallHandler wrapper, and the full name of the method
 * behind its invoker becomes the GrpcEndPointReflector's name.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices;
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors.Grpc
{
    /// <summary>
    /// Names a call Grpc.AspNetCore's call handler serves after the full name of its method invoker's method.
    /// </summary>
    internal class GrpcAspNetCorePayloadGenerator : ISOAPPayloadGenerator
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.grpc.GrpcAspNetCorePayloadGenerator");

        private static readonly ReflectorActivator<object, IServerCallHandler> _serverCallHandlerActivator =
            new ReflectorActivator<object, IServerCallHandler>();

        public IEndPointReflector getReflector(object invokedObject, string className, string methodName, object[] paramValues)
        {
            // Each null-conditional step stops at a missing wrapper or method, so the reflector is
            // still created, only with a null name.
            var method = _serverCallHandlerActivator.New(invokedObject).Wrapper?.Method?.Wrapper?.FullName;
            Log.Debug($"Creating endpoint reflector with method full name {method}");
            return new GrpcEndPointReflector(method);
        }
    }
}
