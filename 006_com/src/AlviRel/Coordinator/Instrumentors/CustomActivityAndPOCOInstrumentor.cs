/*
 * Combines fixed custom-activity class matches with POCO rules from a shared store into one
 * Instrumentation. It rebuilds that object lazily, only when the store reports a newer update
 * time. The constructor turns each custom activity into a ClassMatch once. The Instrumentation
 * getter compares the store's LastUpdated with a cached timestamp. Only when the store is newer
 * does it create a fresh instance, copy in the stored matches and append one ClassMatch per rule.
 * Between updates, each read returns the same cached object.
 */
using System;
using System.Collections.Generic;
using AlviRel.Agent.Conf;
using AlviRel.Agent.Interceptors;
using DefinitionStringMatch = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatch;
using DefinitionStringMatchType = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatchType;
using POCOMatchRule = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.dotnet.poco.POCOMatchRule;

namespace AlviRel.Coordinator.Instrumentors
{
    internal sealed class CustomActivityAndPOCOInstrumentor : AInstrumentor
    {
        private Instrumentation instrumentation;
        private List<ClassMatch> classMatches = new List<ClassMatch>();
        /// <summary>
        /// Starts at DateTime.MinValue, so the first read rebuilds as long as the store's
        /// LastUpdated is later. If LastUpdated is still MinValue, no rebuild happens and the field
        /// stays null.
        /// </summary>
        private DateTime lastUpdate = DateTime.MinValue;

        /// <summary>
        /// Each definition yields one ClassMatch built from its method definition, with a
        /// transformation carrying that activity's own TransformationId. An empty sequence leaves
        /// the list empty.
        /// </summary>
        public CustomActivityAndPOCOInstrumentor(IEnumerable<CustomActivityDefinition> customActivities)
        {
            foreach (CustomActivityDefinition customActivity in customActivities)
            {
                this.classMatches.Add(AInstrumentor.CreateClassMatch(customActivity.PojoMethodDefinition, new MethodTransformation(com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty.j(null, 5, 5, 1277666510), customActivity.TransformationId)));
            }
        }

        public override Instrumentation Instrumentation
        {
            get
            {
                // Only a strictly newer timestamp triggers a rebuild. An equal one reuses the
                // cached object.
                if (this.lastUpdate < InstrumentationConfiguration.PocoRuleStore.Instance.LastUpdated)
                {
                    this.lastUpdate = InstrumentationConfiguration.PocoRuleStore.Instance.LastUpdated;
                    // A new object is built on each rebuild instead of clearing the previous one.
                    // A caller still holding the old instance keeps the earlier rule set.
                    this.instrumentation = AInstrumentor.CreateInstrumentation(true);
                    // Constructor-built matches come first, ahead of the rule-derived ones. The
                    // same ClassMatch objects are added again on every rebuild.
                    this.instrumentation.class_matches.AddRange(this.classMatches);

                    // One ClassMatch per rule. The rule's context set is turned into a
                    // transformation id by TransformationIds.ForContexts.
                    foreach (KeyValuePair<POCOMatchRule, HashSet<ControllerConfigurationContext>> entry in InstrumentationConfiguration.PocoRuleStore.Instance.Rules)
                    {
                        POCOMatchRule rule = entry.Key;
                        HashSet<ControllerConfigurationContext> contexts = entry.Value;
                        // Class pattern and match type are converted from the rule's definition
                        // types, and every rule-derived match uses DotNetVersion.ANY.
                        ClassMatch classMatch = new ClassMatch(AInstrumentor.ToPattern(rule.getClassMatch()), AInstrumentor.ToClassMatchType(rule.getMatchClassType()), DotNetVersion.ANY);
                        DefinitionStringMatch[] methodMatches = rule.getMethodMatch();

                        for (int index = 0; index < methodMatches.Length; index++)
                        {
                            DefinitionStringMatch methodMatch = methodMatches[index];
                            // Each method match gets its own transformation object, but all
                            // matches of one rule carry the same context-derived id.
                            MethodTransformation transformation = new MethodTransformation(com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty.j(null, 10, 2, 1277666541), TransformationIds.ForContexts(contexts));
                            DefinitionStringMatchType? matchType = methodMatch.getMatchType();

                            // An EQUALS pattern starting with '@' becomes a signature match.
                            // TrimStart removes every leading '@', so both "@M" and "@@M" become
                            // "M". A missing match type skips this branch.
                            if (matchType.HasValue && matchType.Value == DefinitionStringMatchType.EQUALS && methodMatch.getMatchPattern()[0] == '@')
                            {
                                classMatch.method_matches.Add(new MethodMatch(methodMatch.getMatchPattern().TrimStart('@'), MethodMatchType.SIGNATURE, transformation));
                            }
                            else
                            {
                                // Every other case, including a null match type, goes through
                                // ToPattern as a simple-name match.
                                classMatch.method_matches.Add(new MethodMatch(AInstrumentor.ToPattern(methodMatch), MethodMatchType.SIMPLE, transformation));
                            }
                        }

                        // Added after its method loop, so a rule with no method matches still
                        // contributes an empty ClassMatch.
                        this.instrumentation.class_matches.Add(classMatch);
                    }
                }

                // Returns the cached object when nothing changed. Before the first rebuild it is
                // null.
                return this.instrumentation;
            }
        }
    }

}
