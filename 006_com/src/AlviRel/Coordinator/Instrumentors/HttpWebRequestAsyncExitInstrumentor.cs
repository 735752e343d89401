/*
 * Builds one instrumentation configuration for outgoing HTTP calls. It registers three
 * HttpWebRequest methods (the begin and end response calls and an internal response-processing
 * method), HttpResponse.Write, and four HttpWebResponse property getters. Each method name is
 * paired with a type name and the value -1.
 */
using AlviRel.Agent.Conf;

namespace AlviRel.Coordinator.Instrumentors
{
    sealed class HttpWebRequestAsyncExitInstrumentor : AInstrumentor
    {
        public HttpWebRequestAsyncExitInstrumentor()
        {
            // The configuration is created first because every AddClassToInstrument call below is
            // made on this one object.
            instrumentation = newXmlGeneratedConf(false);
            instrumentation.AddClassToInstrument("System.Net.HttpWebRequest",
                new MethodMatch[] {
                    new MethodMatch("BeginGetResponse", "AlviRel.Agent.Engines.IntelliHttpWebRequestManager", -1),
                    new MethodMatch("EndGetResponse", "AlviRel.Agent.Engines.IntelliHttpWebRequestManager", -1),
                    new MethodMatch("TryProcessSyncClientCallResponse", "System.Net.HttpWebRequest", -1)
                });

            instrumentation.AddClassToInstrument("System.Web.HttpResponse",
                new MethodMatch[] {
                    new MethodMatch("Write", "AlviRel.Agent.Engines.ResponseSizeProcessor", -1)
                }
            );

            // Properties are matched by their compiled accessor names, since C# compiles a
            // property getter X to a method named get_X.
            instrumentation.AddClassToInstrument("System.Net.HttpWebResponse",
                new MethodMatch[] {
                    new MethodMatch("get_ResponseUri", "AlviRel.Agent.Engines.IntelliHttpWebRequestManager", -1),
                    new MethodMatch("get_StatusCode", "System.Net.HttpWebRequest", -1),
                    new MethodMatch("get_ContentLength", "System.Net.HttpWebRequest", -1),
                    new MethodMatch("get_Headers", "AlviRel.Agent.Engines.IntelliHttpWebRequestManager", -1)
                }
            );
        }
    }
}
