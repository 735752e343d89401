/*
 * Builds an instrumentation description in which three method matches are defined once and
 * attached to two class entries. The first entry gives only a class name. The second matches
 * classes by implemented interface. The constructor sets the inherited Instrumentation property,
 * so the description is complete as soon as the instance exists.
 */
using AlviRel.Agent.Conf;


namespace AlviRel.Coordinator.Instrumentors
{
    internal sealed class ASPdotNETMVCControllerInstrumentor : AInstrumentor
    {
        public ASPdotNETMVCControllerInstrumentor()
        {
            

		    this.Instrumentation = AInstrumentor.CreateInstrumentation(false);
            // Each entry pairs a method name with a second string and -1. The same array is handed
            // to both registrations below.
            MethodMatch[] methodMatches = new MethodMatch[3]{
					new MethodMatch(AlviRel.Utils.Wrappers.br.s(5, 4, 9, 1011687655), CoordinatorService.uf.d(7, 1880732624, null), -1),
					new MethodMatch(com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(1L, 1, 1655673792, 14L), com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles.ha.p(12L, 3, 1859164400), -1),
					new MethodMatch(com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty.j(null, 8, 6, 1277666116), com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737608271, 7, 7), -1)
				};

            this.Instrumentation.AddClassToInstrument(com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737608239, 0, 14), methodMatches);

            // Unlike the call above, this overload passes ClassMatchType.IMPLEMENTS_INTERFACE, so
            // the name is matched against interfaces a class implements.
            this.Instrumentation.AddClassToInstrument(com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737608236, 3, 12), ClassMatchType.IMPLEMENTS_INTERFACE, methodMatches);
        }


    }
}
