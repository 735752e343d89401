using com.alvirel.ee.agent.appagent.services.transactionmonitor.http;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet;

namespace AlviRel.Agent.Interceptors
{
    // Class for net.HTTPResponseStatusCodeFromResponseInterceptor
    // The other integration points are the .Net HttpResponse, and the Java server equilvalent: HTTPResponseStatusCodeInterceptor
    internal class HTTPResponseStatusCodeFromResponseInterceptor : HTTPResponseStatusCodeInterceptor<ServletURIExtractor>
    {
        public const string Name = "HTTPResponseStatusCodeFromResponse";

        public override string getName()
        {
            return Name;
        }
    }
}
