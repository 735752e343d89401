/*
 * Describes which classes and methods are rewritten for asynchronous data access. Three
 * MethodTransformation objects are created first. Then one class is excluded by exact name, and
 * five class names are registered with exact-class matching. Each registration lists methods that
 * reuse one of those three transformations, so many method matches refer to the same
 * transformation instance. All of this happens in the constructor, which fills the inherited
 * Instrumentation property.
 */
using AlviRel.Agent.Conf;

namespace AlviRel.Coordinator.Instrumentors
{
    internal sealed class AdoDotNetAsyncInstrumentor : AInstrumentor
    {
        public AdoDotNetAsyncInstrumentor()
        {
            // The first transformation is used by every method match in the next three
            // registrations and by the first three matches of the fourth. The second and third
            // transformations appear only in the last two registrations.
            MethodTransformation methodTransformation = new MethodTransformation(com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty.j(null, 6, 7, 1277666009), -1);
            MethodTransformation methodTransformation2 = new MethodTransformation(AlviRel.Utils.Wrappers.br.s(5, 1, 11, 1011687706), -1);
            MethodTransformation methodTransformation3 = new MethodTransformation(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289256434, 'e', 5), -1);
            // Created after the transformations but before any registration, because every call
            // below goes through this instance.
            this.Instrumentation = AInstrumentor.CreateInstrumentation(false);
            // An exclusion by exact name (StringMatchType.EQUALS), registered before any
            // inclusion.
            this.Instrumentation.AddClassToIgnore(com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737608456, 8, 14), StringMatchType.EQUALS);

            // MATCHES_CLASS names a single class, and its one method gets the first
            // transformation.
            this.Instrumentation.AddClassToInstrument(com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(3, 847565316, typeof(Ionic.Zlib.yy), 'ç'), ClassMatchType.MATCHES_CLASS, new MethodMatch(AzureQueueEntryInstrumentor.o(0, 1185807840, 12, typeof(com.alvirel.ee.agent.util.expression.eval.RuntimeExpressionError)), methodTransformation));

            // Three methods of one class, all sharing the first transformation.
            this.Instrumentation.AddClassToInstrument(com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(7, 847565346, typeof(com.alvirel.ee.agent.util.collection.hppc.dl), 'ö'), ClassMatchType.MATCHES_CLASS, new MethodMatch(com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty.j(null, 6, 5, 1277666032), methodTransformation), new MethodMatch(com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737608446, 5, 13), methodTransformation), new MethodMatch(com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty.j(null, 11, 6, 1277665799), methodTransformation));
            // One more class with a single method on the first transformation.
            this.Instrumentation.AddClassToInstrument(com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles.ha.p(14L, 8, 1859164325), ClassMatchType.MATCHES_CLASS, new MethodMatch(AzureQueueEntryInstrumentor.o(7, 1185807847, 1, typeof(com.alvirel.ee.service.analytics.workspace.vq)), methodTransformation));

            // Seven methods on one class. The first three take the first transformation. The
            // remaining four alternate second, third, second, third.
            this.Instrumentation.AddClassToInstrument(com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(1L, 2, 543354203), ClassMatchType.MATCHES_CLASS, new MethodMatch(com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles.ha.p(2L, 4, 1859164465), methodTransformation), new MethodMatch(com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737608442, 1, 1), methodTransformation), new MethodMatch(com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty.j(null, 5, 7, 1277665798), methodTransformation), new MethodMatch(com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(5L, 4, 1655674208, 11L), methodTransformation2), new MethodMatch(com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles.ha.p(3L, 5, 1859164584), methodTransformation3), new MethodMatch(com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(5L, 2, 1655674249, 3L), methodTransformation2), new MethodMatch(com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles.ha.p(15L, 4, 1859165717), methodTransformation3));

            // Five methods use only the second and third transformations, in the order second,
            // third, second, second, third. None of them uses the first.
            this.Instrumentation.AddClassToInstrument(AlviRel.Utils.Wrappers.br.s(8, 26, 12, 1011689269), ClassMatchType.MATCHES_CLASS, new MethodMatch(com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(9L, 8, 543354126), methodTransformation2), new MethodMatch(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289256889, 'ì', 6), methodTransformation3), new MethodMatch(com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(15L, 0, 543354304), methodTransformation2), new MethodMatch(com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(14L, 6, 1655674253, 2L), methodTransformation2), new MethodMatch(com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles.ha.p(12L, 7, 1859165718), methodTransformation3));
        }
    }

}
