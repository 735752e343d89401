using System.Reflection;

namespace AlviRel.Agent.Instrumentors
{
    /// <summary>
    /// WCF async exit call for proxies
    /// Instruments the  client side since the server side is refelcted by WCFAsyncEntryInstrumentor.
    /// Proxy api:
    /// BeginProcessRequest -> InvokeProcessRequest -> InvokeBeginService -> (CommunicationObject)Begin.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    sealed class WCFAsyncExitInstrumentor : AWCFAsyncExitInstrumentor, INetFxInstrumentor
    {
        public const string InvokeBeginInterceptorName = "WCF Async InvokeBegin";
        public WCFAsyncExitInstrumentor()
        {
            // Only InvokeBeginService on the channel proxy is added here, on top of whatever the
            // base class registers; the base class already supplies Instrumentation, so it is not
            // created again.
            Instrumentation.AddClassToInstrument(Conf.WellKnownTypes.SystemServiceModelChannelsServiceChannelProxy,
                new Conf.MethodMatch("System.Runtime.Remoting.Messaging.IMethodReturnMessage InvokeBeginService(System.Runtime.Remoting.Messaging.IMethodCallMessage,System.ServiceModel.Dispatcher.ProxyOperationRuntime)", InvokeBeginInterceptorName));
        }
    }
}
