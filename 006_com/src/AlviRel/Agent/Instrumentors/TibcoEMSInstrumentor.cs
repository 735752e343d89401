/*
 * Registers TIBCO EMS messaging methods: consumer receive calls, the consumer message callback and
 * producer send calls, each mapped to one of three interceptor names. Receive with and without a
 * timeout share the receive name, and both send variants share the send name.
 */
using System.Reflection;

namespace AlviRel.Agent.Instrumentors
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    sealed class TibcoEMSInstrumentor : Instrumentors.AInstrumentor, INetFxInstrumentor
    {
        public const string ExitReceiveInterceptorName = "TIBCO.EMS exit receive";
        public const string CallbackInterceptorName = "TIBCO.EMS Callback";
        public const string ExitSendInterceptorName = "TIBCO.EMS exit send";

        public TibcoEMSInstrumentor()
        {
            Instrumentation = this.CreateDefaultInstrumentationInstance();

            //On receive methods "ExitReceiveInterceptorName" has to go before the base CallbackInterceptorName because we are extracting the message.
            Instrumentation.AddClassToInstrument(Conf.WellKnownTypes.TIBCO_EMS_MessageConsumer,
            new Conf.MethodMatch(WellKnownMethodSignatures.TIBCO_EMS_MessageConsumer_Receive, ExitReceiveInterceptorName, 0 /* Synchronous */),
            new Conf.MethodMatch(WellKnownMethodSignatures.TIBCO_EMS_MessageConsumer_OnMessageCallback, CallbackInterceptorName, 0 /* Synchronous */));

            Instrumentation.AddClassToInstrument(Conf.WellKnownTypes.TIBCO_EMS_MessageProducer,
             new Conf.MethodMatch(WellKnownMethodSignatures.TIBCO_EMS_MessageProducer_Send, ExitSendInterceptorName, 0 /* Synchronous */));


            // MessageConsumer is registered a second time here for the timeout receive, separately
            // from the ordered pair above, and uses the same receive interceptor name.
            Instrumentation.AddClassToInstrument(Conf.WellKnownTypes.TIBCO_EMS_MessageConsumer,
            new Conf.MethodMatch(WellKnownMethodSignatures.TIBCO_EMS_MessageConsumer_ReceiveTimeout, ExitReceiveInterceptorName, 0 /* Synchronous */));

            // A second producer registration adds the send-with-completion signature under the
            // same send name as the plain Send.
            Instrumentation.AddClassToInstrument(Conf.WellKnownTypes.TIBCO_EMS_MessageProducer,
             new Conf.MethodMatch(WellKnownMethodSignatures.TIBCO_EMS_MessageProducer_SendCompletion, ExitSendInterceptorName, 0 /* Synchronous */));
        }
    }
}
