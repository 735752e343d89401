/*
 * Builds the endpoint reflector for gRPC Core server calls from the method carried by the
 * intercepted call's first argument. The activator uses ReflectorType.Strong. Before the reflector
 * is created, the method is logged at debug level.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices;
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors.Grpc
{
    internal class GrpcCorePayloadGenerator : ISOAPPayloadGenerator
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.grpc.GrpcPayloadGenerator");

        private static readonly ReflectorActivator<object, IServerRpcNew> _serverRpcNewActivator =
            new ReflectorActivator<object, IServerRpcNew>(ReflectorType.Strong);

        public IEndPointReflector getReflector(object invokedObject, string className, string methodName, object[] paramValues)
        {
            // The null-conditional Wrapper access passes a null method on to GrpcEndPointReflector
            // when no wrapper is available. paramValues must hold at least one element.
            var method = _serverRpcNewActivator.New(paramValues[0]).Wrapper?.Method;
            Log.Debug($"Creating endpoint reflector with method full name {method}");
            return new GrpcEndPointReflector(method);
        }
    }
}
