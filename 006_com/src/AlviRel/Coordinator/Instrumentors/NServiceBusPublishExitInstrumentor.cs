/*
 * Adds one class rule with ClassMatchType.Contains and a single method match in the name, string,
 * -1 form, not with a MethodTransformation object.
 */
using System;
using AlviRel.Agent.Conf;


namespace AlviRel.Coordinator.Instrumentors {
    sealed class NServiceBusPublishExitInstrumentor : AInstrumentor {
        public NServiceBusPublishExitInstrumentor() {
            _instrumentation = newInstrumentation(false);
            // Any class whose name contains the given text is covered, not just one type.
            _instrumentation.AddClassToInstrument(
                                com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(6L, 5, 543351338),
                                ClassMatchType.Contains,
                                new MethodMatch(
                                    com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289256521, 'f', 3),
                                    com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(6, 847566797,
                                        typeof(com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.HTTPRequestDataGathererConfig), 'Ý'),
                                    -1)
                                );
        }
    }
}
