/*
 * Registers one class for instrumentation with four method matches that share one
 * MethodTransformation. The transformation is built once with argument 0 and passed to every
 * match. Any change to that object therefore applies to all four matched methods at once.
 */
using System.Timers;
using AlviRel.Utils.Wrappers;
using System.Xml.Serialization;
using con = com.alvirel.ee.controller.api.dto;
using CoordinatorService;

namespace AlviRel.Coordinator.Instrumentors
{
    internal sealed class TraceErrorInstrumentor : AInstrumentor
    {
        public TraceErrorInstrumentor()
        {
            this.m_instrumentation = this.CreateXmlInstrumentation(false);
            // This single instance is handed to all four matches below, so none of them receives
            // its own copy.
            AlviRel.Agent.Conf.MethodTransformation targetRunMethod = new AlviRel.Agent.Conf.MethodTransformation(com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(6, 847561363, typeof(com.alvirel.ee.transactiondefinition.config.xml.dotnet.wcf.ss), '`'), 0);

            // The class name and each method name are resolved at run time, and the matches are
            // registered in the order they are passed here.
            this.m_instrumentation.AddClassToInstrument(
                com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(14L, 4, 1655670059, 12L),
                new AlviRel.Agent.Conf.MethodMatch(com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737617322, 3, 1), targetRunMethod as AlviRel.Agent.Conf.MethodTransformation),
                new AlviRel.Agent.Conf.MethodMatch(com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(4L, 3, 543358101), targetRunMethod as AlviRel.Agent.Conf.MethodTransformation),
                new AlviRel.Agent.Conf.MethodMatch(con.ErrorConfiguration.j(6, 847561345, typeof(ThreadStartCLR2Instrumentor), 'ý'), targetRunMethod),
                new AlviRel.Agent.Conf.MethodMatch(CoordinatorService.uf.d(8, 1880735447, null), targetRunMethod)
            );
        }
    }
}
