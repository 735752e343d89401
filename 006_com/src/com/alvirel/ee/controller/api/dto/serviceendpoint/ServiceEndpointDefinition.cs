/*
 * Models a named service endpoint as a hierarchical config object that pairs a definition name
 * with a match point rule and an entry point type. The entry point type is kept in two fields, an
 * obsolete nullable enum and a string. Setting the string also fills the enum when the helper
 * reports a legacy type. Reading the string falls back to converting the enum when the string is
 * null. deepCopy copies the base state first and then this class's fields through the target's
 * setters, so the target's enum is derived again from the copied string.
 */
using System;

namespace com.alvirel.ee.controller.api.dto.serviceendpoint
{

    using TransactionEntryPointType = com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionEntryPointType;
    using TransactionEntryPointTypeHelper = com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionEntryPointTypeHelper;
    using TransactionEntryPointTypeStringHelper = com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionEntryPointTypeStringHelper;
    using ASubHierarchicalConfigObject = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.ASubHierarchicalConfigObject;
    using IMatchPointRule = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.IMatchPointRule;

	public class ServiceEndpointDefinition : ASubHierarchicalConfigObject
	{
    	private const long serialVersionUID = 1L;
		private IMatchPointRule matchPointRule;

		/// <summary>
		/// Note: this entryPointType field has been deprecated and replaced by entryPointTypeString
		/// </summary>
		[Obsolete]
		private TransactionEntryPointType? entryPointType;
		private string definitionName;
		/// <summary>
		/// Excluded from serialization, and deepCopy does not carry it over, so a copy starts with
		/// this value null.
		/// </summary>
		[NonSerialized]
		private string matchPointRuleXml;
		private string entryPointTypeString;

		public ServiceEndpointDefinition()
		{
		}

		/// <summary>
		/// Chains to the two-argument constructor with a null rule, which in turn passes a null
		/// entry point type string to the full constructor.
		/// </summary>
		public ServiceEndpointDefinition(string definitionName) : this(definitionName, null)
		{
		}

		public ServiceEndpointDefinition(string definitionName, IMatchPointRule matchPointRule) : this(definitionName, null, matchPointRule)
		{
		}

		/// <summary>
		/// The type string goes through its setter so that a legacy value also fills the obsolete
		/// enum; the same name is then passed to setName, so both names start equal, but
		/// setDefinitionName later changes only definitionName.
		/// </summary>
		public ServiceEndpointDefinition(string definitionName, string entryPointTypeString, IMatchPointRule matchPointRule)
		{
			this.definitionName = definitionName;
			setEntryPointTypeString(entryPointTypeString);
			this.matchPointRule = matchPointRule;
            setName(definitionName);
		}

		public virtual string getDefinitionName()
		{
			return definitionName;
		}

		public virtual void setDefinitionName(string definitionName)
		{
			this.definitionName = definitionName;
		}

		public virtual IMatchPointRule getMatchPointRule()
		{
			return matchPointRule;
		}

		public virtual void setMatchPointRule(IMatchPointRule matchPointRule)
		{
			this.matchPointRule = matchPointRule;
		}

		public virtual string getMatchPointRuleXml()
		{
			return matchPointRuleXml;
		}

		public virtual void setMatchPointRuleXml(string matchPointRuleXml)
		{
			this.matchPointRuleXml = matchPointRuleXml;
		}

		[Obsolete]
		public virtual TransactionEntryPointType? getEntryPointType()
		{
			return entryPointType;
		}

		[Obsolete]
		public virtual void setEntryPointType(TransactionEntryPointType? entryPointType)
		{
			this.entryPointType = entryPointType;
		}

		/// <summary>
		/// A stored string always wins; the enum is consulted only when the string is null. For
		/// example, after setEntryPointType(x) on an object whose string was never set, this
		/// returns the helper's string form of x.
		/// </summary>
		public virtual string getEntryPointTypeString()
		{
			if (entryPointTypeString == null && entryPointType.HasValue)
			{
				return TransactionEntryPointTypeStringHelper.getString(entryPointType);
			}
			return entryPointTypeString;
		}

		/// <summary>
		/// A non-legacy string leaves the enum untouched, so the enum can keep a value from an
		/// earlier call while the string changes; the string is stored in every case.
		/// </summary>
		public virtual void setEntryPointTypeString(string entryPointTypeString)
		{
			if (TransactionEntryPointTypeHelper.isLegacyType(entryPointTypeString))
			{
				this.entryPointType = TransactionEntryPointTypeStringHelper.getEnum(entryPointTypeString);
			}
			this.entryPointTypeString = entryPointTypeString;
		}


		public override string ToString()
		{
            return "ServiceEndpointDefinition{" + "matchPointRule=" + matchPointRule + ", entryPointType=" + entryPointType + ", entryPointTypeString=" + entryPointTypeString + ", definitionName='" + definitionName + '\'' + '}';
		}

        /// <summary>
        /// The raw string field is passed rather than the getter's result, and the match point rule
        /// is passed as the same reference, so the source and the copy share one rule object.
        /// </summary>
        public virtual void deepCopy(ServiceEndpointDefinition dto)
        {
            base.deepCopy(dto);
            dto.setEntryPointTypeString(entryPointTypeString);
            dto.setMatchPointRule(matchPointRule);
            dto.setDefinitionName(definitionName);

        }
    }
}
