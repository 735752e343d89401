/*
 * Turns one app agent section of the agent configuration into the settings handed to that agent.
 * The constructor copies the controller, names and flags, using defaults for missing values. It
 * then builds the agent XML by loading a fixed document of standard agent services and appending
 * the unique host id, the section's custom configuration, a disabled-features service and the
 * sensitive-data filters. ControllerXml renders the controller connection and names as a separate
 * document on each read.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using AlviRel.Agent.Conf.Types;

namespace AlviRel.Agent.Conf
{
    public sealed partial class AppAgentConfiguration
    {
        /// <summary>
        /// Usernames starting with this have it stripped to give the account name in ControllerXml.
        /// </summary>
        private const string AccountUserPrefix = "ralbevel-agent@";

        /// <summary>
        /// The agent services every app agent runs, with their dependencies and properties.
        /// </summary>
        private const string DefaultAppAgentXml = "<app-agent-configuration><configuration-properties/><agent-services><agent-service name='DynamicServiceManager' implementation-class-name='com.alvirel.ee.agent.appagent.kernel.DynamicServiceManager' enabled='true'><implementation-class-name>com.alvirel.ee.agent.appagent.kernel.DynamicServiceManager</implementation-class-name><configuration-properties><property name='external-service-directory' value='DynamicServices'/></configuration-properties></agent-service><agent-service name='AgentOperationService' enabled='true'><configuration-properties/></agent-service><agent-service name='BCIEngine' enabled='true'><configuration-properties/></agent-service><agent-service name='CLRMetricsService' enabled='true'><configuration-properties/></agent-service><agent-service name='SnapshotService' enabled='true'><service-dependencies>BCIEngine</service-dependencies><configuration-properties/></agent-service><agent-service name='TransactionMonitoringService' enabled='true'><service-dependencies>BCIEngine,SnapshotService</service-dependencies><configuration-properties/></agent-service><agent-service name='ObjectMonitoringService' enabled='true'><service-dependencies>BCIEngine</service-dependencies><configuration-properties><property name='enable-object-size-monitoring' value='false'/><property name='enable-instance-monitoring' value='false'/><property name='instance-monitoring-sample-frequency' value='600'/><property name='instance-monitoring-initial-delay' value='10'/></configuration-properties></agent-service></agent-services></app-agent-configuration>";

        /// <summary>
        /// The configuration one app agent gets from its section of config.xml (or the standalone
        /// file): the controller, names, and the app agent XML with the custom configuration of the
        /// section, its disabled features, the sensitive-data filters and the unique host id merged
        /// in.
        /// </summary>
        public AppAgentConfiguration(ControllerConfiguration controllerConfiguration, AppAgentBaseType appAgentBase, XmlDocument activitiesConfig,
            string computerName, string nodeName, bool fullNoDependencyMode, DisabledFeaturesType features, string uniqueHostId,
            bool markNodeHistorical, int logPullTimeout, bool agentPushConfig, IDictionary<int, CustomTransformation> customTransformations,
            uint customTransformationsUpdateInterval, IList<XmlElement> sensitiveFiltersAsXml, string configOverridePath)
            : this()
        {
            ControllerConfiguration = controllerConfiguration;
            // The section's own application wins; otherwise the controller's default applies.
            ControllerApplication = appAgentBase.Controller_Application ?? controllerConfiguration.DefaultApplication;
            Enabled = appAgentBase.Enabled;
            // Only AppAgentType sections carry a tier; other section types, or a missing tier,
            // give an empty name.
            TierName = (appAgentBase as AppAgentType)?.Tier?.Name ?? string.Empty;
            NodeName = nodeName ?? string.Empty;
            ComputerName = computerName ?? string.Empty;
            // A section with no Eum element counts as enabled; only an explicit element can turn
            // it off.
            EumEnabled = appAgentBase.Eum == null || appAgentBase.Eum.Enabled;
            // Same rule: getter chains are secured unless a Security element says otherwise.
            SecureGetterChains = appAgentBase.Security == null || appAgentBase.Security.Getterchains;
            // Only the IIS automatic and application pool section types carry this flag; any other
            // type, or a null value, gives false.
            IisApplicationNameEnabled = (appAgentBase as AppAgentsTypeIISAutomatic)?.Iis_Application_Name_Enabled
                                        ?? (appAgentBase as AppAgentsTypeIISApplication_PoolsApplication_Pool)?.Iis_Application_Name_Enabled
                                        ?? false;
            Ipc = Ipc.FromConfiguration(appAgentBase.Ipc);
            FullNoDependencyMode = fullNoDependencyMode;
            MarkNodeHistorical = markNodeHistorical;
            LogPullTimeout = logPullTimeout;
            AgentPushConfig = agentPushConfig;
            // Null skips the add and leaves CustomTransformations untouched.
            if (customTransformations != null)
            {
                CustomTransformations.Add(customTransformations);
            }
            CustomTransformationsUpdateInterval = customTransformationsUpdateInterval;
            ConfigOverridePath = configOverridePath ?? string.Empty;
            // No custom activities reads as an empty <activities> document, as the coordinator builds it.
            ActivitiesXml = activitiesConfig?.OuterXml ?? "<activities />";
            // Must run after TierName is set, because BuildAppAgentXml writes TierName into
            // profiler type filters.
            AppAgentXml = BuildAppAgentXml(appAgentBase, features, uniqueHostId, sensitiveFiltersAsXml);
        }

        private string BuildAppAgentXml(AppAgentBaseType appAgentBase, DisabledFeaturesType features, string uniqueHostId, IList<XmlElement> sensitiveFilters)
        {
            // Without a resolver, external references in the loaded document are not fetched.
            var document = new XmlDocument { XmlResolver = null };
            document.LoadXml(DefaultAppAgentXml);
            XmlElement root = document.DocumentElement;

            if (!string.IsNullOrEmpty(uniqueHostId))
            {
                XmlElement property = document.CreateElement("property");
                property.SetAttribute("name", "unique-host-id");
                property.SetAttribute("value", uniqueHostId);
                // The indexer finds the first configuration-properties child of the root, which
                // the default document provides, so the host id joins the top-level properties.
                root["configuration-properties"].AppendChild(property);
            }

            if (appAgentBase.App_Agent_Configuration?.Any != null)
            {
                foreach (XmlElement custom in appAgentBase.App_Agent_Configuration.Any)
                {
                    // Custom elements belong to another document and must be imported, deep,
                    // before they can be appended here.
                    XmlNode node = document.ImportNode(custom, true);
                    // Profiler type filters without a value apply to this tier.
                    if (node.Name == "ProfilerConfiguration")
                    {
                        foreach (XmlNode child in node.ChildNodes)
                        {
                            // Example: with tier Web, a ProfilerTypeFilter whose value attribute
                            // is empty or missing gets value Web; filters that already name a
                            // value keep it.
                            if (child is XmlElement filter && filter.Name == "com.ralbevel.ee.agent.appagent.kernel.config.filter.ProfilerTypeFilter"
                                && string.IsNullOrEmpty(filter.GetAttribute("value")))
                            {
                                filter.SetAttribute("value", TierName);
                            }
                        }
                    }
                    // Custom elements go after the default agent services, in the order the
                    // section lists them.
                    root.AppendChild(node);
                }
            }

            // Null features or an empty value add nothing.
            if (!string.IsNullOrEmpty(features?.Value))
            {
                XmlElement profilerConfiguration = document.CreateElement("agent-service");
                profilerConfiguration.SetAttribute("name", "ProfilerConfiguration");
                profilerConfiguration.SetAttribute("disabled-features", features.Value);
                // Added as one more agent-service named ProfilerConfiguration, with the raw
                // disabled-features string as an attribute.
                root["agent-services"].AppendChild(profilerConfiguration);
            }

            if (sensitiveFilters != null)
            {
                foreach (XmlElement filters in sensitiveFilters)
                {
                    // Each filter element is imported whole and appended to the root after the
                    // custom configuration.
                    root.AppendChild(document.ImportNode(filters, true));
                }
            }

            using (var writer = new StringWriter(CultureInfo.InvariantCulture))
            {
                // Omitting the declaration leaves just the root element in the returned string.
                using (var xmlWriter = XmlWriter.Create(writer, new XmlWriterSettings { OmitXmlDeclaration = true }))
                {
                    document.Save(xmlWriter);
                }
                return writer.ToString();
            }
        }

        /// <summary>
        /// The controller-info document the agent resolves its controller, account and names
        /// from, built from this configuration on every read.
        /// </summary>
        public string ControllerXml
        {
            get
            {
                // A fresh document each time, so changes to these properties show up on the next
                // read.
                var document = new XmlDocument();
                XmlElement root = document.CreateElement("controller-info");
                document.AppendChild(root);
                // With no controller configuration, a default one supplies the host, port and the
                // rest.
                ControllerConfiguration controller = ControllerConfiguration ?? new ControllerConfiguration();
                string user = controller.Username ?? string.Empty;
                Add(root, "controller-host", controller.Host);
                // Invariant culture keeps the text the same on every machine.
                Add(root, "controller-port", controller.Port.ToString(CultureInfo.InvariantCulture));
                Add(root, "controller-ssl-enabled", controller.UseSsl ? "true" : "false");
                // Example: user ralbevel-agent@team1 gives account team1; any other user, or none,
                // is passed through as is.
                Add(root, "account-name", user.StartsWith(AccountUserPrefix) ? user.Substring(AccountUserPrefix.Length) : user);
                Add(root, "account-access-key", controller.Password);
                Add(root, "application-name", ControllerApplication);
                Add(root, "tier-name", TierName);
                Add(root, "node-name", NodeName);
                return document.OuterXml;
            }
        }

        /// <summary>
        /// Null text becomes an empty element, so every tag appears even when its value is missing.
        /// </summary>
        private static void Add(XmlElement parent, string tag, string text)
        {
            XmlElement element = parent.OwnerDocument.CreateElement(tag);
            element.InnerText = text ?? string.Empty;
            parent.AppendChild(element);
        }
    }
}
