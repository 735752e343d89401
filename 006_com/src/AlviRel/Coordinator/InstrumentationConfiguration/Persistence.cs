/*
 * Reads and writes per-application instrumentation XML files under the configured persistence
 * directory, using one file for each kind of configuration. There are two layouts. App-based files
 * map each application name to a single XML node. App-to-tier files add a level of named tiers
 * beneath each application. Each public Load/Save pair uses its own lock object, so access to one
 * file is serialized while different files proceed independently. Loads return null when the file
 * is absent or any step fails, and they skip applications not listed in
 * Configuration.Instance.ApplicationNames. Saves create the directory first and, on failure, log
 * the error and return false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace AlviRel.Coordinator.InstrumentationConfiguration
{
	public class Persistence
	{
		private static readonly AlviRel.Log.LazyLogger Log = new AlviRel.Log.LazyLogger("com.alvirel.bci.Persistence");
		private const string AttrName = "name";

		/// <summary>
		/// There is one lock per file. The custom logger definitions share AppErrorConfigSync with
		/// appErrorConfig.xml.
		/// </summary>
		private static readonly object MatchPointConfigSync = new object();
		private static readonly object AppErrorConfigSync = new object();
		private static readonly object DataGatherersConfigSync = new object();
		private static readonly object InfoPointsConfigSync = new object();
		private static readonly object AsyncTransactionsConfigSync = new object();
		private static readonly object CustomExitPointConfigSync = new object();
		private static readonly object ServiceEndpointConfigSync = new object();

		/// <summary>
		/// Each path is rebuilt from ConfManager.PersistancePath on every access, so a changed
		/// persistence path takes effect on the next load or save.
		/// </summary>
		private static string MatchPointConfigsFullpath
		{
			get { return Path.Combine(CoordinatorService.Instance.ConfManager.PersistancePath, "data.xml"); }
		}

		private static string AppErrorConfigFullpath
		{
			get
			{
				return Path.Combine(CoordinatorService.Instance.ConfManager.PersistancePath, "appErrorConfig.xml");
			}
		}

		private static string DataGatherersConfigFullpath
		{
			get
			{
				return Path.Combine(CoordinatorService.Instance.ConfManager.PersistancePath,
					"dataGathererConfig.xml");
			}
		}

		private static string InfoPointsConfigFullpath
		{
			get
			{
				return Path.Combine(CoordinatorService.Instance.ConfManager.PersistancePath, "infoPointsConfig.xml");
			}
		}

		private static string AsyncTransactionsConfigFullpath
		{
			get
			{
				return Path.Combine(CoordinatorService.Instance.ConfManager.PersistancePath,
					"asyncTransactionsConfig.xml");
			}
		}

		private static string CustomExitPointConfigFullpath
		{
			get
			{
				return Path.Combine(CoordinatorService.Instance.ConfManager.PersistancePath, "customExitPointsConfig.xml");
			}
		}

		private static string ServiceEndpointConfigFullpath
		{
			get
			{
				return Path.Combine(CoordinatorService.Instance.ConfManager.PersistancePath, "serviceEndpointsConfig.xml");
			}
		}

		#region load/save internal methods

		/// <summary>
		/// Expects &lt;InstrumentationConfiguration&gt;&lt;application
		/// name="A"&gt;node&lt;/application&gt;...&lt;/InstrumentationConfiguration&gt;. Returns
		/// false when the file is missing or on any error. Entries already written to destination
		/// stay there, but the public callers then discard the map.
		/// </summary>
		private static bool LoadAppBasedConfig(Dictionary<String, XmlNode> destination, String configsFullpath)
		{
			try
			{
				if (!File.Exists(configsFullpath))
				{
					return false;
				}

				// A null XmlResolver stops the document from resolving external DTDs or entities
				// while loading.
				var doc = new XmlDocument { XmlResolver = null };
				doc.Load(configsFullpath);
				var nodeList = doc.SelectNodes("/InstrumentationConfiguration/application");
				if (nodeList == null)
				{
					Log.Error("Failed to load: " + configsFullpath + ". No /InstrumentationConfiguration/application node");
					return false;
				}
				foreach (XmlNode node in nodeList)
				{
					if (node.Attributes == null)
					{
						Log.Error("Failed to load: " + configsFullpath + ". No application attributes");
						return false;
					}
					// If the name attribute is missing, nameAttr is null. The resulting exception
					// is caught below and the method returns false.
					var nameAttr = node.Attributes[AttrName];

					// Applications that are not currently known are skipped without logging.
					if (Configuration.Instance.ApplicationNames.ContainsKey(nameAttr.Value))
					{
						// Only the first child of the application element is kept, so further
						// siblings are lost. A later application element with the same name
						// overwrites an earlier one.
						destination[nameAttr.Value] = node.FirstChild;
					}
				}
				return true;
			}
			catch (Exception ex)
			{
				Log.Error("Failed to load: " + configsFullpath + ", exception: " + ex);
			}
			return false;
		}

		/// <summary>
		/// Writes a new file that replaces any existing one, with applications in dictionary
		/// enumeration order. Each node is deep-copied with ImportNode, so the caller's nodes stay
		/// in their own document.
		/// </summary>
		private static bool SaveAppBasedConfig(Dictionary<String, XmlNode> appBasedConfig, String configsFullpath)
		{
			try
			{
				// CreateDirectory does nothing when the directory already exists, so it is safe to
				// call on every save.
				Directory.CreateDirectory(Path.GetDirectoryName(configsFullpath));

				var doc = new XmlDocument { XmlResolver = null };
				XmlElement root = doc.CreateElement("InstrumentationConfiguration");
				doc.AppendChild(root);

				foreach (String appName in appBasedConfig.Keys)
				{
					var appNode = doc.CreateElement("application");
					appNode.SetAttribute(AttrName, appName);
					var importedNode = doc.ImportNode(appBasedConfig[appName], true);
					appNode.AppendChild(importedNode);
					root.AppendChild(appNode);
				}

				doc.Save(configsFullpath);
				return true;
			}
			catch (Exception ex)
			{
				Log.Error("Failed to save: " + configsFullpath + ", exception: " + ex);
			}
			return false;
		}

		/// <summary>
		/// Expects application elements each holding &lt;tier name="T"&gt;node&lt;/tier&gt;
		/// children, and fills destination[app][tier] with each tier's first child. Unknown
		/// applications are skipped. Failures log, return false and may leave destination partly
		/// filled.
		/// </summary>
		private static bool LoadAppToTierBasedConfig(
			Dictionary<String, Dictionary<string, XmlNode>> destination, String configsFullpath)
		{
			try
			{
				if (!File.Exists(configsFullpath))
				{
					return false;
				}

				var doc = new XmlDocument { XmlResolver = null };
				doc.Load(configsFullpath);
				var appNodeList = doc.SelectNodes("/InstrumentationConfiguration/application");
				if (appNodeList == null)
				{
					return false;
				}
				foreach (XmlNode appNode in appNodeList)
				{
					if (appNode.Attributes == null)
					{
						Log.Error("Failed to load: " + configsFullpath + ". No application attributes");
						return false;
					}
					var appNameAttr = appNode.Attributes[AttrName];
					if (Configuration.Instance.ApplicationNames.ContainsKey(appNameAttr.Value))
					{
						// A fresh tier map is created for each known application element, so a
						// repeated application name discards the tiers read for the earlier one.
						destination[appNameAttr.Value] = new Dictionary<string, XmlNode>();
						var tierNodeList = appNode.SelectNodes("tier");
						if (tierNodeList == null)
						{
							Log.Error("Failed to load: " + configsFullpath +
								". No /InstrumentationConfiguration/application/tier node");
							return false;
						}
						foreach (XmlNode tierNode in tierNodeList)
						{
							if (tierNode.Attributes == null)
							{
								Log.Error("Failed to load: " + configsFullpath + ". No tier attributes");
								return false;
							}
							var tierNameAttr = tierNode.Attributes[AttrName];
							// A tier without a name attribute makes tierNameAttr null. The
							// exception is caught below and the whole load returns false.
							destination[appNameAttr.Value][tierNameAttr.Value] = tierNode.FirstChild;
						}
					}
				}

				return true;
			}
			catch (Exception ex)
			{
				Log.Error("Failed to load: " + configsFullpath + ", exception: " + ex);
			}
			return false;
		}

		/// <summary>
		/// Mirrors LoadAppToTierBasedConfig. Each application element receives one tier element per
		/// entry, built by ConvertTierBasedConfigToXmlElements, and the file is overwritten.
		/// </summary>
		private static bool SaveAppToTierBasedConfig(
			Dictionary<String, Dictionary<String, XmlNode>> appBasedConfig, String configsFullpath)
		{
			try
			{
				Directory.CreateDirectory(Path.GetDirectoryName(configsFullpath));

				var doc = new XmlDocument { XmlResolver = null };
				XmlElement root = doc.CreateElement("InstrumentationConfiguration");
				doc.AppendChild(root);

				foreach (String appName in appBasedConfig.Keys)
				{
					var appNode = doc.CreateElement("application");
					appNode.SetAttribute(AttrName, appName);
					Dictionary<String, XmlNode> tierBasedConfig = appBasedConfig[appName];
					foreach (XmlElement tierNode in ConvertTierBasedConfigToXmlElements(doc, tierBasedConfig))
					{
						appNode.AppendChild(tierNode);
					}
					root.AppendChild(appNode);
				}

				doc.Save(configsFullpath);

				return true;
			}
			catch (Exception ex)
			{
				Log.Error("Failed to save: " + configsFullpath + ", exception: " + ex);
			}
			return false;
		}

		/// <summary>
		/// Creates the tier elements in doc without attaching them; the caller appends them to the
		/// application element. Each tier's node is deep-imported, so the source node is not moved.
		/// </summary>
		private static List<XmlElement> ConvertTierBasedConfigToXmlElements(XmlDocument doc,
			Dictionary<String, XmlNode> tierBasedConfig)
		{
			var tierNodes = new List<XmlElement>();
			foreach (String tierName in tierBasedConfig.Keys)
			{
				var tierNode = doc.CreateElement("tier");
				tierNode.SetAttribute(AttrName, tierName);
				var importedNode = doc.ImportNode(tierBasedConfig[tierName], true);
				tierNode.AppendChild(importedNode);
				tierNodes.Add(tierNode);
			}

			return tierNodes;
		}

		#endregion

		#region Load/Save methods

		/// <summary>
		/// The lock covers only the file read. A null result means the file was absent or invalid,
		/// as distinct from a file with no applications, which gives an empty map.
		/// </summary>
		internal static Dictionary<string, Dictionary<string, XmlNode>> LoadMatchPointConfigs()
		{
			var appNameToConfig = new Dictionary<string, Dictionary<string, XmlNode>>();
			lock (MatchPointConfigSync)
			{
				if (LoadAppToTierBasedConfig(appNameToConfig, MatchPointConfigsFullpath))
				{
					return appNameToConfig;
				}
			}
			return null;
		}

		/// <summary>
		/// This takes the same lock as LoadMatchPointConfigs, so within this process a load never
		/// reads a file while it is being written.
		/// </summary>
		internal static bool SaveMatchPointConfigs(Dictionary<String, Dictionary<String, XmlNode>> matchpointConfigs)
		{
			lock (MatchPointConfigSync)
			{
				return SaveAppToTierBasedConfig(matchpointConfigs, MatchPointConfigsFullpath);
			}
		}

		internal static Dictionary<String, Dictionary<String, XmlNode>> LoadCustomExitPointDefinitions()
		{
			var appToConfigs = new Dictionary<String, Dictionary<String, XmlNode>>();
			lock (CustomExitPointConfigSync)
			{
				if (LoadAppToTierBasedConfig(appToConfigs, CustomExitPointConfigFullpath))
				{
					return appToConfigs;
				}
			}
			return null;
		}

		internal static bool SaveCustomExitPointDefinitions(
			Dictionary<String, Dictionary<String, XmlNode>> customExitPointDefinitionsForTier)
		{
			lock (CustomExitPointConfigSync)
			{
				return SaveAppToTierBasedConfig(customExitPointDefinitionsForTier, CustomExitPointConfigFullpath);
			}
		}

		internal static Dictionary<String, Dictionary<String, XmlNode>> LoadServiceEndpointDefinitions()
		{
			var appToConfigs = new Dictionary<String, Dictionary<String, XmlNode>>();
			lock (ServiceEndpointConfigSync)
			{
				if (LoadAppToTierBasedConfig(appToConfigs, ServiceEndpointConfigFullpath))
				{
					return appToConfigs;
				}
			}
			return null;
		}

		internal static bool SaveServiceEndpointDefinitions(
			Dictionary<String, Dictionary<String, XmlNode>> serviceEndpointDefinitionsForTier)
		{
			lock (ServiceEndpointConfigSync)
			{
				return SaveAppToTierBasedConfig(serviceEndpointDefinitionsForTier, ServiceEndpointConfigFullpath);
			}
		}

		/// <summary>
		/// Custom logger definitions are stored in the app error file under that file's lock.
		/// </summary>
		internal static Dictionary<string, XmlNode> LoadCustomLoggerDefinitions()
		{
			var map = new Dictionary<string, XmlNode>();
			lock (AppErrorConfigSync)
			{
				if (LoadAppBasedConfig(map, AppErrorConfigFullpath))
				{
					return map;
				}
			}
			return null;

		}

		internal static bool SaveCustomLoggerDefinitions(Dictionary<String, XmlNode> appToCustomLoggerDefinitions)
		{
			lock (AppErrorConfigSync)
			{
				return SaveAppBasedConfig(appToCustomLoggerDefinitions, AppErrorConfigFullpath);
			}
		}

		/// <summary>
		/// Uses the app-based layout, so each application maps to a single data gatherer node
		/// rather than to tiers.
		/// </summary>
		internal static Dictionary<string, XmlNode> LoadDataGathererConfigs()
		{
			var map = new Dictionary<string, XmlNode>();
			lock (DataGatherersConfigSync)
			{
				if (LoadAppBasedConfig(map, DataGatherersConfigFullpath))
				{
					return map;
				}
			}
			return null;
		}

		internal static bool SaveDataGatherersConfiguration(Dictionary<String, XmlNode> appToDataGatherersXml)
		{
			lock (DataGatherersConfigSync)
			{
				return SaveAppBasedConfig(appToDataGatherersXml, DataGatherersConfigFullpath);
			}
		}

		internal static Dictionary<string, XmlNode> LoadInfoPointConfigs()
		{
			var map = new Dictionary<string, XmlNode>();
			lock (InfoPointsConfigSync)
			{
				if (LoadAppBasedConfig(map, InfoPointsConfigFullpath))
				{
					return map;
				}
			}
			return null;
		}

		internal static bool SaveInfoPointsConfiguration(Dictionary<String, XmlNode> appToInfoPointsXml)
		{
			lock (InfoPointsConfigSync)
			{
				return SaveAppBasedConfig(appToInfoPointsXml, InfoPointsConfigFullpath);
			}
		}

		internal static Dictionary<string, XmlNode> LoadAsyncTransactionConfigs()
		{
			var map = new Dictionary<string, XmlNode>();
			lock (AsyncTransactionsConfigSync)
			{
				if (LoadAppBasedConfig(map, AsyncTransactionsConfigFullpath))
				{
					return map;
				}
			}
			return null;
		}

		internal static bool SaveAsyncTransactionConfigs(Dictionary<String, XmlNode> appToAsyncTransactionConfigsXml)
		{
			lock (AsyncTransactionsConfigSync)
			{
				return SaveAppBasedConfig(appToAsyncTransactionConfigsXml, AsyncTransactionsConfigFullpath);
			}
		}

		#endregion
	}
}
