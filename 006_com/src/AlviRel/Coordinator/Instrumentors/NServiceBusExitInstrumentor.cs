/*
 * Registers one class rule with ClassMatchType.Contains, so a class only needs to contain the
 * given text in its name. Two methods of each such class go through one shared exit
 * transformation.
 */
using System;
using AlviRel.Agent.Conf;

namespace AlviRel.Coordinator.Instrumentors
{
    sealed class NServiceBusExitInstrumentor : AInstrumentor
    {
        public NServiceBusExitInstrumentor()
        {
            _instrumentation = newInstrumentation(false);

            MethodTransformation xformExit = new MethodTransformation(
                                                com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(6, 847566797,
                                                    typeof(com.alvirel.ee.controller.api.dto.InfoPointMetricDefinition), '\n'), 0
                                             );

            // Contains matching can reach more classes than an exact name would, and both listed
            // methods apply to each class it hits.
            _instrumentation.AddClassToInstrument(
                com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(5L, 1, 1655674843, 4L),
                ClassMatchType.Contains,
                new MethodMatch(com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles.ha.p(15L, 4, 1859166185), xformExit),
                new MethodMatch(com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty.j(null, 1, 8, 1277666710), xformExit)
                                    );
            
        }
    }
}
