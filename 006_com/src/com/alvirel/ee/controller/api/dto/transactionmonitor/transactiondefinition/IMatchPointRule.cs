using System;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition
{
	/// <summary>
	/// The fields every match rule shares (servlet, POJO, message, web service ...). A rule is
	/// enabled and not excluded until configured otherwise; priority orders rules, higher first.
	/// </summary>
	[Serializable]
	public abstract class IMatchPointRule : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
	{
		private const long serialVersionUID = 1L;

		private bool enabled = true;
		private int priority;
		private bool excluded;
		private string ruleId;
		private bool overrideLockdown;

		public virtual bool isEnabled()
		{
			return enabled;
		}

		public virtual void setEnabled(bool enabled)
		{
			this.enabled = enabled;
		}

		public virtual int getPriority()
		{
			return priority;
		}

		public virtual void setPriority(int priority)
		{
			this.priority = priority;
		}

		public virtual bool isExcluded()
		{
			return excluded;
		}

		public virtual void setExcluded(bool excluded)
		{
			this.excluded = excluded;
		}

		public virtual string getRuleId()
		{
			return ruleId;
		}

		public virtual void setRuleId(string ruleId)
		{
			this.ruleId = ruleId;
		}

		public virtual bool isOverrideLockdown()
		{
			return overrideLockdown;
		}

		public virtual void setOverrideLockdown(bool overrideLockdown)
		{
			this.overrideLockdown = overrideLockdown;
		}
	}
}
