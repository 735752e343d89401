/*
 * Registers two class rules whose method matches each carry their own interceptor transformation,
 * built with MethodTransformationType.Interceptor and -1 instead of a shared object. The first
 * rule uses the overload without a class match type and lists three methods. The second requires
 * an exact class name through ClassMatchType.Equals and lists one method.
 */
using System;
using AlviRel.Agent.Conf;

namespace AlviRel.Coordinator.Instrumentors {
    internal sealed class TaskInstrumentor : AInstrumentor {
        public TaskInstrumentor() {
            // Must run before the rules, which are added through this field.
            _instrumentation = newInstrumentation(false);
            // Three methods, each with a separate MethodTransformation, so changing one
            // interceptor's arguments leaves the other two as they are.
            _instrumentation.AddClassToInstrument(
                        com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty.j(null, 9, 8, 1277666800),
                        new MethodMatch(
                            com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(5, 847566843, typeof(com.ralbevel.ee.dto.pb.HTTPParameterMatchData), '\r'),
                            new MethodTransformation(MethodTransformationType.Interceptor,
                                com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(1L, 5, 543351499), -1)),
                        new MethodMatch(
                            AzureQueueEntryInstrumentor.o(7, 1185807098, 1, typeof(AmplaPatchInstrumentor)),
                            new MethodTransformation(MethodTransformationType.Interceptor,
                                com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289253809, 'x', 3), -1)),
                        new MethodMatch(
                            com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(2, 847566551, typeof(com.alvirel.ee.agent.util.collection.hppc.dx), 'w'),
                            new MethodTransformation(MethodTransformationType.Interceptor,
                                com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(0L, 3, 543351276), -1))
                        );

            // ClassMatchType.Equals limits this rule to the one class name, unlike the rule above,
            // which passes no class match type.
            _instrumentation.AddClassToInstrument(
                        com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(0L, 5, 543351289),
                        ClassMatchType.Equals,
                        new MethodMatch(
                            com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289253825, 'A', 4),
                            new MethodTransformation(MethodTransformationType.Interceptor,
                                com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty.j(null, 3, 7, 1277666913), -1))
                        );
        }
    }
}
