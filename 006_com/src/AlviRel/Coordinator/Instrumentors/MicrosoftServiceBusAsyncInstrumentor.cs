/*
 * Builds a ClassMatch by hand for one Service Bus sender class and adds two method matches to its
 * method_matches list. It then appends the ClassMatch to the configuration's class_matches.
 */
using System;
using AlviRel.Agent.Conf;

namespace AlviRel.Coordinator.Instrumentors
{
    sealed class MicrosoftServiceBusAsyncInstrumentor : AInstrumentor
    {
        public MicrosoftServiceBusAsyncInstrumentor()
        {
            instrumentation = newXmlGeneratedConf(false);

            // DotNetVersion.ALL is passed, so this entry is not limited to a particular runtime
            // version.
            ClassMatch classMatch = new ClassMatch("Microsoft.ServiceBus.Messaging.Sbmp.AmqpAbraMessageSender", ClassMatchType.Equals, DotNetVersion.ALL);
            classMatch.method_matches.Add(new MethodMatch("EndSendMessage", MethodMatchType.Equals, "AlviRel.Coordinator.InstrumentationConfiguration", -1));
            classMatch.method_matches.Add(new MethodMatch("get_DisplayName", MethodMatchType.Equals, "Microsoft.Coordinator.Instrumentors.MicrosoftServiceBusAsyncInstrumentor", -1));

            // The ClassMatch is a local object, so without this Add neither method match above
            // reaches the configuration.
            instrumentation.class_matches.Add(classMatch);
        }
    }
}
