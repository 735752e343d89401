/*
 * Holds the rule's priority, data-gathering configuration, filter arrays and default flag as plain
 * fields. Equals and GetHashCode use exactly the same seven fields, so equal rules hash alike.
 * Nothing in this class orders rules by priority or runs the filters.
 */
using System;
using com.alvirel.ee.util.collections;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity
{
	/// <summary>
	/// Names an activity from a value gathered off the invocation, when the class passes the
	/// package filters and the gathered name passes the name filters. An include match wins over an
	/// exclude match.
	/// </summary>
	[Serializable]
	public class CustomActivityNamingRule : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
	{
		private const long serialVersionUID = 1L;

		private int priority;
		private MethodInvocationDataGathererConfig payloadPointerConfig;
		private StringMatch[] includePackagesConfig;
		private StringMatch[] excludePackagesConfig;
		private StringMatch[] includeNames;
		private StringMatch[] excludeNames;
		private bool defaultRule;

		public virtual int getPriority()
		{
			return priority;
		}

		public virtual void setPriority(int priority)
		{
			this.priority = priority;
		}

		public virtual MethodInvocationDataGathererConfig getPayloadPointerConfig()
		{
			return payloadPointerConfig;
		}

		public virtual void setPayloadPointerConfig(MethodInvocationDataGathererConfig payloadPointerConfig)
		{
			this.payloadPointerConfig = payloadPointerConfig;
		}

		public virtual StringMatch[] getIncludePackagesConfig()
		{
			return includePackagesConfig;
		}

		public virtual void setIncludePackagesConfig(StringMatch[] includePackagesConfig)
		{
			this.includePackagesConfig = includePackagesConfig;
		}

		public virtual StringMatch[] getExcludePackagesConfig()
		{
			return excludePackagesConfig;
		}

		public virtual void setExcludePackagesConfig(StringMatch[] excludePackagesConfig)
		{
			this.excludePackagesConfig = excludePackagesConfig;
		}

		public virtual StringMatch[] getIncludeNames()
		{
			return includeNames;
		}

		public virtual void setIncludeNames(StringMatch[] includeNames)
		{
			this.includeNames = includeNames;
		}

		public virtual StringMatch[] getExcludeNames()
		{
			return excludeNames;
		}

		public virtual void setExcludeNames(StringMatch[] excludeNames)
		{
			this.excludeNames = excludeNames;
		}

		/// <summary>
		/// True for the rule used when the configuration names none.
		/// </summary>
		public virtual bool isDefaultRule()
		{
			return defaultRule;
		}

		public virtual void setDefaultRule(bool defaultRule)
		{
			this.defaultRule = defaultRule;
		}

		/// <summary>
		/// The four filter arrays are first combined into one hash, which is then mixed with
		/// priority, payloadPointerConfig and defaultRule. A field added to Equals must also be
		/// added here, or equal rules could hash differently.
		/// </summary>
		public override int GetHashCode()
		{
			return HashCodeUtil.calculateHashCode4(priority, payloadPointerConfig, HashCodeUtil.calculateHashCode4(HashCodeUtil.calculateHashCodeForArray(includePackagesConfig), HashCodeUtil.calculateHashCodeForArray(excludePackagesConfig), HashCodeUtil.calculateHashCodeForArray(includeNames), HashCodeUtil.calculateHashCodeForArray(excludeNames)), defaultRule);
		}

		public override bool Equals(object o)
		{
			// This is a reference check, since the class defines no == operator.
			if (this == o)
			{
				return true;
			}
			// The as-cast also accepts a subclass instance, and yields null for other types and
			// for null, which makes the result false.
			var rhs = o as CustomActivityNamingRule;
			// The scalar fields are compared before the object and the arrays, so cheap mismatches
			// fail first.
			return rhs != null && priority == rhs.priority && defaultRule == rhs.defaultRule && EqualsUtil.safeCompareObjects(payloadPointerConfig, rhs.payloadPointerConfig) && EqualsUtil.safeCompareArrays(includePackagesConfig, rhs.includePackagesConfig) && EqualsUtil.safeCompareArrays(excludePackagesConfig, rhs.excludePackagesConfig) && EqualsUtil.safeCompareArrays(includeNames, rhs.includeNames) && EqualsUtil.safeCompareArrays(excludeNames, rhs.excludeNames);
		}

		public override string ToString()
		{
			// The filter arrays are left out, so two rules that differ only in their filters print
			// the same text.
			return "CustomActivityNamingRule{priority=" + priority + ", defaultRule=" + defaultRule + ", payloadPointerConfig=" + payloadPointerConfig + "}";
		}
	}
}
