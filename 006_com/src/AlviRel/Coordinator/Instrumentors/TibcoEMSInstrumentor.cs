/*
 * Registers the classes and methods that the coordinator instruments for one integration. The
 * constructor first obtains the instrumentation object from CreateXmlInstrumentation(false) and
 * then adds two classes to it, the first with two method matches and the second with one. Every
 * class name, method name and transformation name comes from a lookup call at run time rather than
 * from a literal.
 */
using System.Web;
using AlviRel.Agent.Conf;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity;
using con = com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using CoordinatorService;

namespace AlviRel.Coordinator.Instrumentors
{
    internal sealed class TibcoEMSInstrumentor : AInstrumentor
    {
        public TibcoEMSInstrumentor()
        {
            // This must run before the AddClassToInstrument calls, because they all go through the
            // m_instrumentation field set here.
            this.m_instrumentation = this.CreateXmlInstrumentation(false);

            // Each MethodMatch pairs a method name with a transformation name and an integer,
            // which is 0 in every match in this file.
            this.m_instrumentation.AddClassToInstrument(
                com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(13L, 7, 543358203),
                new MethodMatch(com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(7, 847561341, typeof(com.ralbevel.ee.rest.controller.proto.request.DoublePB), 'x'), AzureQueueEntryInstrumentor.o(5, 1185803702, 8, typeof(com.alvirel.ee.util.clock.vv.bj)), 0),
                new MethodMatch(AlviRel.Utils.Wrappers.br.s(4, 30, 13, 1011693307), CoordinatorService.uf.d(1, 1880735469, null), 0)
            );

            this.m_instrumentation.AddClassToInstrument(
                AlviRel.Utils.Wrappers.br.s(7, 0, 12, 1011693267),
                new MethodMatch(com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles.ha.p(3L, 8, 1859160344), com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(2L, 6, 1655669459, 10L), 0)
            );
        }
    }
}
