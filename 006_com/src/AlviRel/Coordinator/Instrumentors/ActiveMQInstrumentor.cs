/*
 * Registers two class rules on the instrumentation from newInstrumentation(false), with two and
 * four method matches. Each match pairs a method name with a second string and -1, not with a
 * MethodTransformation object. Both calls use the AddClassToInstrument overload that takes no
 * ClassMatchType. The file adds no ignore rule and shares no transformation, so each match stands
 * on its own.
 */
using AlviRel.Agent.Conf;

namespace AlviRel.Coordinator.Instrumentors {
    internal sealed class ActiveMQInstrumentor : AInstrumentor {
        public ActiveMQInstrumentor() {
            // Assigned before the rules because both AddClassToInstrument calls go through this
            // field.
            _instrumentation = newInstrumentation(false);

            // Two method matches on the first class, both in the name, string, -1 form; their
            // second arguments come from the same helper called with different inputs.
            _instrumentation.AddClassToInstrument(
                        com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(1L, 7, 543357574),
                        new MethodMatch(
                            com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(1, 847567878,
                                typeof(com.alvirel.ee.agent.appagent.services.snapshot.callstack.ReverseArray<>), '\u0019'),
                            AzureQueueEntryInstrumentor.o(4, 1185804901, 2, typeof(RemotingMscorlibEntryInstrumentor)),
                            -1),
                        new MethodMatch(
                            AlviRel.Utils.Wrappers.br.s(0, 26, 5, 1011690995),
                            AzureQueueEntryInstrumentor.o(4, 1185804901, 5, typeof(com.alvirel.ee.controller.api.dto.ActivityTraceEventDetails)),
                            -1)
                        );

            // Four method matches on a second class, again in the three-argument name, string, -1
            // form. A new match here should follow the same pattern.
            _instrumentation.AddClassToInstrument(
                        AlviRel.Utils.Wrappers.br.s(5, 6, 4, 1011690855),
                        new MethodMatch(
                            com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles.ha.p(3L, 2, 1859163170),
                            com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(15L, 4, 1655676412, 14L),
                            -1),
                        new MethodMatch(
                            com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737612436, 7, 12),
                            com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(9L, 8, 1655676400, 12L),
                            -1),
                        new MethodMatch(
                            com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289251298, '\u0006', 8),
                            com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(11L, 8, 1655676400, 14L),
                            -1),
                        new MethodMatch(
                            com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(1, 847568698,
                                typeof(com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.dotnet.jms.DotNetJMSNamingSchemeTypeHelper), 'É'),
                            AzureQueueEntryInstrumentor.o(2, 1185805052, 13, typeof(AlviRel.Utils.Collections.kr<>)),
                            -1)
                        );
        }
    }
}
