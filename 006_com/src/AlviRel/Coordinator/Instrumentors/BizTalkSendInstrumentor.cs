/*
 * Registers two separate classes with exact-class matching. Each has one simple-name method match
 * that takes a second string and -1, and the constructor completes the setup.
 */
using AlviRel.Agent.Conf;

namespace AlviRel.Coordinator.Instrumentors
{
    internal sealed class BizTalkSendInstrumentor : AInstrumentor
    {
        public BizTalkSendInstrumentor()
        {
            this.Instrumentation = AInstrumentor.CreateInstrumentation(false);
            // This MethodMatch overload takes a MethodMatchType and a string directly instead of a
            // MethodTransformation object.
            this.Instrumentation.AddClassToInstrument(com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(6L, 7, 543354813), ClassMatchType.MATCHES_CLASS, new MethodMatch(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289255989, '\u000E', 5), MethodMatchType.SIMPLE, com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty.j(null, 9, 6, 1277666546), -1));
            // Same shape as the previous registration, for a different class and method.
            this.Instrumentation.AddClassToInstrument(com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737611158, 3, 15), ClassMatchType.MATCHES_CLASS, new MethodMatch(com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty.j(null, 6, 7, 1277666434), MethodMatchType.SIMPLE, com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty.j(null, 14, 0, 1277666548), -1));
        }
    }

}
