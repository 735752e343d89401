/*
 * Works out which business transaction a match point payload belongs to by checking rule
 * definitions in order and building a ResolvedTransaction from the first match.
 * resolveCustomTransaction first tries the POJO rules attached to a transformation id in the BCI
 * engine and, if one matches, copies rule ids from the caller's custom definitions onto the
 * matched rule. Otherwise it falls back to matching the caller's custom definitions directly. A
 * DEFERRED answer from the name resolver stops the search. When no rule matches, the shared
 * CONSTANT_TX is returned instead of null.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.bciengine;
using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo.transaction;
using com.alvirel.ee.agent.util.collection;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.mutable;
using com.alvirel.ee.util.stringop;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	public class TransactionResolver
	{
		/// <summary>
		/// Shared result meaning "no matched rule"; every caller gets this same instance, so it
		/// must not be modified.
		/// </summary>
		public static readonly ResolvedTransaction CONSTANT_TX = new ResolvedTransaction();

		private static readonly ILogger logger = new LazyLogger("com.alvirel.TransactionResolver");

		private static readonly IComparer<CustomMatchPointDefinition> CUSTOM_RULES_COMPARATOR = new TransactionMatchPointConfig.CustomMatchPointDefinitionComparator();

		/// <summary>
		/// Returns CONSTANT_TX straight away when the monitor has no BCI engine, without trying any
		/// rule.
		/// </summary>
		public static ResolvedTransaction resolveCustomTransaction(IList<CustomMatchPointDefinition> customDefinitions, IMatchPointPayload matchPointPayload, IMatchPointRuleMatcher ruleMatcher, int transformationId, ITransactionMonitor transactionMonitor, bool isTransient, bool isServiceEndpoint, bool entryPointEnabled)
		{
			IBCIEngineService bciEngine = transactionMonitor.getBciEngine();
			if (bciEngine == null)
			{
				return CONSTANT_TX;
			}
			// An id of zero or below skips the engine lookup, so the transformation step yields
			// null and resolution falls through to the custom definitions.
			TransformationInfo transformationInfo = (transformationId <= 0) ? null : bciEngine.geTransformationRuleEngine().getTransformationInfo(transformationId);
			ResolvedTransaction resolvedTransaction = resolveTransactionUsingTransformationInfo(transformationInfo, matchPointPayload, ruleMatcher, isTransient, isServiceEndpoint, entryPointEnabled);
			if (resolvedTransaction != null)
			{
				// For each definition whose rule is Equals to the matched one but carries a
				// different id, that id is copied onto the matched rule, so Equals here does not
				// compare ids. Example: matched id 5, equal definition with id 7, and the rule
				// ends up with id 7. If several equal definitions differ, the last one in the list
				// wins.
				foreach (CustomMatchPointDefinition customDefinition in customDefinitions)
				{
					IMatchPointRule matchedRule = resolvedTransaction.getMatchedCustomMatchPointDefinition().getMatchPointRule();
					IMatchPointRule definitionRule = customDefinition.getMatchPointRule();
					if (matchedRule.Equals(definitionRule) && matchedRule.getRuleId() != definitionRule.getRuleId())
					{
						logger.Debug(string.Format("Updated the ruleID in the BT from {0} to {1}", matchedRule.getRuleId(), definitionRule.getRuleId()));
						matchedRule.setRuleId(definitionRule.getRuleId());
					}
				}
				return resolvedTransaction;
			}
			return resolveTransactionUsingCustomRules(customDefinitions, matchPointPayload, ruleMatcher, entryPointEnabled);
		}

		/// <summary>
		/// Returns null, not CONSTANT_TX, when there is no info, no rules or no match, which is how
		/// resolveCustomTransaction knows to fall back.
		/// </summary>
		private static ResolvedTransaction resolveTransactionUsingTransformationInfo(TransformationInfo info, IMatchPointPayload matchPointPayload, IMatchPointRuleMatcher ruleMatcher, bool isTransient, bool isServiceEndpoint, bool entryPointEnabled)
		{
			if (info != null)
			{
				TransformationRule[] matchingTransformationRules = info.getMatchingTransformationRules();
				if (matchingTransformationRules != null && matchingTransformationRules.Length != 0)
				{
					IList<CustomMatchPointDefinition> customRules = convertTransactionRulesToPojoRulesForBTs(matchingTransformationRules, isTransient, isServiceEndpoint);
					// Sorting fixes which rule wins, because matchRulesByPayload stops at the
					// first MATCH.
					CollectionHelper.sort<CustomMatchPointDefinition>(customRules, CUSTOM_RULES_COMPARATOR);
					ADHashSet<string> matchedNames = new ADHashSet<string>();
					// The payload check is skipped here, so a rule can only match through a
					// matcher that also implements IMatchPointNameResolver; any other matcher
					// gives NO_MATCH and this step returns null.
					CustomMatchPointDefinition customMatchPointDefinition = matchRulesByPayload(customRules, matchPointPayload, ruleMatcher, matchedNames, true, entryPointEnabled);
					if (customMatchPointDefinition != null)
					{
						ADHashSet<CustomMatchPointDefinition> matchedRules = new ADHashSet<CustomMatchPointDefinition>();
						matchedRules.add(customMatchPointDefinition);
						return createResolvedTransactionFromMatchedRules(matchedRules, matchedNames, customMatchPointDefinition);
					}
				}
			}
			return null;
		}

		private static IList<CustomMatchPointDefinition> convertTransactionRulesToPojoRulesForBTs(TransformationRule[] rules, bool isTransient, bool isForSEP)
		{
			IList<CustomMatchPointDefinition> list = new List<CustomMatchPointDefinition>();
			foreach (TransformationRule transformationRule in rules)
			{
				if (transformationRule.getTransformationRuleContext() != null)
				{
					ATransformationRuleContext transformationRuleContext = transformationRule.getTransformationRuleContext();
					if (isPojoRuleContext(transformationRuleContext, isTransient, isForSEP))
					{
						CustomMatchPointDefinition ruleContextTransaction = getRuleContextTransaction(transformationRuleContext);
						list.Add(ruleContextTransaction);
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Both flags must agree with the context. Example: isTransient true and isSEP false accept
		/// only contexts with isTransientBT true and isServiceEndPoint false.
		/// </summary>
		private static bool isPojoRuleContext(ATransformationRuleContext ruleContext, bool isTransient, bool isSEP)
		{
			bool hasContext = ruleContext != null;
			bool isPojoContext = ruleContext is POJOMatchRuleContext;
			if (!hasContext || !isPojoContext)
			{
				return false;
			}
			POJOMatchRuleContext pojoMatchRuleContext = (POJOMatchRuleContext)ruleContext;
			bool transientMatches = isTransient == pojoMatchRuleContext.isTransientBT();
			bool serviceEndPointMatches = isSEP == pojoMatchRuleContext.isServiceEndPoint();
			return transientMatches && serviceEndPointMatches;
		}

		private static CustomMatchPointDefinition getRuleContextTransaction(ATransformationRuleContext ruleContext)
		{
			return ((POJOMatchRuleContext)ruleContext).getTransaction();
		}

		/// <summary>
		/// When entryPointEnabled is false every rule is skipped and the result is null.
		/// </summary>
		private static CustomMatchPointDefinition matchRulesByPayload(IList<CustomMatchPointDefinition> customRules, IMatchPointPayload matchPointPayload, IMatchPointRuleMatcher ruleMatcher, ADHashSet<string> matchedNames, bool ignoreMatchPayload, bool entryPointEnabled)
		{
			foreach (CustomMatchPointDefinition customRule in customRules)
			{
				if (!entryPointEnabled || !customRule.getMatchPointRule().isEnabled())
				{
					logger.Debug(string.Format("Either Entry point type {0} or Match point rule {1} is not enabled", customRule.getEntryPointTypeString(), customRule.getMatchPointRule()));
					continue;
				}
				TransactionMatchType? transactionMatchType = matchRuleAndPopulateMatchNames(matchPointPayload, ruleMatcher, customRule, matchedNames, ignoreMatchPayload);
				if (transactionMatchType.HasValue)
				{
					// A null result or any value other than MATCH and DEFERRED moves on to the
					// next rule.
					switch (transactionMatchType.Value)
					{
					default:
						continue;
					case TransactionMatchType.MATCH:
						return customRule;
					// DEFERRED ends the search at once, so later rules are not tried even if they
					// would match.
					case TransactionMatchType.DEFERRED:
						return null;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Unlike the transformation step, this path runs the payload matcher on each rule before
		/// name resolution.
		/// </summary>
		public static ResolvedTransaction resolveTransactionUsingCustomRules(IList<CustomMatchPointDefinition> customTransactionRules, IMatchPointPayload matchPointPayload, IMatchPointRuleMatcher ruleMatcher, bool entryPointEnabled)
		{
			ADHashSet<CustomMatchPointDefinition> matchedRules = new ADHashSet<CustomMatchPointDefinition>();
			ADHashSet<string> matchedNames = new ADHashSet<string>();
			CustomMatchPointDefinition customMatchPointDefinition = matchRulesByPayload(customTransactionRules, matchPointPayload, ruleMatcher, matchedNames, false, entryPointEnabled);
			if (customMatchPointDefinition != null)
			{
				matchedRules.add(customMatchPointDefinition);
			}
			return createResolvedTransactionFromMatchedRules(matchedRules, matchedNames, customMatchPointDefinition);
		}

		/// <summary>
		/// Builds a ResolvedTransaction from a rule match: no rule gives CONSTANT_TX, collected
		/// names give an empty rule set plus those names, and no names give the matched rule set.
		/// Callers add a rule only when matchedCustomRule is non-null, so it is non-null whenever a
		/// result is built.
		/// </summary>
		protected internal static ResolvedTransaction createResolvedTransactionFromMatchedRules(ADHashSet<CustomMatchPointDefinition> matchedRules, ADHashSet<string> matchedNames, CustomMatchPointDefinition matchedCustomRule)
		{
			ResolvedTransaction resolvedTransaction = null;
			if (matchedRules.Count != 0)
			{
				if (matchedNames.isEmpty())
				{
					resolvedTransaction = new ResolvedTransaction(matchedRules);
				}
				else
				{
					resolvedTransaction = new ResolvedTransaction(AgentCollectionHelper.emptySet<CustomMatchPointDefinition>());
					resolvedTransaction.setMatchingNames(matchedNames);
				}
			}
			if (resolvedTransaction != null)
			{
				// A rule without a match point rule counts as not overriding lockdown.
				bool btLockdownOverriden = ((matchedCustomRule.getMatchPointRule() != null) ? matchedCustomRule.getMatchPointRule().isOverrideLockdown() : false);
				resolvedTransaction.setMatchedCustomMatchPointDefinition(matchedCustomRule);
				resolvedTransaction.setBtLockdownOverriden(btLockdownOverriden);
				return resolvedTransaction;
			}
			return CONSTANT_TX;
		}

		/// <summary>
		/// When the payload is checked, any answer other than MATCH is returned as it is. After a
		/// MATCH, or when the payload is ignored, a name resolver decides: its deferred flag gives
		/// DEFERRED, otherwise the resolved name is added, falling back to the rule's own name, and
		/// MATCH is returned.
		/// </summary>
		protected internal static TransactionMatchType? matchRuleAndPopulateMatchNames(IMatchPointPayload matchPointPayload, IMatchPointRuleMatcher ruleMatcher, CustomMatchPointDefinition transactionRule, ADHashSet<string> matchedNames, bool ignoreMatchPayload)
		{
			IMatchPointRule matchPointRule = transactionRule.getMatchPointRule();
			TransactionMatchType? result = TransactionMatchType.NO_MATCH;
			if (!ignoreMatchPayload)
			{
				result = ruleMatcher.matchPayLoad(matchPointPayload, matchPointRule, transactionRule.getName(), false);
			}
			if (!ignoreMatchPayload && result != TransactionMatchType.MATCH)
			{
				return result;
			}
			if (ruleMatcher is IMatchPointNameResolver)
			{
				// Passed as an out flag that the resolver sets when the name cannot be decided
				// yet; no name is recorded in that case.
				ADBoolean deferred = new ADBoolean(false);
				string nameForMatchingPayload = ((IMatchPointNameResolver)ruleMatcher).getNameForMatchingPayload(matchPointPayload, matchPointRule, transactionRule.getName(), deferred);
				if (deferred.get())
				{
					return TransactionMatchType.DEFERRED;
				}
				if (StringOperations.isNotEmpty(nameForMatchingPayload))
				{
					matchedNames.add(nameForMatchingPayload);
				}
				else
				{
					matchedNames.add(transactionRule.getName());
				}
				return TransactionMatchType.MATCH;
			}
			// Without a name resolver this is the payload matcher's MATCH, which leaves
			// matchedNames empty, or NO_MATCH when the payload was ignored.
			return result;
		}
	}
}
