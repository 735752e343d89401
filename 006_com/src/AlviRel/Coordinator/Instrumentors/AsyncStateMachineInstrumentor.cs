/*
 * Excludes two class names by exact match, then instruments one method on subclasses of a base
 * type given by name. Everything is set up in the constructor.
 */
using AlviRel.Agent.Conf;

namespace AlviRel.Coordinator.Instrumentors
{
    internal sealed class AsyncStateMachineInstrumentor : AInstrumentor
    {
        public AsyncStateMachineInstrumentor()
        {
            this.Instrumentation = AInstrumentor.CreateInstrumentation(false);

            // Both exclusions are added before the subclass rule and use StringMatchType.EQUALS,
            // so only exact names are excluded.
            this.Instrumentation.AddClassToIgnore(com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(11L, 1, 543354805), StringMatchType.EQUALS);
            this.Instrumentation.AddClassToIgnore(CoordinatorService.uf.d(2, 1880732436, null), StringMatchType.EQUALS);
            // SUBCLASS_OF widens the match from one named class to the classes deriving from it.
            // The single method match carries a second string and -1.
            this.Instrumentation.AddClassToInstrument(com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737611244, 3, 15), ClassMatchType.SUBCLASS_OF, new MethodMatch(com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty.j(null, 1, 6, 1277666102), com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737611175, 5, 14), -1));
        }
    }

}
