/*
 * Registers a single interception on the SOAP HTTP client protocol type. Its Invoke method, which
 * takes a string and an object array and returns an object array, reports under the "SOAP Exit"
 * interceptor name.
 */
using System.Reflection;

namespace AlviRel.Agent.Instrumentors
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    sealed class SOAPExitInstrumentor : Instrumentors.AInstrumentor, INetFxInstrumentor
    {
        public const string InterceptorName = "SOAP Exit";

        public SOAPExitInstrumentor()
        {
            Instrumentation = this.CreateDefaultInstrumentationInstance();

            Instrumentation.AddClassAndMethodToInstrument(Conf.WellKnownTypes.SystemWebServicesProtocolsSoapHttpClientProtocol, WellKnownMethodSignatures.ObjectArrayInvokeStringObjectArray, InterceptorName, 0 /* Synchronous */);
        }
    }
}
