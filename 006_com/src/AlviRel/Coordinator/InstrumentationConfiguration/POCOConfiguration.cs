/*
 * Rebuilds the list of enabled POCO match rules from two sources and passes it to the
 * instrumentation manager. Rebuild first walks the per-application, per-tier XML in Config and
 * parses each poco-rule under a custom transaction. It then walks the service endpoint definitions
 * held by the root's ServiceEndpointConfig and keeps those whose entry point type is POCO.
 * Duplicates are dropped through FindOrAddRule. Load and Persist use the match-point file through
 * Persistence.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using AlviRel.Agent.InstrumentationConfiguration;

namespace AlviRel.Coordinator.InstrumentationConfiguration
{
	public class POCOConfiguration : ATierBasedConfiguration
	{
		public static POCOConfiguration Instance
		{
			get
			{
				// This is resolved through the machine agent manager on every access, so it
				// returns whatever PocoConfig is current rather than a cached instance.
				return AlviRel.Coordinator.MachineAgent.MachineAgentManager.Instance.InstrumentationConfig.PocoConfig;
			}
		}
		private static readonly AlviRel.Log.LazyLogger Log = new AlviRel.Log.LazyLogger("com.alvirel.bci.POCOConfiguration");
		/// <summary>
		/// Each successful Rebuild replaces this list as a whole; it is never changed in place.
		/// </summary>
		private List<POCOBasedRuleConfig> _rules = new List<POCOBasedRuleConfig>();

		public POCOConfiguration(InstrumentationConfiguration root)
			: base(root)
		{}

		public override void Rebuild()
		{
			try
			{
				// Rules are collected in a fresh list. If an exception occurs partway, the catch
				// only logs it, so both _rules and the manager keep their previous rules.
				List<POCOBasedRuleConfig> newRules = new List<POCOBasedRuleConfig>();
				com.alvirel.ee.transactiondefinition.config.xml.dotnet.poco.POCOMatchRuleParser p = new com.alvirel.ee.transactiondefinition.config.xml.dotnet.poco.POCOMatchRuleParser();

				//Do poco match point rules.
				foreach (string appName in Config.Keys)
				{
					IDictionary<string, XmlNode> perTier = Config[appName];
					foreach (string tierName in perTier.Keys)
					{
						foreach (XmlNode xml in perTier[tierName].SelectNodes("poco-entry-points/custom/transaction"))
						{
							foreach (XmlNode match in xml.SelectNodes("poco-rule"))
							{
								com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.dotnet.poco.POCOMatchRule rule = (com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.dotnet.poco.POCOMatchRule)p.parseMatchRule(new com.alvirel.org.w3c.dom.Element((XmlElement)match));
								if (rule.isEnabled())
								{
									if (string.IsNullOrEmpty(rule.getDisplayName()))
									{
										// A rule with no display name takes the NAME attribute of
										// its enclosing transaction element. If that attribute is
										// absent, the exception ends the whole rebuild in the
										// catch below.
										rule.setDisplayName(xml.Attributes[NAME].Value);
									}
									// The flag false and id -1 mark a rule that came from XML
									// rather than from a service endpoint definition.
									FindOrAddRule(newRules, new POCOBasedRuleConfig(rule, false, -1));
								}
							}
						}
					}
				}

				//Do poco endpoints.
				if (_root.ServiceEndpointConfig != null)
				{
					// Both maps are filled together by ServiceEndpointConfiguration.Rebuild: every
					// id listed under a tier also has an entry in the definitions map.
					Dictionary<string, Dictionary<string, List<long>>> appToTierToSEPDs = _root.ServiceEndpointConfig.AppToTierToServiceEndpointsDefinitionsIds;
					Dictionary<long, com.alvirel.ee.controller.api.dto.serviceendpoint.ServiceEndpointDefinition> sepds = _root.ServiceEndpointConfig.ServiceEndpointDefinitions;
					foreach (string appName in appToTierToSEPDs.Keys)
					{
						foreach (string tierName in appToTierToSEPDs[appName].Keys)
						{
							foreach (long sepdId in appToTierToSEPDs[appName][tierName])
							{
								// The indexer throws if an id has no definition, and the catch
								// below would then abandon the whole rebuild.
								com.alvirel.ee.controller.api.dto.serviceendpoint.ServiceEndpointDefinition sepd = sepds[sepdId];

								if (sepd.getEntryPointType().Equals(com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionEntryPointType.POCO))
								{
									com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.dotnet.poco.POCOMatchRule rule = (com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.dotnet.poco.POCOMatchRule)sepd.getMatchPointRule();
									if (rule.isEnabled())
									{
										// Because Find also compares IsServiceEndpoint, a rule
										// that equals one from the XML is still added once more as
										// a service endpoint entry.
										FindOrAddRule(newRules, new POCOBasedRuleConfig(rule, true, sepd.getId()));
									}
								}
							}
						}
					}
				}

				// The list is swapped in before the manager is notified, so the manager receives
				// exactly the set just built.
				_rules = newRules;
				CoordinatorService.Instance.ConfManager.InstrumentationManager.UpdatePocoInstrumentation(_rules);
			}
			catch (Exception e)
			{
				Log.Warn("Failed to load POCO configuration: " + e);
			}
		}

		private static void FindOrAddRule(List<POCOBasedRuleConfig> rules, POCOBasedRuleConfig ruleConfig)
		{
			if (Find(rules, ruleConfig) == null)
			{
				rules.Add(ruleConfig);
			}
		}

		/// <summary>
		/// This is a linear scan that returns the first entry with the same endpoint flag and an
		/// equal rule, or null when there is none.
		/// </summary>
		private static POCOBasedRuleConfig Find(List<POCOBasedRuleConfig> rules, POCOBasedRuleConfig ruleConfig)
		{
			foreach (POCOBasedRuleConfig rc in rules)
			{
				if (rc.IsServiceEndpoint == ruleConfig.IsServiceEndpoint && rc.Rule.Equals(ruleConfig.Rule))
				{
					return rc;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns null, not an empty map, when the match-point file is missing or cannot be read.
		/// </summary>
		public override Dictionary<String, Dictionary<String, XmlNode>> Load()
		{
			return Persistence.LoadMatchPointConfigs();
		}

		public override void Persist()
		{
			Persistence.SaveMatchPointConfigs(Config);
		}


	}


}
