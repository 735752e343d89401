/*
 * Holds two separate rule sets. An abstract base registers three exact-class rules with
 * interceptor transformations and reports itself as always enabled. Two sealed subclasses with
 * empty constructors inherit that setup unchanged and differ only as distinct types. A further
 * sealed class ignores one class by exact name, then applies one shared method match to three
 * class rules that use exact, contains and extends class matching.
 */
using System;
using AlviRel.Agent.Conf;

namespace AlviRel.Coordinator.Instrumentors {
    internal abstract class ThreadStartInstrumentor : AInstrumentor {
        /// <summary>
        /// Returns true with no condition, so both subclasses inherit this and report true
        /// regardless of any state.
        /// </summary>
        public override bool AlwaysEnabled {
            get {
                return true;
            }
        }

        /// <summary>
        /// Protected because only subclasses construct it. C# runs it before each subclass
        /// constructor body, and those bodies are empty, so every rule comes from here.
        /// </summary>
        protected ThreadStartInstrumentor() {
            _instrumentation = newInstrumentation(false);

            // This rule and the next pin both the class (Equals) and the method
            // (MethodMatchType.Exact), so only that exact method name on that exact class is
            // intercepted.
            _instrumentation.AddClassToInstrument(
                        com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty.j(null, 7, 8, 1277666657),
                        ClassMatchType.Equals,
                        new MethodMatch(
                            com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737611530, 2, 12),
                            MethodMatchType.Exact,
                            new MethodTransformation(MethodTransformationType.Interceptor,
                                AlviRel.Utils.Wrappers.br.s(7, 17, 12, 1011688794), -1))
                        );

            _instrumentation.AddClassToInstrument(
                        AlviRel.Utils.Wrappers.br.s(5, 11, 1, 1011688759),
                        ClassMatchType.Equals,
                        new MethodMatch(
                            CoordinatorService.uf.d(1, 1880732685, null),
                            MethodMatchType.Exact,
                            new MethodTransformation(MethodTransformationType.Interceptor,
                                AlviRel.Utils.Wrappers.br.s(0, 30, 8, 1011688797), -1))
                        );

            // The third rule also matches the class exactly, but its two method matches pass no
            // MethodMatchType and rely on that constructor's matching.
            _instrumentation.AddClassToInstrument(
                        com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289253277, 'á', 0),
                        ClassMatchType.Equals,
                        new MethodMatch(
                            com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(12L, 2, 543351319),
                            new MethodTransformation(MethodTransformationType.Interceptor,
                                com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737611517, 6, 15), -1)),
                        new MethodMatch(
                            com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289253309, 'ï', 6),
                            new MethodTransformation(MethodTransformationType.Interceptor,
                                com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737611515, 0, 12), -1))
                        );
        }
    }

    /// <summary>
    /// Adds no rules of its own. Its setup comes entirely from the base constructor, so it matches
    /// ThreadStartCLR4Instrumentor in everything but its type.
    /// </summary>
    internal sealed class ThreadStartCLR2Instrumentor : ThreadStartInstrumentor {
        public ThreadStartCLR2Instrumentor() {
        }
    }

    /// <summary>
    /// Like the CLR2 variant, the empty constructor relies on the base constructor for every rule
    /// and for AlwaysEnabled.
    /// </summary>
    internal sealed class ThreadStartCLR4Instrumentor : ThreadStartInstrumentor {
        public ThreadStartCLR4Instrumentor() {
        }
    }

    /// <summary>
    /// Independent of the thread classes above. It builds its own instrumentation with one ignore
    /// rule and three class rules.
    /// </summary>
    internal sealed class ADOdotNETConnectionInstrumentor : AInstrumentor {
        public ADOdotNETConnectionInstrumentor() {
            _instrumentation = newInstrumentation(false);
            _instrumentation.AddClassToIgnore(
                                com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737608449, 1, 3),
                                StringMatchType.Equals
                                );

            // The 0 argument matches the form used for the shared transformations in the other
            // files.
            MethodTransformation xXform = new MethodTransformation(
                                                        com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(8L, 1, 1655676372, 7L),
                                                        0 );
            // One MethodMatch object holding xXform is reused by all three class rules, so the
            // same method and transformation apply to every class they match.
            MethodMatch xMatch = new MethodMatch(
                                                        com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(6, 847568091,
                                                            typeof(com.alvirel.ee.controller.api.dto.transactionmonitor.ADStackTraceElement), '·'),
                                                        xXform );
            
            _instrumentation.AddClassToInstrument(
                            com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(3, 847565316, typeof(com.alvirel.ee.events.tn), '¢'),
                            ClassMatchType.Equals,
                            xMatch
                            );
             

            // Contains widens this rule to any class whose name includes the text, while the rule
            // above needs an exact name.
            _instrumentation.AddClassToInstrument(
                        com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(7L, 1, 1655675974, 0L),
                        ClassMatchType.Contains,
                        xMatch
                        );
            // Extends matches by inheritance from the named type rather than by name text.
            _instrumentation.AddClassToInstrument(
                        com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(0L, 5, 1655675970, 2L),
                        ClassMatchType.Extends,
                        xMatch
                        );
           
        }//END public ADOdotNETConnectionInstrumentor()
    }

}
