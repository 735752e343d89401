/*
 * Decides from class-name include and exclude patterns whether a class should receive a list of
 * transformation rules. The constructor rewrites each pattern's dots to slashes in place. It then
 * wraps the lists in a nested CustomActivityRulesClassFilter, which copies them and caches a hash.
 * Both the config's matchClass and the filter's matchClass end in the two-argument matchClass,
 * which picks one of two matching modes by newAsyncMetricsEnabled. Rules are appended with addRule
 * and handed out as copies by getRulesToApply. Equality and hashing use only the filter, so
 * configs with equal filters but different rules are equal.
 */
using System;
using System.Collections.Generic;
using System.Text;
using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.agent.appagent.services.bciengine.spi.filters;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.collections;
using AlviRel.Log;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.@async.correlation
{
	public class CustomActivityRulesConfig : ABasicClassFilter
	{
		private const int DEFAULT_CAPACITY = 2;
		private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.CustomActivityRulesConfig");

		/// <summary>
		/// Swapped whole by cloneClassFilter rather than edited; the subclass reads its pattern
		/// lists directly.
		/// </summary>
		protected internal CustomActivityRulesClassFilter customActivityRulesClassFilter;

		/// <summary>
		/// Null until the first addRule; the readers here treat null as no rules.
		/// </summary>
		private volatile IList<AClassTransformationRule> rules;
		private bool newAsyncMetricsEnabled;

		/// <summary>
		/// Only stored and returned; matching does not read it.
		/// </summary>
		private bool defaultConfig;

		public CustomActivityRulesConfig(bool newAsyncMetricsEnabled, IList<StringMatch> includes,
			IList<StringMatch> excludes)
		{
			this.newAsyncMetricsEnabled = newAsyncMetricsEnabled;
			// Null is passed for both acnp lists, so they start empty.
			customActivityRulesClassFilter = new CustomActivityRulesClassFilter(convertClassNamesToInternal(includes), null,
				convertClassNamesToInternal(excludes), null, this);
		}

		/// <summary>
		/// Each call returns a fresh copy of the rules list. Rules added to the config later do not
		/// show up in the list a previous caller holds.
		/// </summary>
		public virtual IList<AClassTransformationRule> getRulesToApply()
		{
			return createClonedList(rules);
		}

		protected internal virtual IList<AClassTransformationRule> getRules()
		{
			return rules;
		}

		private IList<AClassTransformationRule> createClonedList(IList<AClassTransformationRule> originalRules)
		{
			if (originalRules == null)
			{
				return CollectionHelper.emptySerializableList<AClassTransformationRule>();
			}
			// A shallow copy: the new list holds the same rule objects.
			IList<AClassTransformationRule> clonedRules = new List<AClassTransformationRule>(originalRules.Count);
			try
			{
				foreach (AClassTransformationRule rule in originalRules)
				{
					clonedRules.Add(rule);
				}
				return clonedRules;
			}
			catch (Exception e)
			{
				logger.Error(e, $"{e} caught in createClonedList()");
				// If copying fails, the original list is returned.
				return originalRules;
			}
		}

		/// <summary>
		/// Edits the caller's StringMatch objects in place and returns the same list, so the caller
		/// also sees the rewritten patterns. A null list comes back as null.
		/// </summary>
		private static IList<StringMatch> convertClassNamesToInternal(IList<StringMatch> stringMatches)
		{
			if (stringMatches != null)
			{
				foreach (StringMatch stringMatch in stringMatches)
				{
					editStringMatch(stringMatch);
				}
			}

			return stringMatches;
		}

		/// <summary>
		/// Here a null argument keeps the current filter's list, unlike the filter constructor,
		/// where null means empty.
		/// </summary>
		private void cloneClassFilter(IList<StringMatch> includes, IList<StringMatch> acnpIncludes, IList<StringMatch> excludes, IList<StringMatch> acnpExcludes)
		{
			customActivityRulesClassFilter = new CustomActivityRulesClassFilter(includes != null ? includes : customActivityRulesClassFilter.getIncludes(),
				acnpIncludes != null ? acnpIncludes : customActivityRulesClassFilter.getAcnpIncludes(),
				excludes != null ? excludes : customActivityRulesClassFilter.getExcludes(),
				acnpExcludes != null ? acnpExcludes : customActivityRulesClassFilter.getAcnpExcludes(), this);
		}

		/// <summary>
		/// rules is not synchronized. Adding while getRulesToApply copies the list can make the copy
		/// fail, and the live list is then returned.
		/// </summary>
		public virtual void addRule(AClassTransformationRule rule)
		{
			// The first call creates the list; later calls append, duplicates included.
			if (rules == null)
			{
				rules = new List<AClassTransformationRule>(DEFAULT_CAPACITY);
			}

			rules.Add(rule);
		}

		public virtual ABasicClassFilter getBasicClassFilter()
		{
			return customActivityRulesClassFilter;
		}

		public override bool matchClass(BasicClassInfo basicClassInfo)
		{
			return matchClass(basicClassInfo, customActivityRulesClassFilter);
		}

		protected internal virtual bool matchClass(BasicClassInfo basicClassInfo, CustomActivityRulesClassFilter classFilter)
		{
			// New mode: with no exclude patterns nothing matches. Otherwise, a class that hits an
			// exclude and no include gives false, while one that hits neither, or hits an include,
			// gives true.
			if (newAsyncMetricsEnabled)
			{
				// The filter constructor turns null lists into empty ones, so empty exclude lists
				// count as no exclude patterns.
				if ((classFilter.getExcludes() == null || classFilter.getExcludes().Count == 0) &&
					(classFilter.getAcnpExcludes() == null || classFilter.getAcnpExcludes().Count == 0))
				{
					return false;
				}
				return !matches(classFilter.getExcludes(), basicClassInfo) && !matches(classFilter.getAcnpExcludes(), basicClassInfo) || (matches(classFilter.getIncludes(), basicClassInfo) || matches(classFilter.getAcnpIncludes(), basicClassInfo));
			}

			// Legacy mode: a class must hit an include pattern and no exclude pattern, so with no
			// include patterns nothing matches.
			if (matches(classFilter.getIncludes(), basicClassInfo) || matches(classFilter.getAcnpIncludes(), basicClassInfo))
			{
				if (matches(classFilter.getExcludes(), basicClassInfo) || matches(classFilter.getAcnpExcludes(), basicClassInfo))
				{
					return false;
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// Stops at the first pattern whose matchString accepts the class name; a null or empty
		/// list matches nothing.
		/// </summary>
		protected internal virtual bool matches(IList<StringMatch> filter, BasicClassInfo basicClassInfo)
		{
			if (filter != null)
			{
				for (var i = 0; i < filter.Count; i++)
				{
					if (filter[i].matchString(basicClassInfo.getClassName()))
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// True only when at least one of the four pattern lists is non-empty and at least one rule
		/// has been added.
		/// </summary>
		public virtual bool isEnabled()
		{
			return (customActivityRulesClassFilter.getIncludes() != null && customActivityRulesClassFilter.getIncludes().Count > 0 ||
					(customActivityRulesClassFilter.getAcnpIncludes() != null && customActivityRulesClassFilter.getAcnpIncludes().Count > 0 ||
					 customActivityRulesClassFilter.getExcludes() != null && customActivityRulesClassFilter.getExcludes().Count > 0 ||
					 customActivityRulesClassFilter.getAcnpExcludes() != null && customActivityRulesClassFilter.getAcnpExcludes().Count > 0)) && (rules != null && rules.Count > 0);
		}

		public virtual bool isDefault()
		{
			return defaultConfig;
		}

		public virtual void setDefault(bool defaultConfig)
		{
			this.defaultConfig = defaultConfig;
		}

		/// <summary>
		/// Turns a pattern such as a.b.C into a/b/C.
		/// </summary>
		private static void editStringMatch(StringMatch stringMatch)
		{
			stringMatch.setMatchPattern(stringMatch.getMatchPattern().Replace(".", "/"));
		}

		/// <summary>
		/// Looks up each type used during matching by the name AgentReflectionUtility returns for
		/// it; the results are discarded.
		/// </summary>
		public override void preLoadReferencedClasses()
		{
			Type.GetType(AgentReflectionUtility.getClassName(typeof(BasicClassInfo)));
			Type.GetType(AgentReflectionUtility.getClassName(typeof(StringMatch)));
			Type.GetType(AgentReflectionUtility.getClassName(typeof(AClassTransformationRule)));
			Type.GetType(AgentReflectionUtility.getClassName(typeof(EqualsUtil)));
		}

		public override int GetHashCode()
		{
			return customActivityRulesClassFilter.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			// Neither rules nor the default flag is compared, and a config whose filter is null
			// equals only itself.
			var result = this == obj;

			if (!result && obj is CustomActivityRulesConfig config)
			{
				if (customActivityRulesClassFilter != null)
				{
					result = customActivityRulesClassFilter.Equals(config.customActivityRulesClassFilter);
				}
			}

			return result;
		}

		public override string ToString()
		{
			// The filter's text also includes this config's rules.
			return customActivityRulesClassFilter.ToString();
		}

		/// <summary>
		/// Snapshot of the four pattern lists, bound to its owning config so that matching follows
		/// that config's mode.
		/// </summary>
		protected internal class CustomActivityRulesClassFilter : ABasicClassFilter
		{
			private readonly IList<StringMatch> includes;
			private readonly IList<StringMatch> acnpIncludes;
			private readonly IList<StringMatch> excludes;
			private readonly IList<StringMatch> acnpExcludes;
			private readonly CustomActivityRulesConfig customActivityRulesConfig;

			/// <summary>
			/// The StringMatch objects are shared with the caller, so they must not change after
			/// construction or this hash stops agreeing with Equals.
			/// </summary>
			private readonly int hashValue;

			public CustomActivityRulesClassFilter(IList<StringMatch> includes,
				IList<StringMatch> acnpIncludes, IList<StringMatch> excludes, IList<StringMatch> acnpExcludes,
				CustomActivityRulesConfig customActivityRulesConfig)
			{
				// Null lists become empty ones and other lists are copied, so later edits to the
				// caller's lists do not reach the filter.
				this.includes = includes == null ? CollectionHelper.emptySerializableList<StringMatch>() : new List<StringMatch>(includes);
				this.acnpIncludes = acnpIncludes == null ? CollectionHelper.emptySerializableList<StringMatch>() : new List<StringMatch>(acnpIncludes);
				this.excludes = excludes == null ? CollectionHelper.emptySerializableList<StringMatch>() : new List<StringMatch>(excludes);
				this.acnpExcludes = acnpExcludes == null ? CollectionHelper.emptySerializableList<StringMatch>() : new List<StringMatch>(acnpExcludes);
				this.customActivityRulesConfig = customActivityRulesConfig;

				// The hash is computed once at construction. It is built from the hash codes of the
				// patterns held in each list.
				hashValue = getHashCode();
			}

			public override bool matchClass(BasicClassInfo basicClassInfo)
			{
				return customActivityRulesConfig.matchClass(basicClassInfo, this);
			}

			protected internal virtual IList<StringMatch> getIncludes()
			{
				return includes;
			}

			protected internal virtual IList<StringMatch> getAcnpIncludes()
			{
				return acnpIncludes;
			}

			protected internal virtual IList<StringMatch> getExcludes()
			{
				return excludes;
			}

			protected internal virtual IList<StringMatch> getAcnpExcludes()
			{
				return acnpExcludes;
			}

			private int getHashCode()
			{
				// Folds the list hashes with 31 in a fixed order. A hash of 5 for includes and 0
				// for the rest gives 5·31·31·31 = 148955.
				var result = getListHashCode(includes);
				result = 31 * result + getListHashCode(acnpIncludes);
				result = 31 * result + getListHashCode(excludes);
				result = 31 * result + getListHashCode(acnpExcludes);
				return result;
			}

			private static int getListHashCode(IList<StringMatch> list)
			{
				// A sum, so the order of patterns within a list does not change it; a null entry
				// adds 0.
				var result = 0;
				foreach (StringMatch stringMatch in list)
				{
					result += stringMatch == null ? 0 : stringMatch.GetHashCode();
				}
				return result;
			}

			public override int GetHashCode()
			{
				return hashValue;
			}

			public override bool Equals(object obj)
			{
				if (this == obj)
				{
					return true;
				}

				if (obj is CustomActivityRulesClassFilter filter)
				{
					// The cached hashes are compared first as a quick check before the lists.
					return (hashValue == filter.hashValue &&
							EqualsUtil.safeCompareCollections(includes, filter.includes) &&
							EqualsUtil.safeCompareCollections(acnpIncludes, filter.acnpIncludes) &&
							EqualsUtil.safeCompareCollections(excludes, filter.excludes) &&
							EqualsUtil.safeCompareCollections(acnpExcludes, filter.acnpExcludes));
				}

				return false;
			}

			public override string ToString()
			{
				var builder = new StringBuilder();
				// The rules part reads the owning config's live list through getRules.
				builder.Append("[ includes [").Append(includes).Append("], acnpIncludes[").Append(acnpIncludes).Append("], excludes[").Append(excludes).Append("], acnpExcludes[").Append(acnpExcludes).Append("], rules[").Append(customActivityRulesConfig.getRules()).Append("]]");
				return builder.ToString();
			}
		}
	}
}
