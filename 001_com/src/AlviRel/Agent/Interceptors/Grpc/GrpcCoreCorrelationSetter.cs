/*
 * Reads an incoming correlation header on the gRPC Core server side. The first argument of the
 * intercepted call is wrapped as a server RPC, and the header value is looked up in its request
 * metadata.
 */
using AlviRel.Common.Detection;
using AlviRel.Common.Utilities.Reflection;

namespace AlviRel.Agent.Interceptors.Grpc
{
    internal class GrpcCoreCorrelationSetter : ICorrelationGetter
    {
        private static readonly ReflectorActivator<object, IServerRpcNew> _serverRpcNewActivator = new ReflectorActivator<object, IServerRpcNew>();

        public string GetCorrelationHeader(IMethodContext methodContext, string headerName)
        {
            var serverRpcNewReflector = _serverRpcNewActivator.New(methodContext.GetParameterValue(0));
            // Returns null when the request metadata is absent instead of throwing.
            return serverRpcNewReflector.Wrapper.RequestMetadata?.Wrapper.GetValue(headerName);
        }
    }
}
