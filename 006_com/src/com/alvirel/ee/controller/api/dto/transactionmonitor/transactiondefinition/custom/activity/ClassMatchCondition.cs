/*
 * Describes a class match as a match type, a pattern and an optional data gatherer configuration,
 * and gives it value equality over exactly those three fields. GetHashCode computes the hash once
 * through HashCodeUtil.calculateHashCode3 and caches it in hashValue, with hashValueDetermined
 * recording that the cache is filled; both are also reachable through getters and setters.
 */
using System;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity
{

	public class ClassMatchCondition
	{
		private const long serialVersionUID = 1L;

		private POJOMatchType? matchType;

		private string matchPattern;



		private MethodInvocationDataGathererConfig dataGathererConfig;


		/// <summary>
		/// NonSerialized keeps the cache out of serialization by formatters that honor the
		/// attribute, and volatile makes each read see the latest write from any thread.
		/// </summary>
		[NonSerialized]
		private volatile int hashValue;

		[NonSerialized]
		private volatile bool hashValueDetermined;

		public ClassMatchCondition()
		{

		}

		public ClassMatchCondition(POJOMatchType? matchType, string matchPattern)
		{
			this.matchType = matchType;
			this.matchPattern = matchPattern;
		}

		public virtual MethodInvocationDataGathererConfig getDataGathererConfig()
		{
			return dataGathererConfig;
		}

		public virtual void setDataGathererConfig(MethodInvocationDataGathererConfig dataGathererConfig)
		{
			this.dataGathererConfig = dataGathererConfig;
		}

		public virtual POJOMatchType? getMatchType()
		{
			return matchType;
		}

		public virtual void setMatchType(POJOMatchType? matchType)
		{
			this.matchType = matchType;
		}


		public virtual string getMatchPattern()
		{
			return matchPattern;
		}

		public virtual void setMatchPattern(string matchPattern)
		{
			this.matchPattern = matchPattern;
		}


		public virtual int getHashValue()
		{
			return hashValue;
		}

		public virtual void setHashValue(int hashValue)
		{
			this.hashValue = hashValue;
		}


		public virtual bool isHashValueDetermined()
		{
			return hashValueDetermined;
		}

		public virtual void setHashValueDetermined(bool hashValueDetermined)
		{
			this.hashValueDetermined = hashValueDetermined;
		}

		public override int GetHashCode()
		{
			// Once filled, the cache is kept until setHashValueDetermined(false) is called; the
			// three field setters leave it as is, so a hash taken before a field change stays the
			// returned value.
			if (!hashValueDetermined)
			{
				hashValue = HashCodeUtil.calculateHashCode3(matchType, matchPattern, dataGathererConfig);
				hashValueDetermined = true;
			}

			return hashValue;
		}

		public override bool Equals(object o)
		{
			// Reference identity short-circuits; otherwise only a ClassMatchCondition or a subtype
			// can match, so null or any other type yields false.
			bool result = this == o;

			if (!result)
			{
				if (o is ClassMatchCondition)
				{
					ClassMatchCondition rhs = (ClassMatchCondition) o;
					result = EqualsUtil.safeCompareObjects(matchType, rhs.matchType) && EqualsUtil.safeCompareObjects(matchPattern, rhs.matchPattern) && EqualsUtil.safeCompareObjects(dataGathererConfig, rhs.dataGathererConfig);
				}
			}

			return result;

		}
	}
}
