/*
 * Builds a list of excluded class names from servlet exclude rules and gives a rebuilt rule array
 * back to the base discovery config. The constructor and setExcludes both pass the raw rules to
 * the base class first and then run buildExcludeLists over them, so the base rules and the class
 * list are derived again whenever the rules change. Only servlet rules whose class-name match is
 * EQUALS or INLIST add names; other class-name match types are logged at debug level.
 * getExcludedClasses returns the list from the last build that found a servlet class-name rule.
 */
using System;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.http.servlet;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.enums;
using com.alvirel.util.org.apache.log4j;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.config.transactiondefinition
{
    public class AgentMatchPointDiscoveryConfig:MatchPointDiscoveryConfig
    {

        private AlviRel.Coordinator.Instrumentors.RemotingExitInstrumentor.zn loggerHolder;



        /// <summary>
        /// The configuration for version of the agent running in .NET space
        /// </summary>
        /// <param name="enabled">Boolean indicating whether the configuration object is
        /// enabled.</param>
        /// <param name="namingScheme">The naming scheme object to use for naming discovered
        /// transaction points.</param>
        /// <param name="excludes">Array of rule object to declare a match point is to be
        /// excluded from discovery.</param>
        /// <param name="logger">Our internal logger to receive log messages regarding
        /// this configuration.</param>
        public AgentMatchPointDiscoveryConfig(bool enabled, System.Object namingScheme,
                                              ExcludeRule[] excludes, dd logger)
            : base(enabled, namingScheme, excludes)
        {
            loggerHolder.v = logger as dd;
            buildExcludeLists(excludes);
        }



        /// <summary>
        /// The base class first receives the raw array, then the rebuild replaces it with the
        /// derived one; the rebuild calls base.setExcludes, not this override, so it does not come
        /// back into this method.
        /// </summary>
        public override void setExcludes(ExcludeRule[] excludes)
        {
            base.setExcludes(excludes);
            buildExcludeLists(excludes);
        }



        public virtual no<string> getExcludedClasses()
        {
            return v;
        }



        /// <summary>
        /// Rules and classes stay null until the first servlet rule with a class name, so null or
        /// empty input, or input with no such rule, leaves the base rules as the caller set them
        /// and keeps the previous class list.
        /// </summary>
        private void buildExcludeLists(ExcludeRule[] excludes)
        {
            //iterate through excludes and build lists of classes and addresses to shortcircuit
            no<ExcludeRule> rules = null;
            no<string> classes = null;
            if (excludes != null)
            {
                if (excludes.Length > 0)
                {
                    StringMatchType? matchType;
                    foreach (ExcludeRule rule in excludes)
                    {
                        if (rule.getMatchPointRule() is ServletMatchRule)
                        {
                            ServletMatchRule sRule = (ServletMatchRule)rule.getMatchPointRule();
                            StringMatch className = sRule.getClassName();
                            if (className != null)
                            {
                                if (classes == null)
                                {
                                    classes = new no<string>();
                                }
                                if (rules == null)
                                {
                                    rules = new no<ExcludeRule>();
                                    vx.d<ExcludeRule>(rules, excludes);
                                }
                                matchType = className.getMatchType();
                                if (matchType == StringMatchType.EQUALS)
                                {
                                    // An EQUALS rule adds its single pattern, so a rule matching
                                    // "Foo" adds "Foo" to classes and passes the rule to rules.be
                                    // once.
                                    classes.vv(className.getMatchPattern());
                                    rules.be(rule as ExcludeRule);
                                }
                                else if (matchType == StringMatchType.INLIST)
                                {
                                    // Each list entry becomes its own class name, but the rule is
                                    // passed to rules.be only once; an INLIST of three names adds
                                    // three strings and one rule.
                                    foreach (string addr in className.getInList())
                                    {
                                        classes.vv((System.String)addr);
                                    }
                                    rules.be(rule as ExcludeRule);
                                }
                                else
                                {
                                    // Nothing is added to classes or rules for this rule; the only
                                    // effect is a debug message naming the match type.
                                    var typeName = xt.d<StringMatchType>((int)matchType.Value, matchType);
                                    loggerHolder.v.debug("Unsupported string match type '" + typeName
                                                              + "', defaulting to exlcude(ing) this agent."
                                              )
                                        ;
                                }
                            }
                        }
                    }
                }
            }
            if (rules != null)
            {
                // The array is sized to the collected rule count and then filled; base.setExcludes
                // then replaces the raw array that the caller handed to the base class.
                ExcludeRule[] ruleArray = new ExcludeRule[rules.Count];
                vx.i<ExcludeRule>(ruleArray, rules);
                base.setExcludes(ruleArray);
                // The class list is stored here, in the same step as the rule array, so both come
                // from the same pass over the rules.
                this.v = classes;
            }
        }
    }
}
