/*
 * Registers two classes for instrumentation, each with one MethodMatch of type Regex. Both matches
 * share one MethodTransformation built with -1. It is stored in an object variable and recovered
 * with as casts, which return the same instance. The class also overrides the base property q.
 */
using System.Web;
using AlviRel.Agent.Conf;
using AlviRel.Utils.Wrappers;
using con = com.alvirel.ee.controller.api.dto.transactionmonitor;
using System.Xml.Serialization;
using System.Collections.Concurrent;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using CoordinatorService;

namespace AlviRel.Coordinator.Instrumentors
{
    internal sealed class WCFDSEntryInstrumentor : AInstrumentor
    {
        /// <summary>
        /// Every read returns true. As a side effect, each read writes entry 158 of a shared static
        /// byte array: it XORs that entry with entry 430 of another static array and masks the
        /// result with 29.
        /// </summary>
        public override bool q
        {
            get
            {
                bool b = true;
                com.alvirel.ee.agent.appagent.services.transactionmonitor.common.ThreadChainParserUtil.x[158] = (byte)(((uint)com.alvirel.ee.agent.appagent.services.transactionmonitor.common.ThreadChainParserUtil.x[158] ^ (uint)MicrosoftServiceBusEntryInstrumentor.v[430]) & 29u);
                return b;
            }
        }

        public WCFDSEntryInstrumentor()
        {
            this.m_instrumentation = this.CreateXmlInstrumentation(false);
            // Built once with -1; the same object serves both class registrations below.
            object trasformMethod = new AlviRel.Agent.Conf.MethodTransformation(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289249010, 'z', 2), -1);

            // The two registrations differ only in the class name and the method pattern; both use
            // the shared transformation.
            this.m_instrumentation.AddClassToInstrument(
                AlviRel.Utils.Wrappers.br.s(7, 0, 12, 1011693239),
                new MethodMatch(com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles.ha.p(11L, 1, 1859160529), MethodMatchType.Regex, trasformMethod as MethodTransformation)
            );

            this.m_instrumentation.AddClassToInstrument(
                AlviRel.Utils.Wrappers.br.s(7, 29, 4, 1011693196),
                new MethodMatch(com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles.ha.p(2L, 5, 1859160517), MethodMatchType.Regex, trasformMethod as MethodTransformation)
            );
        }
    }
}
