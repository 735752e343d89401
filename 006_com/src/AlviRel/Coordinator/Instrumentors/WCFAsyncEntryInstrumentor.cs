/*
 * Builds one array of two method matches, each in the name, string, -1 form, and registers it on
 * two different classes, so both classes get identical method handling.
 */
using AlviRel.Agent.Conf;

namespace AlviRel.Coordinator.Instrumentors {
    internal sealed class WCFAsyncEntryInstrumentor : AInstrumentor {
        public WCFAsyncEntryInstrumentor() {
            _instrumentation = newInstrumentation(false);

            // The same array instance is passed to both calls below, making it the one place to
            // change which methods are matched on either class.
            MethodMatch[] asyncMatches = new MethodMatch[] {
                new MethodMatch(
                    AlviRel.Utils.Wrappers.br.s(6, 21, 15, 1011688724),
                    CoordinatorService.uf.d(6, 1880732700, null),
                    -1),
                new MethodMatch(
                    com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(0L, 8, 1655675171, 12L),
                    com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles.ha.p(13L, 4, 1859165445),
                    -1)
            };

            // The two rules differ only in class name. Both use the overload without a
            // ClassMatchType.
            _instrumentation.AddClassToInstrument(
                        com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles.ha.p(7L, 0, 1859165503),
                        asyncMatches
                        );
            _instrumentation.AddClassToInstrument(
                        com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289253634, '¸', 5),
                        asyncMatches
                        );
        }
    }
}
