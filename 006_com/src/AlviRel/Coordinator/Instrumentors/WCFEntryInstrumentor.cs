/*
 * Registers one class-and-method pair for instrumentation, using three strings resolved at run
 * time and -1. It also declares a nested Counter type that holds a single long value.
 */
using System.Web;
using AlviRel.Agent.Conf;
using AlviRel.Utils.Wrappers;
using con = com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using CoordinatorService;

namespace AlviRel.Coordinator.Instrumentors
{
    internal sealed class WCFEntryInstrumentor : AInstrumentor
    {
        public WCFEntryInstrumentor()
        {
            this.m_instrumentation = this.CreateXmlInstrumentation(false);
            // One call covers both the class and the method, unlike the AddClassToInstrument form,
            // which takes separate MethodMatch objects.
            this.m_instrumentation.AddClassAndMethodToInstrument(
                com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(2L, 2, 543355420),
                com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289249790, 'b', 4),
                com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(1L, 5, 543355598),
                -1
            );
        }

        /// <summary>
        /// A reference holder for one long, whose Value starts at 0.
        /// </summary>
        internal sealed class Counter
        {
            internal long Value;

            internal Counter()
            {
            }
        }
    }
}
