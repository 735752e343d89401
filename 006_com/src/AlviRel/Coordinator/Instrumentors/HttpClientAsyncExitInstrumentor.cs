/*
 * Registers asynchronous HTTP client methods for instrumentation in two registrations. On
 * System.Net.Http.HttpClient it adds one match whose method names come from an array lookup, plus
 * exact matches for GetAsync, PostAsync and PutAsync. On System.Net.Http it adds an exact match
 * for HttpClientHandler.InternalSendAsync. Every match carries a helper-returned name and the
 * value 0.
 */
using AlviRel.Agent.Conf;

namespace AlviRel.Coordinator.Instrumentors
{
    /// <summary>
    /// Exit instrumentor for asynchronous HttpClient calls.
    /// </summary>
    internal sealed class HttpClientAsyncExitInstrumentor : AInstrumentor
    {
        public HttpClientAsyncExitInstrumentor()
        {
        	this.Instrumentation = CreateInstrumentation(false);
            this.Instrumentation.AddClassToInstrument("System.Net.Http.HttpClient", new MethodMatch[]
            {
                new MethodMatch(new StringMatch(com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(0, 847568486, typeof(com.alvirel.ee.agent.appagent.services.logmonitoring.guidmonitor.LogGuidInjectionConstants), 'i'), StringMatchType.ArrayLookup),
                    MethodMatchType.StringMatch,
                    new MethodTransformation(com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737614202, 8, 13), 0)),
                new MethodMatch("GetAsync", MethodMatchType.ExactMatch, com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty.j(null, 1, 0, 1277668572), 0),
                new MethodMatch("PostAsync", MethodMatchType.ExactMatch, com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty.j(null, 10, 6, 1277668570), 0),
                new MethodMatch("PutAsync", MethodMatchType.ExactMatch, com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty.j(null, 8, 0, 1277668572), 0)
            });

            // Here the class argument is only the namespace, and the method name carries the
            // HttpClientHandler prefix. The first registration, by contrast, gives the full class
            // name.
            this.Instrumentation.AddClassToInstrument("System.Net.Http", new MethodMatch[]
            {
                new MethodMatch("HttpClientHandler.InternalSendAsync", MethodMatchType.ExactMatch, com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737614130, 3, 2), 0)
            });
        }
    }
}
