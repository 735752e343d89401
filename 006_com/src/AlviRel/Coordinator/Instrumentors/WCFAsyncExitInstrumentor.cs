/*
 * Registers three classes with the instrumentation object created in the constructor. The first
 * two classes use MethodMatch instances typed as MethodMatchType.Regex, each carrying a method
 * pattern, a transformation name and -1. The third class uses the shorter form, which takes a
 * method name, a transformation name and -1 with no match type. Every name is produced by a
 * run-time lookup call, and the transformations are passed as strings rather than as shared
 * MethodTransformation objects.
 */
using System.Web;
using AlviRel.Agent.Conf;
using AlviRel.Utils.Wrappers;
using con = com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using AlviRel.Coordinator.MachineAgent;
using com.alvirel.ee.events;
using System.Security;
using CoordinatorService;

namespace AlviRel.Coordinator.Instrumentors
{
    internal sealed class WCFAsyncExitInstrumentor : AInstrumentor
    {
        public WCFAsyncExitInstrumentor()
        {
            this.m_instrumentation = this.CreateXmlInstrumentation(false);
            // Three regex matches on the first class, each with its own transformation name and
            // the trailing -1.
            this.m_instrumentation.AddClassToInstrument(
                com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(11L, 0, 543355691),
                new MethodMatch(com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(7, 847561378, typeof(AlviRel.Coordinator.InstrumentationConfiguration.yl), 'z'), MethodMatchType.Regex, com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(13L, 7, 543355882), -1),
                new MethodMatch(com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(5, 847561384, typeof(AlviRel.Coordinator.MachineAgent.ha), '\u0086'), MethodMatchType.Regex, com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(1L, 5, 543355843), -1),
                new MethodMatch(ErrorConfiguration.j(1, 847561419, typeof(tx), '\u0082'), MethodMatchType.Regex, CustomExitPointDefinition.k(10L, 7, 543355454), -1)
            );

            // The second class has a single regex match, built in the same shape as the three
            // above.
            this.m_instrumentation.AddClassToInstrument(
                com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289248833, '\u001E', 1),
                new MethodMatch(AzureQueueEntryInstrumentor.o(1, 1185803517, 11, typeof(com.alvirel.ee.util.memory.calc.ObjectLogger)), MethodMatchType.Regex, com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289249463, '\u0006', 6), -1)
            );

            // The third class uses the constructor that omits MethodMatchType, unlike the regex
            // matches above.
            this.m_instrumentation.AddClassToInstrument(
                com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(4L, 1, 543355571),
                new MethodMatch(com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(1, 847562086, typeof(com.alvirel.ee.util.xml.vj), '\u0004'), AzureQueueEntryInstrumentor.o(7, 1185803481, 3, typeof(com.alvirel.ee.agent.appagent.services.transactionmonitor.spi.ITransactionEntryPointInterceptor)), -1)
            );
        }
    }
}
