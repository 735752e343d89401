/*
 * Registers one class rule, using the overload without a class match type, with two methods that
 * each get their own MethodTransformationType.Default transformation. The class also reports
 * itself as always enabled.
 */
using AlviRel.Agent.Conf;

namespace AlviRel.Coordinator.Instrumentors {
    internal sealed class WCFRoutingServiceInstrumentor : AInstrumentor {
        /// <summary>
        /// Returns true with no condition, so this property reports the instrumentor as enabled in
        /// every case.
        /// </summary>
        public override bool AlwaysEnabled {
            get {
                return true;
            }
        }

        public WCFRoutingServiceInstrumentor() {
            _instrumentation = newInstrumentation(false);
            // Both matches build separate Default-type transformations with -1, not the
            // Interceptor type used by the thread and task rules.
            _instrumentation.AddClassToInstrument(
                        com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty.j(null, 13, 4, 1277666577),
                        new MethodMatch(
                            com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289253342, 'u', 0),
                            new MethodTransformation(MethodTransformationType.Default,
                                com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty.j(null, 11, 5, 1277667045), -1)),
                        new MethodMatch(
                            com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(9L, 0, 543351535),
                            new MethodTransformation(MethodTransformationType.Default,
                                com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737611442, 6, 1), -1))
                        );
        }
    }
}
