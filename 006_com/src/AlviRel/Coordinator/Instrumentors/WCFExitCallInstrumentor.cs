/*
 * Registers two class entries with ClassMatchType.Interface. Both entries share one array of two
 * method matches, and both matches share one MethodTransformation created with 0. Because the same
 * array instance goes to both AddClassToInstrument calls, the two entries carry identical method
 * rules.
 */
using System.Web;
using AlviRel.Agent.Conf;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.agent.util.shared.bounded.collections;
using CoordinatorService;

namespace AlviRel.Coordinator.Instrumentors
{
    internal sealed class WCFExitCallInstrumentor : AInstrumentor
    {
        public WCFExitCallInstrumentor()
        {
            this.m_instrumentation = this.CreateXmlInstrumentation(false);
            // One transformation instance is shared by both matches in the array below.
            object transformmethod = new AlviRel.Agent.Conf.MethodTransformation(com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(0, 847561461, typeof(SharedBoundedConcurrentLinkedQueue<>), 'ñ'), 0);

            // The array is built once and passed to both registrations.
            var target = new[] {
                new AlviRel.Agent.Conf.MethodMatch(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289248886, 'Ü', 4), transformmethod as MethodTransformation),
                new AlviRel.Agent.Conf.MethodMatch(AzureQueueEntryInstrumentor.o(5, 1185803323, 2, typeof(NLogInstrumentor)), transformmethod as MethodTransformation)
            };

            // The as cast returns the same array, because target is already a MethodMatch[].
            this.m_instrumentation.AddClassToInstrument(
				AzureQueueEntryInstrumentor.o(1, 1185803382, 11, typeof(com.alvirel.ee.util.memory.calc.ObjectLogger)),
				AlviRel.Agent.Conf.ClassMatchType.Interface,
				target as MethodMatch[]);
            // This passes the same array as the call above, without a cast.
            this.m_instrumentation.AddClassToInstrument(
            	CoordinatorService.uf.d(6, 1880735333, null),
                AlviRel.Agent.Conf.ClassMatchType.Interface,
                target);
        }
    }
}
