using AlviRel.Common.Detection;
using AlviRel.Common.Utilities.Reflection;

namespace AlviRel.Agent.Interceptors.Grpc
{
    internal class GrpcAspNetCoreCorrelationGetter : ICorrelationGetter
    {
        private static readonly ReflectorActivator<object, IServerCallContext> _serverCallContextActivator = new ReflectorActivator<object, IServerCallContext>();

        /// <summary>
        /// Reads the header from the request headers of the server call context, the second call parameter.
        /// </summary>
        public string GetCorrelationHeader(IMethodContext methodContext, string headerName)
        {
            var serverCallContextReflector = _serverCallContextActivator.New(methodContext.GetParameterValue(1));
            return serverCallContextReflector.Wrapper?.RequestHeaders?.Wrapper?.GetValue(headerName);
        }
    }
}
