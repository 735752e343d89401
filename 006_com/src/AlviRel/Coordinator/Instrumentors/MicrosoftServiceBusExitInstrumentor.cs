/*
 * Registers SendReceiveMessage on classes matched by EndsWith against MicrosoftServiceBusEndpoint
 * for instrumentation, with a helper-returned name and the value 0.
 */
using AlviRel.Agent.Conf;

namespace AlviRel.Coordinator.Instrumentors
{
    /// <summary>
    /// Exit instrumentor for the Microsoft service bus.
    /// </summary>
    internal sealed class MicrosoftServiceBusExitInstrumentor : AInstrumentor
	{
        public MicrosoftServiceBusExitInstrumentor()
        {
        	this.Instrumentation = CreateInstrumentation(false);
            this.Instrumentation.AddClassToInstrument("MicrosoftServiceBusEndpoint", ClassMatchType.EndsWith, new MethodMatch[]
            {
                new MethodMatch("SendReceiveMessage", com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(2L, 0, 543358971), 0)
            });
        }
    }
}
