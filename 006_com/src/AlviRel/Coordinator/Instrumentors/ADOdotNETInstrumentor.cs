/*
 * Builds one instrumentation rule set in the constructor. It gets the instrumentation from
 * newInstrumentation(false) and marks one class name to ignore, compared with
 * StringMatchType.Equals. It then registers two class rules whose method matches all use the same
 * MethodTransformation. The first rule matches classes by what they implement and lists ten method
 * matches, most of them by name prefix with any signature. The second rule matches classes that
 * extend or implement a named type and carries one match. Every call goes through the inherited
 * _instrumentation field, so that field must be assigned before any rule is added.
 */
using System;
using AlviRel.Agent.Conf;

namespace AlviRel.Coordinator.Instrumentors {
    internal sealed class ADOdotNETInstrumentor : AInstrumentor {
        
        public ADOdotNETInstrumentor() {
            // Must run first, since each following call dereferences _instrumentation.
            _instrumentation = newInstrumentation(false);
            _instrumentation.AddClassToIgnore(
                com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737608450, 2, 12),
                StringMatchType.Equals
                );

            // A single transformation object is shared by all eleven method matches in both rules,
            // so changing its arguments changes the handling of every one of them.
            MethodTransformation xform = new MethodTransformation(
                com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(5L, 7, 1655675996, 10L),
                0);

            // This rule mixes two MethodMatch forms. The StartsWith/AnySignature ones match any
            // method whose name begins with the text, whatever its parameters. The four
            // two-argument ones use whatever matching that constructor applies by default.
            _instrumentation.AddClassToInstrument(
                com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(7L, 1, 543357248),
                ClassMatchType.Implements,
                new MethodMatch(com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737612410, 6, 12),
                    StringMatchType.StartsWith, MethodMatchType.AnySignature, xform),
                new MethodMatch(com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(7L, 2, 1655676067, 14L),
                    StringMatchType.StartsWith, MethodMatchType.AnySignature, xform),
                new MethodMatch(CoordinatorService.uf.d(0, 1880734693, null),
                    StringMatchType.StartsWith, MethodMatchType.AnySignature, xform),
                new MethodMatch(com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(7, 847568113, typeof(HttpContextCurrentThreadInstrumentor), '»'),
                    StringMatchType.StartsWith, MethodMatchType.AnySignature, xform),
                new MethodMatch(com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(14L, 7, 543357241), xform),
                new MethodMatch(com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(2, 847568774, typeof(AlviRel.Utils.Wrappers.bb), '%'), xform),
                new MethodMatch(CoordinatorService.uf.d(3, 1880734514, null),
                    StringMatchType.StartsWith, MethodMatchType.AnySignature, xform),
                new MethodMatch(com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(4, 847568856, typeof(ADOdotNETInstrumentor), 'T'),
                    StringMatchType.StartsWith, MethodMatchType.AnySignature, xform),
                new MethodMatch(com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(4L, 5, 543357208), xform),
                new MethodMatch(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289251100, '\u0001', 3), xform)
                );

            // ExtendsOrImplements lets this rule cover types that inherit from or implement the
            // named type, not just one with that exact name.
            _instrumentation.AddClassToInstrument(
                com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(13L, 1, 543357009),
                ClassMatchType.ExtendsOrImplements,
                new MethodMatch(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289251683, 'Ê', 2), xform)
                );
           
        }//END public ADOdotNETInstrumentor()
    }

}
