/*
 * Turns the persisted per-application, per-tier XML into service endpoint definition objects and
 * an index from application and tier to definition ids. Rebuild deserializes every
 * service-end-point element and keeps the first definition seen for each id. It swaps both maps in
 * as new objects and then triggers the POCO rebuild, which reads these maps to pick up POCO entry
 * points. Load and Persist use the service endpoint file through Persistence.
 */
using System;
using System.Xml;
using AlviRel.Agent.InstrumentationConfiguration;
using System.Collections.Generic;

namespace AlviRel.Coordinator.InstrumentationConfiguration
{
	public class ServiceEndpointConfiguration : ATierBasedConfiguration
	{
		private static readonly AlviRel.Log.LazyLogger Log = new AlviRel.Log.LazyLogger("com.alvirel.bci.ServiceEndpointDefinition");
		/// <summary>
		/// Both maps are replaced as whole new objects, never mutated, so a reader sees either the
		/// old or the new map. They are assigned one after the other, though, so a reader could
		/// briefly pair a new map with the old one.
		/// </summary>
		private volatile Dictionary<string, Dictionary<string, List<long>>> _appToTierToServiceEndpointsDefinitionIds = new Dictionary<string, Dictionary<string, List<long>>>();
		private volatile Dictionary<long, com.alvirel.ee.controller.api.dto.serviceendpoint.ServiceEndpointDefinition> _serviceEndpointDefinitions = new Dictionary<long, com.alvirel.ee.controller.api.dto.serviceendpoint.ServiceEndpointDefinition>();

		public ServiceEndpointConfiguration(InstrumentationConfiguration root) : base(root)
		{ }

		internal Dictionary<string, Dictionary<string, List<long>>> AppToTierToServiceEndpointsDefinitionsIds
		{
			get
			{
				return _appToTierToServiceEndpointsDefinitionIds;
			}
		}

		internal Dictionary<long, com.alvirel.ee.controller.api.dto.serviceendpoint.ServiceEndpointDefinition> ServiceEndpointDefinitions
		{
			get
			{
				return _serviceEndpointDefinitions;
			}
		}

		public static ServiceEndpointConfiguration Instance
		{
			get
			{
				return AlviRel.Coordinator.MachineAgent.MachineAgentManager.Instance.InstrumentationConfig.ServiceEndpointConfig;
			}
		}

		public override void Rebuild()
		{
			// Both maps are built aside, so a failure leaves the published maps unchanged.
			Dictionary<long, com.alvirel.ee.controller.api.dto.serviceendpoint.ServiceEndpointDefinition> newDefinitions = new Dictionary<long, com.alvirel.ee.controller.api.dto.serviceendpoint.ServiceEndpointDefinition>();
			Dictionary<string, Dictionary<string, List<long>>> newAppToTierToIds = new Dictionary<string, Dictionary<string, List<long>>>();
			try
			{
				foreach (string appName in Config.Keys)
				{
					Dictionary<string, XmlNode> xmls = Config[appName];
					// Every application gets an entry, even one whose tiers yield no ids.
					newAppToTierToIds.Add(appName, new Dictionary<string, List<long>>());
					foreach (string tierName in xmls.Keys)
					{
						XmlNodeList matches = xmls[tierName].SelectNodes("service-end-points/service-end-point");
						if (matches != null)
						{
							List<long> ids = new List<long>();
							foreach (XmlNode match in matches)
							{
								// A null result is skipped, so that element contributes nothing.
								com.alvirel.ee.controller.api.dto.serviceendpoint.ServiceEndpointDefinition definition = DtoXmlDeserializer.deserializeServiceEndpointDefinition(match);
								if (definition != null)
								{
									// When the same id appears in several tiers, only the first
									// definition is stored, but the id is listed under every tier
									// where it appears.
									if (!newDefinitions.ContainsKey(definition.getId()))
									{
										newDefinitions.Add(definition.getId(), definition);
									}
									ids.Add(definition.getId());
								}
							}
							// Tiers without any valid definition get no entry. For example, a tier
							// holding only undeserializable elements is left out of the
							// application's map.
							if (ids.Count > 0)
							{
								if (!newAppToTierToIds.ContainsKey(appName))
								{
									newAppToTierToIds.Add(appName, new Dictionary<string, List<long>>());
								}
								newAppToTierToIds[appName].Add(tierName, ids);
							}
						}
					}
				}
				_serviceEndpointDefinitions = newDefinitions;
				_appToTierToServiceEndpointsDefinitionIds = newAppToTierToIds;
				// This runs after the swap because the POCO rebuild reads these maps through
				// _root.ServiceEndpointConfig. If an exception occurs, the catch skips both the
				// swap and this call.
				_root.PocoConfig.Rebuild();
			}
			catch (Exception e)
			{
				Log.Warn("Failed to build SEPD dtos: " + e);
			}
		}

		public override Dictionary<String, Dictionary<String, XmlNode>> Load()
		{
			return Persistence.LoadServiceEndpointDefinitions();
		}

		public override void Persist()
		{
			Persistence.SaveServiceEndpointDefinitions(Config);
		}
	}
}
