/*
 * At construction, builds a fixed instrumentation of the HTTP utility class that covers three
 * methods: getting status code text, adding headers and adding content. Each method is paired with
 * its own id constant.
 */
using AlviRel.Coordinator.InstrumentationConfiguration;
using AlviRel.Coordinator.MachineAgent.Metric;
using AlviRel.Agent.Conf;

namespace AlviRel.Coordinator.Instrumentors 
{
    #region Class: HTTPResponseInstrumentor

    sealed class HTTPResponseInstrumentor : AInstrumentor 
    {
        public HTTPResponseInstrumentor()
        {
            // The configuration has to exist before AddClassToInstrument is called on it.
            Instrumentation = GetNewConfiguration(false);

            Instrumentation.AddClassToInstrument(HTTPUTILITY_CLASS,
                new MethodMatch(METHOD_HTTPUTILITY_GETSTATUSCODETEXT, METHOD_HTTPUTILITY_GETSTATUSCODETEXT_ID, 0),
                new MethodMatch(METHOD_HTTPUTILITY_ADDHEADERS, METHOD_HTTPUTILITY_ADDHEADERS_ID, 0),
                new MethodMatch(METHOD_HTTPUTILITY_ADDCONTENT, METHOD_HTTPUTILITY_ADDCONTENT_ID, 0));
        }
    }
        #endregion
    }
