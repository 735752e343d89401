/*
 * Holds instrumentation built from POCO rule configurations. Each update builds a complete new set
 * and swaps it in atomically.
 */
using System.Collections.Generic;
using System.Reflection;
using AlviRel.Agent.Conf;
using AlviRel.Agent.InstrumentationConfiguration;
using static AlviRel.Shared.DtoToConf;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.dotnet.poco;

namespace AlviRel.Agent.Instrumentors
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal class POCOInstrumentor : AInstrumentor
    {
        /// <summary>
        /// Volatile so that the swap in UpdateInstrumentation is visible to other threads without
        /// locking.
        /// </summary>
        private volatile Instrumentation _instrumentation;

        public POCOInstrumentor()
        {
            // Starts from the default instance with true, the value UpdateInstrumentation also
            // uses for every rebuilt set.
            _instrumentation = CreateDefaultInstrumentationInstance(true);
        }

        public override Instrumentation Instrumentation => _instrumentation;

        public void UpdateInstrumentation(IEnumerable<POCOBasedRuleConfig> ruleConfigs)
        {
            // The previous set is discarded, not merged, so rules missing from ruleConfigs stop
            // being instrumented.
            var customInstrumentation = CreateDefaultInstrumentationInstance(true);
            foreach (var ruleConfig in ruleConfigs)
            {
                POCOMatchRule rule = ruleConfig.Rule;
                var classMatch = new ClassMatch(DtoStringMatchToPb(rule.getClassMatch()), DtoClassMatchTypeToPb(rule.getMatchClassType()), DotNetVersion.DotNetAny);
                // A null or empty display name keeps the rule name that ClassMatch was created
                // with.
                if (!string.IsNullOrEmpty(rule.getDisplayName()))
                {
                    classMatch.RuleName = rule.getDisplayName();
                }

                foreach (var methodMatch in rule.getMethodMatch())
                {
                    // The rule id is narrowed from its type to int, and it is passed together with
                    // the service-endpoint flag to every method match of the rule.
                    classMatch.MethodMatches.Add(DtoPocoMethodMatchToPb(methodMatch, (int)ruleConfig.Id, ruleConfig.IsServiceEndpoint));
                }
                customInstrumentation.ClassMatches.Add(classMatch);
            }
            // Published only after all rules are added, so readers see either the old set or the
            // complete new one.
            _instrumentation = customInstrumentation;
        }
    }
}
