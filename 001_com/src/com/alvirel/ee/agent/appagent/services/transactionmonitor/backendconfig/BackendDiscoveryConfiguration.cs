/*
 * Applies backend discovery rules from the controller to exit point delegates.
 * setBackendConfiguration groups the incoming rules by exit type and subtype, converting only
 * rules with discovery enabled. processBackendMap then walks each group, orders it by descending
 * priority, picks the matching delegate and hands it the list through a TMSExitPointConfiguration.
 * Generic exit types find their delegate by subtype in a concurrent map, and other types find it
 * by enum ordinal in an array. After each group, the shared ExitCallRegistry's local caches are
 * cleared.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.util.stringop;
using System;
using System.Collections.Generic;
using System.Text;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig
{


	using ExitCallRegistry = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.ExitCallRegistry;
	using IExitPointDelegate = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IExitPointDelegate;
	using BackendDiscoveryConfig = alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.BackendDiscoveryConfig;
	using CollectionHelper = com.alvirel.ee.util.collections.CollectionHelper;
	using EnumHelper = com.alvirel.ee.util.enums.EnumHelper;
	using StringOperations = com.alvirel.ee.util.stringop.StringOperations;

	public class BackendDiscoveryConfiguration
	{
		/// <summary>
		/// A null collection leaves every delegate untouched. An empty one builds an empty map, and
		/// processBackendMap then returns at once.
		/// </summary>
		public virtual void setBackendConfiguration(ICollection<BackendDiscoveryConfig> backendConfigs, IExitPointDelegate[] exitPointDelegates, ADConcurrentHashMap<string, IExitPointDelegate> genericExitPointDelegates)
		{
			if (backendConfigs == null)
			{
				return;
			}

			ADMap<BackendDiscoveryConfigKey, List<AgentBackendDiscoveryConfig>> tmpBackendConfigs = getBackendConfigurationsMap(backendConfigs);

			processBackendMap(tmpBackendConfigs, exitPointDelegates, genericExitPointDelegates);
		}

		private void processBackendMap(ADMap<BackendDiscoveryConfigKey, List<AgentBackendDiscoveryConfig>> typeVsAgentBackendDiscoveryConfig, IExitPointDelegate[] stronglyTypedExitPointDelegates, ADConcurrentHashMap<string, IExitPointDelegate> genericExitPointDelegates)
		{
			if (typeVsAgentBackendDiscoveryConfig.isEmpty())
			{
				return;
			}

			foreach (BackendDiscoveryConfigKey backendDef in typeVsAgentBackendDiscoveryConfig.Keys)
			{
				List<AgentBackendDiscoveryConfig> list = typeVsAgentBackendDiscoveryConfig.get(backendDef);
				if (list.Count > 1)
				{
					// TMSComparator orders by ascending priority, so reversing puts the
					// highest-priority rule first; for example, priorities 1, 5, 3 end up as 5, 3,
					// 1.
					CollectionHelper.sort(list, new TMSComparator());
					list.Reverse();
				}

				string exitSubType = backendDef.getExitSubtype();
				try
				{
					// Determine which IExitPointDelegate to use based upon whether exit type is GENERIC or not
					TransactionExitPointType? exitPointType = EnumHelper.getEnum<TransactionExitPointType>(typeof(TransactionExitPointType), backendDef.getExitType());
					IExitPointDelegate exitPointDelegate;
					// For generic exit types the subtype string is the lookup key, and a subtype
					// with no registered delegate may give null, which is handled below.
					if (ExitTypeConfiguration.isGenericExitType(exitPointType, exitSubType))
					{
						exitPointDelegate = genericExitPointDelegates.get(exitSubType);
					}
					else
					{
						// Delegates for the other types sit in the array at the position given by
						// the enum ordinal.
						exitPointDelegate = stronglyTypedExitPointDelegates[EnumHelper.getOrdinal((int)exitPointType)];
					}


					// This flag decides only which message is logged and what is passed to
					// configure; the first enabled rule ends the scan.
					bool anyRuleisEnabled = false;
					foreach (AgentBackendDiscoveryConfig backendDiscoveryConfig in list)
					{
						if (backendDiscoveryConfig.isDiscoveryEnabled())
						{
							anyRuleisEnabled = true;
							logger.Info($"Exit point delegate initialized for {backendDef}");
							break;
						}
					}
					if (!anyRuleisEnabled)
					{
						logger.Info($"No Exit point delegate initialized for {backendDef}");
					}

					// confirm an Exit point delegate is found prior to calling configure
					if (exitPointDelegate != null)
					{
						// A key whose rules were all disabled still reaches here with an empty
						// list, because getBackendConfigurationsMap creates the entry before
						// filtering. Its delegate is therefore configured with no rules and
						// switched off by setEnabled(false).
						exitPointDelegate.configure(new TMSExitPointConfiguration(list), anyRuleisEnabled);
						exitPointDelegate.setEnabled(list.Count != 0);
						logger.Info($"Exit point delegate configured for {backendDef} with number of configurations {list.Count}");
					}
					else
					{
						logger.Info($"No exit point delegate found for {backendDef}");
					}
				}
				catch (System.ArgumentException e)
				{
					// An ArgumentException from the steps above is logged as an undefined exit
					// point type. That key is skipped, and the loop moves on to the next key.
					logger.Warn($"Unable to define backend type - {backendDef}.  Undefined exit point type");
					if (logger.IsDebugEnabled)
					{
						logger.Debug(e, e.ToString());
					}
				}
				// This runs once per key, whether the key was configured, had no delegate or
				// raised an exception.
				exitCallRegistry.clearLocalCaches();
			}
		}

		/// <summary>
		/// Every exit type and subtype pair in the input gets an entry, even when none of its rules
		/// has discovery enabled; only enabled rules are converted and added.
		/// </summary>
		private ADMap<BackendDiscoveryConfigKey, List<AgentBackendDiscoveryConfig>> getBackendConfigurationsMap(ICollection<BackendDiscoveryConfig> backendConfigs)
		{
			ADMap<BackendDiscoveryConfigKey, List<AgentBackendDiscoveryConfig>> combinedConfigs = new ADHashMap<BackendDiscoveryConfigKey, List<AgentBackendDiscoveryConfig>>();

			foreach (BackendDiscoveryConfig backendConfig in backendConfigs)
			{
				string exitType = backendConfig.getExitPointType();
				string exitSubType = backendConfig.getExitPointSubType();
				// Keys compare by both strings, so rules with the same type and subtype, nulls
				// included, land in one list.
				BackendDiscoveryConfigKey key = new BackendDiscoveryConfigKey(exitType, exitSubType);
				if (!combinedConfigs.containsKey(key))
				{
					combinedConfigs.put(key, new List<AgentBackendDiscoveryConfig>());
				}
				if (backendConfig.isDiscoveryEnabled())
				{
					AgentBackendDiscoveryConfig agentConfig = createAgentBackendConfig(backendConfig);
					combinedConfigs.get(key).Add(agentConfig);
				}
			}
			return combinedConfigs;
		}

		private AgentBackendDiscoveryConfig createAgentBackendConfig(BackendDiscoveryConfig backendConfig)
		{
			return new AgentBackendDiscoveryConfig(backendConfig);
		}

		private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.BackendDiscoveryConfiguration");

		/// <summary>
		/// Injected registry whose local caches are cleared after each processed key.
		/// </summary>
		private readonly ExitCallRegistry exitCallRegistry;

		public BackendDiscoveryConfiguration(ExitCallRegistry exitCallRegistry)
		{
			this.exitCallRegistry = exitCallRegistry;
		}

		/// <summary>
		/// Map key that pairs the exit type and subtype strings, with value equality and a hash
		/// that tolerates nulls.
		/// </summary>
		private class BackendDiscoveryConfigKey
		{
			internal readonly string exitType;
			internal readonly string exitSubtype;

			public BackendDiscoveryConfigKey(string exitType, string exitSubtype)
			{
				this.exitType = exitType;
				this.exitSubtype = exitSubtype;
			}

			public virtual string getExitType()
			{
				return exitType;
			}

			public virtual string getExitSubtype()
			{
				return exitSubtype;
			}

			public override bool Equals(object o)
			{
				if (this == o)
				{
					return true;
				}
				if (o == null || GetType() != o.GetType())
				{
					return false;
				}

				BackendDiscoveryConfigKey that = (BackendDiscoveryConfigKey) o;

				if (exitType != null ? !exitType.Equals(that.exitType) : that.exitType != null)
				{
					return false;
				}
				if (exitSubtype != null ? !exitSubtype.Equals(that.exitSubtype) : that.exitSubtype != null)
				{
					return false;
				}

				return true;
			}

			public override int GetHashCode()
			{
				int result = exitType != null ? exitType.GetHashCode() : 0;
				// Combines the two hashes with the usual multiplier of 31. A null string
				// contributes 0, so the pair (null, null) hashes to 0.
				result = 31 * result + (exitSubtype != null ? exitSubtype.GetHashCode() : 0);
				return result;
			}

			public override string ToString()
			{
				StringBuilder sb = new StringBuilder("BackendDiscoveryConfigKey{");
				sb.Append("exitType='").Append(exitType).Append('\'');
				sb.Append(", exitSubtype='").Append(exitSubtype).Append('\'');
				sb.Append('}');
				return sb.ToString();
			}
		}
	}
}
