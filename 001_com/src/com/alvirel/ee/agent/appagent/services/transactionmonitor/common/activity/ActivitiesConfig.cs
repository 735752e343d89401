/*
 * Holds the three parts of a custom activity configuration (producer/consumer entries, naming
 * rules and a rules config) in plain get/set fields with no checks, and isDefault reports whether
 * all three are absent or at their defaults.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.@async.correlation;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity
{
	public sealed class ActivitiesConfig
	{
		private ActivityProducerConsumerConfiguration[] activityProducerConsumerConfigurations;

		private CustomActivityNamingRule[] namingRules;

		private CustomActivityRulesConfig rulesConfig;

		public ActivityProducerConsumerConfiguration[] getActivityProducerConsumerConfigurations()
		{
			return activityProducerConsumerConfigurations;
		}

		public void setActivityProducerConsumerConfigurations(ActivityProducerConsumerConfiguration[] activityProducerConsumerConfigurations)
		{
			this.activityProducerConsumerConfigurations = activityProducerConsumerConfigurations;
		}

		public CustomActivityNamingRule[] getNamingRules()
		{
			return namingRules;
		}

		public void setNamingRules(CustomActivityNamingRule[] namingRules)
		{
			this.namingRules = namingRules;
		}

		public CustomActivityRulesConfig getRulesConfig()
		{
			return rulesConfig;
		}

		public void setRulesConfig(CustomActivityRulesConfig rulesConfig)
		{
			this.rulesConfig = rulesConfig;
		}

		/// <summary>
		/// Whether or not the config is an empty/default config </summary>
		/// <returns> true if the config is empty, false otherwise </returns>
		public bool isDefault()
		{
			bool isDefault = false;
			// True only when there are no producer/consumer entries, the naming rules are null,
			// empty or exactly one rule that reports itself as default, and the rules config is
			// null or default. For example, one default naming rule with a null rules config gives
			// true, but two naming rules give false even if both are default.
			if (activityProducerConsumerConfigurations == null && (namingRules == null || namingRules.Length < 1 || (namingRules.Length == 1 && namingRules[0].isDefaultRule())))
			{
				if (rulesConfig == null || rulesConfig.isDefault())
				{
					isDefault = true;
				}
			}
			return isDefault;
		}
	}

}
