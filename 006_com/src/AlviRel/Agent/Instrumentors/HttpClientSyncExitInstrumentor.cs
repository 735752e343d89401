/*
 * Intercepts the synchronous Send of HttpClientHandler and SocketsHttpHandler under one
 * interceptor name. It matches by a signature that only has to end with the given text, so the
 * leading part of the signature, such as the return type, is not compared.
 */
using AlviRel.Agent.Conf;
using System.Reflection.Emit;

namespace AlviRel.Agent.Instrumentors
{
    /// <summary>
    /// This is to instrument HttpClient.Send Exit - Note that this is NOT Async.
    /// </summary>
    class HttpClientSyncExitInstrumentor : AInstrumentor
    {
        public const string ExitInterceptorName = "HttpClient Send Exit";

        public HttpClientSyncExitInstrumentor()
        {
            Instrumentation = CreateDefaultInstrumentationInstance();
            Instrumentation.AddClassToInstrument("System.Net.Http.HttpClientHandler",
                new MethodMatch(new StringMatch("Send(System.Net.Http.HttpRequestMessage,System.Threading.CancellationToken)", StringMatchType.EndsWith), MethodMatchType.Signature,
                new MethodTransformation(ExitInterceptorName, 0)));
            // SocketsHttpHandler gets an identical match, so a Send on either handler type reaches
            // the same interceptor.
            Instrumentation.AddClassToInstrument("System.Net.Http.SocketsHttpHandler",
                new MethodMatch(new StringMatch("Send(System.Net.Http.HttpRequestMessage,System.Threading.CancellationToken)", StringMatchType.EndsWith), MethodMatchType.Signature,
                new MethodTransformation(ExitInterceptorName, 0)));
        }
    }
}
