/*
 * Splits a match-point exclude list into a fast class-name set and a reduced rule array. Servlet
 * rules that match the class name by EQUALS or INLIST feed their names into excludedClasses and
 * are dropped from the array passed to the base class. A disabled servlet rule without a class
 * name, with priority -1 and a rule id, is handed to AgentBusinessTransaction as the Java
 * auto-discovery rule. Both the constructor and setExcludes rerun this pass.
 */
using System;

using com.alvirel.ee.util.csspecific;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.http;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.http.servlet;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.util.stringop;

using AlviRel.Log;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.config.transactiondefinition {
	public class AgentMatchPointDiscoveryConfig : MatchPointDiscoveryConfig {

		/// <summary>
		/// The logger is assigned before the pass because the pass logs.
		/// </summary>
		public AgentMatchPointDiscoveryConfig(bool enabled, object namingScheme, ExcludeRule[] excludes, ILogger logger) : base(enabled, namingScheme, excludes) {

			this.logger = logger;
			buildOptimizedSetForServletClassNameMatch(excludes);
		}

		/// <summary>
		/// Setting excludes first stores the full list in the base class; the pass then replaces it
		/// with the reduced array when it applies.
		/// </summary>
		public override void setExcludes(ExcludeRule[] excludes) {
			base.setExcludes(excludes);
			buildOptimizedSetForServletClassNameMatch(excludes);
		}

		public virtual ADHashSet<string> getExcludedClasses() {
			return excludedClasses;
		}

		/// <summary>
		/// Null or empty excludes leave the stored state as it is, and so does a list with no
		/// servlet class-name rule, because only then is optimizedExcludes created.
		/// </summary>
		private void buildOptimizedSetForServletClassNameMatch(ExcludeRule[] excludes) {
			if (null != excludes && excludes.Length > 0) {
				ADHashSet<ExcludeRule> optimizedExcludes = null;
				ADHashSet<string> excludedClassesHashSet = null;
				foreach (ExcludeRule exclude in excludes) {
					IMatchPointRule matchPointRule = exclude.getMatchPointRule();
					if (matchPointRule is ServletMatchRule) {
						
						ServletMatchRule servletRule = (ServletMatchRule) matchPointRule;
						StringMatch classNameMatch = servletRule.getClassName();
						if (null != classNameMatch) {
							
							if (null == excludedClassesHashSet) {
								excludedClassesHashSet = new ADHashSet<string>();
							}
							if (null == optimizedExcludes) {
								optimizedExcludes = new ADHashSet<ExcludeRule>();
								// The copy starts with every rule, and matched rules are removed
								// from it, so rules that can't use the class-name set stay in
								// place.
								CollectionHelper.addAll(optimizedExcludes, excludes);
							}
							StringMatchType? matchType = classNameMatch.getMatchType();
							switch (matchType) {
								
								case StringMatchType.EQUALS:
									excludedClassesHashSet.add(classNameMatch.getMatchPattern());
									optimizedExcludes.remove(exclude);
									break;
								
								case StringMatchType.INLIST:
									foreach (string inlistClass in classNameMatch.getInList()) {
										excludedClassesHashSet.add(inlistClass);
									}
									optimizedExcludes.remove(exclude);
									break;

								default:
									// Other match types stay as rules and are only logged by enum
									// name.
									string matchName = EnumHelper.getName((int)matchType.Value, matchType);
									logger.Debug($@"When building optimized excludes, ignored match type {matchName} in exclude rule.");
									break;
							}
						}
						else {
							//get java auto discovery rule
							if (!servletRule.isEnabled() && servletRule.getPriority() == -1 &&
							    StringOperations.isNotEmpty(servletRule.getRuleId())) {
								AgentBusinessTransaction.setJavaAutoDiscoveryRule(servletRule);
								logger.Debug("Found Java Auto Discovery Rule id in Controller config response.");

								if (optimizedExcludes != null) {
									optimizedExcludes.remove(exclude);
								}
							}
						}
					}
				}
				//may came to update optimized set of excludes
				if (null != optimizedExcludes) {
					// The array is sized to the rules that remain, in the set's iteration order.
					ExcludeRule[] updatedExcludes = new ExcludeRule[optimizedExcludes.Count];
					CollectionHelper.addAllToArray(updatedExcludes, optimizedExcludes);
					base.setExcludes(updatedExcludes);
					// The class-name set is replaced only together with the reduced rule array.
					this.excludedClasses = excludedClassesHashSet;
				}
			}
		}

        [NonSerialized]
        private readonly ILogger logger;

        /// <summary>
        /// NonSerialized, so after deserialization both fields are unset until the pass runs again.
        /// </summary>
        [NonSerialized]
        private ADHashSet<string> excludedClasses;
	}
}
