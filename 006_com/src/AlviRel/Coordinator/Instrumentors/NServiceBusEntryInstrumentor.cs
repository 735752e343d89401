/*
 * Sets up five class rules that send every matched method through one shared entry transformation.
 * The instrumentation comes from newInstrumentation(false), a single MethodTransformation is
 * built, and each AddClassToInstrument call names a class and one or two methods. The calls use
 * the two-argument MethodMatch form and the overload without a ClassMatchType. Nothing is marked
 * to ignore.
 */
using AlviRel.Agent.Conf;

namespace AlviRel.Coordinator.Instrumentors
{
    sealed class NServiceBusEntryInstrumentor : AInstrumentor
    {
        public NServiceBusEntryInstrumentor()
        {
            // Must precede the rules, since each AddClassToInstrument call below goes through
            // _instrumentation.
            _instrumentation = newInstrumentation(false);

            // One instance is reused by all six method matches, so editing its arguments changes
            // what happens to every matched method in this file.
            MethodTransformation xformEntry = new MethodTransformation(
                com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(4, 847566640, typeof(q.tt), 'ä'), 0);

            _instrumentation.AddClassToInstrument(
                                              com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(10L, 1, 1655674761, 6L),
                                              new MethodMatch(com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737611660, 3, 6), xformEntry)
                                              );

            _instrumentation.AddClassToInstrument(
                                   com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty.j(null, 12, 6, 1277666363),
                                   new MethodMatch(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289256634, 'ÿ', 7), xformEntry)
                                  );

            _instrumentation.AddClassToInstrument(
                                com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(3L, 4, 543351574),
                                new MethodMatch(com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(7, 847566639,
                                    typeof(com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.dotnet.asp.ASPDotNetNamingSchemeTypeHelper), '\u008E'), xformEntry )
                               );

            // The only rule here with two methods. Both point at the same xformEntry, so the two
            // methods get identical treatment.
            _instrumentation.AddClassToInstrument(
                                AzureQueueEntryInstrumentor.o(7, 1185807037, 10,
                                    typeof(com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.StringError)),
                                new MethodMatch(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289256477, '\u001C', 0), xformEntry), 
                                new MethodMatch(com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(15L, 0, 543351770), xformEntry)
                              );

            _instrumentation.AddClassToInstrument(
                                    com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737611594, 4, 0),
                                    new MethodMatch(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289256474, 'S', 7), xformEntry)
                                  );
        }
    }
}
