/*
 * Describes how to match a plain class and its methods: a match kind, class, method, module and
 * exclude patterns, split settings, a background-task flag and a display name. Equality compares
 * most of these fields and treats a null display name as empty. The hash code is computed once
 * from a subset of those fields and then cached. Both equality and the hash code also take
 * getPriority() into account.
 */
using System;
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo
{

	using CollectionHelper = com.alvirel.ee.util.collections.CollectionHelper;
	using EqualsUtil = com.alvirel.ee.util.collections.EqualsUtil;
	using StringOperations = com.alvirel.ee.util.stringop.StringOperations;

	public class POJOMatchRule : IMatchPointRule
	{

		private const long serialVersionUID = -8991156702577028680L;

		/// <summary>
		/// Nullable, so a rule may carry no match kind at all; the hash code then simply skips it.
		/// </summary>
		private POJOMatchType? matchClassType;
		private StringMatch classMatch;
		private StringMatch[] methodMatch;
		private StringMatch moduleMatch;

		/// <summary>
		/// Starts at 0, the value of POJOSplitOperation.NONE, when no setter is called.
		/// </summary>
		private int splitOperationType;
		private string splitOperation;
		private StringMatch excludes;

		private bool backgroundTask;

		private string displayName;

		private SplitConfig[] splitConfig;

		/// <summary>
		/// Filled lazily by GetHashCode; NonSerialized keeps it out of runtime serialization, so a
		/// deserialized rule recomputes it on first use.
		/// </summary>
		[NonSerialized]
		private int? hashCode;

		public POJOMatchRule(POJOMatchType? matchClassType, StringMatch classMatch, StringMatch[] methodMatch)
		{
			this.matchClassType = matchClassType;
			this.classMatch = classMatch;
			this.methodMatch = methodMatch;
		}

        public POJOMatchRule()
        {
        }

        public virtual POJOMatchType? getMatchClassType()
		{
			return matchClassType;
		}

		public virtual void setMatchClassType(POJOMatchType? matchClassType)
		{
			this.matchClassType = matchClassType;
		}

		public virtual StringMatch getClassMatch()
		{
			return classMatch;
		}

		public virtual StringMatch[] getMethodMatch()
		{
			return methodMatch;
		}

		public virtual StringMatch getModuleMatch()
		{
			return moduleMatch;
		}

		public virtual void setClassMatch(StringMatch classMatch)
		{
			this.classMatch = classMatch;
		}

		public virtual void setMethodMatch(StringMatch[] methodMatch)
		{
			this.methodMatch = methodMatch;
		}

		public virtual void setModuleMatch(StringMatch moduleMatch)
		{
			this.moduleMatch = moduleMatch;
		}

		public virtual int getSplitOperationType()
		{
			return splitOperationType;
		}

		public virtual void setSplitOperationType(int splitOperationType)
		{
			this.splitOperationType = splitOperationType;
		}

		public virtual string getSplitOperation()
		{
			return splitOperation;
		}

		public virtual void setSplitOperation(string splitOperation)
		{
			this.splitOperation = splitOperation;
		}

		public virtual StringMatch getExcludes()
		{
			return excludes;
		}

		public virtual void setExcludes(StringMatch excludes)
		{
			this.excludes = excludes;
		}

		public virtual SplitConfig[] getSplitConfig()
		{
			return splitConfig;
		}

		public virtual void setSplitConfig(SplitConfig[] splitConfig)
		{
			this.splitConfig = splitConfig;
		}

		/// <summary>
		/// hash code </summary>
		public override int GetHashCode()
		{
			// Computed only on the first call, and later calls return the stored value. excludes,
			// moduleMatch and backgroundTask do not feed the hash, and every field that is hashed
			// is also compared in Equals.
			if (!hashCode.HasValue)
			{
				hashCode = calculateHashCode(matchClassType, classMatch, splitOperationType, splitOperation, nullToEmpty(displayName), getPriority(), CollectionHelper.getJavaAlgorithmArrayHashCode(splitConfig), CollectionHelper.getJavaAlgorithmArrayHashCode(methodMatch));
			}
			return hashCode.Value;
		}

		/// <summary>
		/// Starts at 17 and folds in each non-null argument as 37 * result + its hash; nulls are
		/// skipped rather than counted as 0. For two arguments with hashes 3 and 5, 17 becomes 632
		/// and then 23389.
		/// </summary>
		private static int calculateHashCode(params object[] hashCodeArgs)
		{
			int result = 17;
			foreach (object property in hashCodeArgs)
			{
				if (property != null)
				{
					result = 37 * result + property.GetHashCode();
				}
			}
			return result;
		}

		/// <summary>
		/// Lets a null and an empty display name hash and compare the same.
		/// </summary>
		private string nullToEmpty(string displayName)
		{
			return displayName == null ? "" : displayName;
		}

		/// <summary>
		/// equals </summary>
		public override bool Equals(object o)
		{
			if (this == o)
			{
				return true;
			}

			// Uses is, so a subclass instance can equal a POJOMatchRule, unlike the exact-type
			// check in SplitConfig; a null o fails the test and returns false.
			if (!(o is POJOMatchRule))
			{
				return false;
			}

			POJOMatchRule that = (POJOMatchRule) o;
			// Apart from the cached hash, moduleMatch is the only field not compared.
			return matchClassType == that.matchClassType && that.classMatch.Equals(classMatch) && splitOperationType == that.splitOperationType && getPriority() == that.getPriority() && EqualsUtil.safeCompareStrings(nullToEmpty(that.displayName), nullToEmpty(displayName)) && EqualsUtil.safeCompareStrings(that.splitOperation, splitOperation) && EqualsUtil.safeCompareArrays(that.splitConfig, splitConfig) && EqualsUtil.safeCompareArrays(that.methodMatch, methodMatch) && EqualsUtil.safeCompareObjects(that.excludes, excludes) && isBackgroundTask() == that.isBackgroundTask();
		}

		/// <summary>
		/// to string </summary>
		public override string ToString()
		{
			// The cached hash prints as empty until GetHashCode has run, because a null int?
			// concatenates as an empty string.
			return "POJOMatchRule{" + "matchClassType=" + matchClassType + ", classMatch=" + classMatch + ", methodMatch=" + StringOperations.convertToCommaSeparateString(methodMatch) + ", splitOperationType=" + splitOperationType + ", splitOperation='" + splitOperation + '\'' + ", excludes=" + excludes + ", backgroundTask=" + backgroundTask + ", displayName='" + displayName + '\'' + ", splitConfig=" + StringOperations.convertToCommaSeparateString(splitConfig) + ", hashCode=" + hashCode + '}';
		}

		public virtual bool isBackgroundTask()
		{
			return backgroundTask;
		}

		public virtual void setBackgroundTask(bool backgroundTask)
		{
			this.backgroundTask = backgroundTask;
		}

		/// <summary>
		/// Use getControllerNameFormat instead of this method.
		/// This method is public since the getter/setter methods pair must be public for BizServices.
		/// </summary>
		[Obsolete]
		public virtual string getDisplayName()
		{
			return displayName;
		}

		[Obsolete]
		public virtual void setDisplayName(string displayName)
		{
			this.displayName = displayName;
		}
	}

}
