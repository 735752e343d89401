/*
 * Registers the begin, end and completion points of HttpWebRequest's asynchronous calls so that
 * five named interceptors can observe them. The same begin and end signatures are registered on
 * both HttpWebRequest and WebRequest, and GetResponseAsync is registered only on WebRequest.
 * LazyAsyncResult.Complete is added as a separate completion hook. Every match here passes -1 as
 * its last argument, where the response instrumentors pass 0.
 */
using System.Reflection;
using AlviRel.Agent.Conf;
using System.Reflection.Emit;

namespace AlviRel.Agent.Instrumentors
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
    sealed class HttpWebRequestAsyncExitInstrumentor : AInstrumentor
    {
        public const string BeginExitInterceptorName ="HTTPRequest Begin Exit";
        public const string BeginGetRequestStreamInterceptorName = "HTTPRequest BeginGetRequestStream";
        public const string AsyncEndInterceptorName = "HTTPRequest Async End Exit";
        public const string AsyncResultCompleteInterceptorName = "HTTP AsyncResult Complete";
        public const string GetResponseAsyncExitInterceptorName = "HTTPRequest GetResponseAsync Exit";

        public HttpWebRequestAsyncExitInstrumentor()
        {
            Instrumentation = CreateDefaultInstrumentationInstance();

            Instrumentation.AddClassToInstrument("System.Net.HttpWebRequest",
                new MethodMatch("System.IAsyncResult BeginGetResponse(System.AsyncCallback,System.Object)", BeginExitInterceptorName, -1),
                new MethodMatch("System.IAsyncResult BeginGetRequestStream(System.AsyncCallback,System.Object)", BeginGetRequestStreamInterceptorName, -1),
                new MethodMatch("System.Net.WebResponse EndGetResponse(System.IAsyncResult)", AsyncEndInterceptorName, -1));

            // Complete(IntPtr) is the only match on LazyAsyncResult and the only user of the
            // completion interceptor name.
            Instrumentation.AddClassToInstrument("System.Net.LazyAsyncResult",
                new MethodMatch("System.Void Complete(System.IntPtr)", AsyncResultCompleteInterceptorName, -1));

            // WebRequest repeats three of the HttpWebRequest signatures under the same interceptor
            // names and adds the Task-returning GetResponseAsync.
            Instrumentation.AddClassToInstrument("System.Net.WebRequest",
                new MethodMatch("System.Threading.Tasks.Task`1<System.Net.WebResponse> GetResponseAsync()", GetResponseAsyncExitInterceptorName, -1),
                new MethodMatch("System.IAsyncResult BeginGetResponse(System.AsyncCallback,System.Object)", BeginExitInterceptorName, -1),
                new MethodMatch("System.Net.WebResponse EndGetResponse(System.IAsyncResult)", AsyncEndInterceptorName, -1),
                new MethodMatch("System.IAsyncResult BeginGetRequestStream(System.AsyncCallback,System.Object)", BeginGetRequestStreamInterceptorName, -1));
        }
    }
}
