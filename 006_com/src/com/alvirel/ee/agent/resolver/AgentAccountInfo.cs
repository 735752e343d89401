/*
 * Carries an account name and access key as one value object. The two-argument constructor rejects
 * null for either value, while the three-argument one can skip that check. merge fills blank
 * fields from another instance without overwriting any, and isAccountSpecified tells real
 * credentials apart from fixed default literals. Equals and GetHashCode both use the name and key
 * with null-safe handling, so they agree with each other.
 */
using System;
using AlviRel.Log;
using AlviRel.Utils.Collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.mutable;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.uuid;

namespace com.alvirel.ee.agent.resolver
{

	/// <summary>
	/// Encapsulates agent account info that is used when resolving a mac/php/nodejs agent to an
	/// alvirel account
	/// </summary>
	public class AgentAccountInfo
	{
		private string accountName;
		private string accountAccessKey;

		public AgentAccountInfo(string accountName, string accountAccessKey) : this(accountName, accountAccessKey, true)
		{
		}

		/// <summary>
		/// With enforceNotNullValues true, a null name or key throws NullReferenceException before
		/// anything is stored; with false, nulls are kept exactly as given.
		/// </summary>
		public AgentAccountInfo(string accountName, string accountAccessKey, bool enforceNotNullValues)
		{
			if(enforceNotNullValues)
			{
				if (accountName == null)
				{
					throw new System.NullReferenceException("account name is null");
				}
				if (accountAccessKey == null)
				{
					throw new System.NullReferenceException("account access key is not specified");
				}
			}
			this.accountName = accountName;
			this.accountAccessKey = accountAccessKey;
		}

		public virtual string getAccountName()
		{
			return this.accountName;
		}

		public virtual string getAccountAccessKey()
		{
			return this.accountAccessKey;
		}

		public virtual bool isAccountSpecified()
		{
			// True only when both values are non-null and neither equals its fixed default
			// literal; an empty string still counts as specified.
			return this.accountName != null && !this.accountName.Equals("customer1") && this.accountAccessKey != null && !this.accountAccessKey.Equals("DEFAULT_ACCESS_KEY_PLACEHOLDER");
		}

		/// <summary>
		/// A field is replaced only if it is blank by isEmptyAfterTrim and the other instance's
		/// value is not, so existing values always win. Since name and key feed GetHashCode,
		/// merging an instance that sits in a hash-based collection changes its hash.
		/// </summary>
		public virtual void merge(AgentAccountInfo info)
		{
			if (StringOperations.isEmptyAfterTrim(this.accountName) && !StringOperations.isEmptyAfterTrim(info.getAccountName()))
			{
				this.accountName = info.getAccountName();
			}
			if (StringOperations.isEmptyAfterTrim(this.accountAccessKey) && !StringOperations.isEmptyAfterTrim(info.getAccountAccessKey()))
			{
				this.accountAccessKey = info.getAccountAccessKey();
			}
		}

		public override bool Equals(object obj)
		{
			if (obj == this)
			{
				return true;
			}
			else
			{
				if (obj is AgentAccountInfo)
				{
					AgentAccountInfo AgentAccountInfo = (AgentAccountInfo)obj;
					return (this.getAccountName() == null ? AgentAccountInfo.getAccountName() == null : this.getAccountName().Equals(AgentAccountInfo.getAccountName())) && (this.getAccountAccessKey() != null ? this.getAccountAccessKey().Equals(AgentAccountInfo.getAccountAccessKey()) : AgentAccountInfo.getAccountAccessKey() == null);
				}
				else
				{
					return false;
				}
			}
		}

		public override int GetHashCode()
		{
			int result = 17;
			// Null fields contribute -1, which matches Equals treating two nulls as equal.
			result = 37 * result + (this.getAccountName() == null ? -1 : this.getAccountName().GetHashCode());
			result = 37 * result + (this.getAccountAccessKey() == null ? -1 : this.getAccountAccessKey().GetHashCode());

			return result;
		}

	}

}
