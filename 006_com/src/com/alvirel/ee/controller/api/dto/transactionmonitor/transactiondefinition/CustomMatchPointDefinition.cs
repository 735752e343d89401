using System;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition
{
	/// <summary>
	/// A named custom entry point of an application component: the rule that matches it and the
	/// business transaction it names.
	/// </summary>
	[Serializable]
	public class CustomMatchPointDefinition : AAppComponentConfigObject
	{
		private const long serialVersionUID = 1L;

		private IMatchPointRule matchPointRule;
		private string businessTransactionName;
		private bool background;
		private bool enabled = true;
		private string entryPointTypeString;
		private TransactionEntryPointType? entryPointType;
		private bool localToAgent;

		public CustomMatchPointDefinition()
		{
		}

		public CustomMatchPointDefinition(string name) : this(name, null)
		{
		}

		public CustomMatchPointDefinition(string name, IMatchPointRule matchPointRule)
		{
			setName(name);
			businessTransactionName = name;
			this.matchPointRule = matchPointRule;
		}

		public virtual IMatchPointRule getMatchPointRule()
		{
			return matchPointRule;
		}

		public virtual void setMatchPointRule(IMatchPointRule matchPointRule)
		{
			this.matchPointRule = matchPointRule;
		}

		/// <summary>
		/// The name of the transactions this definition matches; the constructors give the
		/// definition's own name.
		/// </summary>
		public virtual string getBusinessTransactionName()
		{
			return businessTransactionName;
		}

		public virtual bool isEnabled()
		{
			return enabled;
		}

		/// <summary>
		/// True when the matched transactions are background tasks.
		/// </summary>
		public virtual bool isBackground()
		{
			return background;
		}

		/// <summary>
		/// True for definitions the agent made itself, which the controller does not know.
		/// </summary>
		public virtual bool isLocalToAgent()
		{
			return localToAgent;
		}

		public virtual TransactionEntryPointType? getEntryPointType()
		{
			return entryPointType;
		}

		/// <summary>
		/// Falls back to the enum when no string is stored.
		/// </summary>
		public virtual string getEntryPointTypeString()
		{
			TransactionEntryPointType? type = getEntryPointType();
			if (entryPointTypeString == null && type.HasValue)
			{
				return TransactionEntryPointTypeStringHelper.getString(type);
			}
			return entryPointTypeString;
		}

		/// <summary>
		/// A legacy type string also sets the enum.
		/// </summary>
		public virtual void setEntryPointTypeString(string entryPointTypeString)
		{
			if (TransactionEntryPointTypeHelper.isLegacyType(entryPointTypeString))
			{
				entryPointType = TransactionEntryPointTypeStringHelper.getEnum(entryPointTypeString);
			}
			this.entryPointTypeString = entryPointTypeString;
		}

		/// <summary>
		/// A copy with the same id, name, component, type and rule (the rule is shared).
		/// </summary>
		public virtual CustomMatchPointDefinition toDTO()
		{
			var dto = new CustomMatchPointDefinition(getName(), getMatchPointRule());
			deepCopy(dto);
			dto.setId(getId());
			dto.setVersion(getVersion());
			dto.businessTransactionName = businessTransactionName;
			dto.background = background;
			dto.enabled = enabled;
			dto.entryPointTypeString = entryPointTypeString;
			dto.entryPointType = getEntryPointType();
			dto.localToAgent = localToAgent;
			return dto;
		}

		public override string ToString()
		{
			return "CustomMatchPointDefinition{name=" + getName() + ", id=" + getId() + ", entryPointTypeString=" + getEntryPointTypeString() + ", matchPointRule=" + matchPointRule + "}";
		}
	}
}
