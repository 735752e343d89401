/*
 * Attaches the same four method matches to two class names. Both registrations use the overload
 * without an explicit class-match type. The constructor sets the whole description, so the
 * Instrumentation property is ready once the instance exists.
 */
using AlviRel.Agent.Conf;


namespace AlviRel.Coordinator.Instrumentors
{
    internal sealed class AspDotNetWebApiInstrumentor : AInstrumentor
    {
        public AspDotNetWebApiInstrumentor()
        {
            

		    this.Instrumentation = AInstrumentor.CreateInstrumentation(false);
            // Four entries, each a method name, a second string and -1. This one array is passed
            // to both registrations below.
            MethodMatch[] methodMatches = new MethodMatch[4] {
				new MethodMatch(AlviRel.Utils.Wrappers.br.s(8, 13, 15, 1011687537), CoordinatorService.uf.d(2, 1880732470, null), -1),
				new MethodMatch(com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(8L, 7, 1655673396, 3L), CoordinatorService.uf.d(7, 1880732467, null), -1),
				new MethodMatch(com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty.j(null, 10, 2, 1277666055), com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737608200, 7, 7), -1),
                new MethodMatch(com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(14L, 6, 543354848), com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737608205, 2, 14), -1)
            };

            // The first class name receives the full list of four matches.
            this.Instrumentation.AddClassToInstrument(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289255940, '\u0010', 4), methodMatches);

            // The second class name receives the identical array, so changing its contents before
            // these calls would affect both registrations.
            this.Instrumentation.AddClassToInstrument(AlviRel.Utils.Wrappers.br.s(2, 30, 3, 1011687454), methodMatches);
        }

       
    }
}
