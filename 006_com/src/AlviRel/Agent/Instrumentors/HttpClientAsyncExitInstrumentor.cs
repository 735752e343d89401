using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class HttpClientAsyncExitInstrumentor : AInstrumentor
    {
        /// <summary>
        /// All three handlers share this interceptor and id 0, so exits from them are
        /// indistinguishable by transformation.
        /// </summary>
        public const string ExitInterceptorName = "HttpClient SendAsync Begin Exit";

        public HttpClientAsyncExitInstrumentor()
        {
            // The EndsWith match ignores the return type and any declaring prefix, so any
            // signature ending in this parameter list matches.
            Instrumentation = CreateDefaultInstrumentationInstance(false);

            /* class declaration */
            /* some products inherit from the classes, thus cannot distinctly identify specific types
             * intended for instrumentation. The 'loosest' match that could be used is an issue
             * substantiated more by decompilation work and core fx releases. */
            /* skipping instrumentation on HttpMessageHandler as abstract base and the NetworkHandler (which relies on the SocketsHttpHandler */

            Instrumentation.AddClassToInstrument("System.Net.Http.HttpClientHandler",
                new MethodMatch(new StringMatch("SendAsync(System.Net.Http.HttpRequestMessage,System.Threading.CancellationToken)", StringMatchType.EndsWith),
                                    MethodMatchType.Signature,
                                    new MethodTransformation(ExitInterceptorName, 0)));
            // SocketsHttpHandler is registered separately from HttpClientHandler, so both classes
            // are instrumented.
            Instrumentation.AddClassToInstrument("System.Net.Http.SocketsHttpHandler",
                new MethodMatch(new StringMatch("SendAsync(System.Net.Http.HttpRequestMessage,System.Threading.CancellationToken)", StringMatchType.EndsWith),
                                    MethodMatchType.Signature,
                                    new MethodTransformation(ExitInterceptorName, 0)));
            // WinHttpHandler is included in case the application uses it.
            Instrumentation.AddClassToInstrument("System.Net.Http.WinHttpHandler",
                new MethodMatch(new StringMatch("SendAsync(System.Net.Http.HttpRequestMessage,System.Threading.CancellationToken)", StringMatchType.EndsWith),
                                    MethodMatchType.Signature,
                                    new MethodTransformation(ExitInterceptorName, 0)));
            
        }
    }
}
