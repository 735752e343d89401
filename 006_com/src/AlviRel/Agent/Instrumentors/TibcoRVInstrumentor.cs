/*
 * Registers two TIBCO Rendezvous methods: Transport send under the exit-send name, and the
 * Listener's message-received firing under the callback name. Each is added with one
 * AddClassAndMethodToInstrument call after the default instrumentation is created.
 */
using System.Reflection;

namespace AlviRel.Agent.Instrumentors
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    sealed class TibcoRVInstrumentor : Instrumentors.AInstrumentor, INetFxInstrumentor
    {
        public const string ExitSendInterceptorName = "TIBCO.Rendezvous exit send";
        public const string CallbackInterceptorName = "TIBCO.Rendezvous Callback";

        public TibcoRVInstrumentor()
        {
            Instrumentation = this.CreateDefaultInstrumentationInstance();
            Instrumentation.AddClassAndMethodToInstrument(Conf.WellKnownTypes.TIBCO_RV_Transport, WellKnownMethodSignatures.TIBCO_RV_Transport_Send, ExitSendInterceptorName, 0 /* Synchronous */);
            Instrumentation.AddClassAndMethodToInstrument(Conf.WellKnownTypes.TIBCO_RV_Listener, WellKnownMethodSignatures.TIBCO_RV_Listener_FireMessageReceived, CallbackInterceptorName, 0 /* Synchronous */);
        }
    }
}
