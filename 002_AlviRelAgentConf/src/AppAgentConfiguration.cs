/*
 * Builds and carries the settings handed to one application agent in a form protobuf-net can
 * serialize. The long constructor copies values from a parsed agent element and its controller
 * settings. It then edits the default services XML in two steps, in a fixed order: custom
 * configuration elements are merged in first, and the disabled-features entry is written
 * afterwards into the merged text. Each edit loads app_agent_xml into a fresh XmlDocument, changes
 * it and writes it back as a string, so that string is the only state passed between steps.
 * ControllerXml separately renders the connection settings as an app-agent document and needs
 * controller_configuration to be set.
 */
using System;
using System.Xml;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.IO;
using System.Security.AccessControl;
using System.Globalization;
using ProtoBuf;

namespace AlviRel.Agent.Conf
{
    /// <summary>
    /// Each property carries a fixed protobuf member number, and those numbers are the wire format.
    /// Renumbering a member makes data serialized earlier load into the wrong member.
    /// </summary>
    [Serializable]
    [ProtoContract(Name = "AppAgentConfiguration")]
    public class AppAgentConfiguration : IExtensible
    {
        private ControllerConfiguration _controller_configuration;
        /// <summary>
        /// The field initializers must equal the DefaultValue attributes on their properties.
        /// protobuf-net does not write a value equal to its DefaultValue and does not assign it on
        /// reading, so a mismatch would change the value after a round trip.
        /// </summary>
        private bool _enabled = true;
        private string _tier_name = "";
        private string _node_name = "";
        private bool _eum_enabled = true;
        private bool _mark_node_historical = false;
        /// <summary>
        /// Readonly with no property setter: protobuf-net fills the list through the getter when
        /// reading, and the agent constructor adds to it.
        /// </summary>
        private readonly List<StringBoolPair> _interceptors = new List<StringBoolPair>();
        private AppAgentProperties _properties;
        private Ipc _ipc;
        private string _controller_application = "";
        /// <summary>
        /// This is the default services document that the merge step starts from. It must match the
        /// DefaultValue string on app_agent_xml character for character, for the reason given at
        /// _enabled.
        /// </summary>
        private string _app_agent_xml = "<app-agent-configuration><configuration-properties/><agent-services><agent-service name='DynamicServiceManager' implementation-class-name='com.alvirel.ee.agent.appagent.kernel.DynamicServiceManager' enabled='true'><implementation-class-name>com.alvirel.ee.agent.appagent.kernel.DynamicServiceManager</implementation-class-name><configuration-properties><property name='external-service-directory' value='DynamicServices'/></configuration-properties></agent-service><agent-service name='AgentOperationService' enabled='true'><configuration-properties/></agent-service><agent-service name='BCIEngine' enabled='true'><configuration-properties/></agent-service><agent-service name='CLRMetricsService' enabled='true'><configuration-properties/></agent-service><agent-service name='SnapshotService' enabled='true'><service-dependencies>BCIEngine</service-dependencies><configuration-properties/></agent-service><agent-service name='TransactionMonitoringService' enabled='true'><service-dependencies>BCIEngine,SnapshotService</service-dependencies><configuration-properties/></agent-service><agent-service name='ObjectMonitoringService' enabled='true'><service-dependencies>BCIEngine</service-dependencies><configuration-properties><property name='enable-object-size-monitoring' value='false'/><property name='enable-instance-monitoring' value='false'/><property name='instance-monitoring-sample-frequency' value='600'/><property name='instance-monitoring-initial-delay' value='10'/></configuration-properties></agent-service></agent-services></app-agent-configuration>";
        private string _activities_xml = "<activities></activities>";
        private bool _iisApplicationNameEnabled = false;
        /// <summary>
        /// Holds protobuf fields this contract does not declare, so they are kept when an instance
        /// is read and written again.
        /// </summary>
        private IExtension extensionObject;

        /// <summary>
        /// Used when deserializing. Every field keeps its initializer value until protobuf-net
        /// assigns the members it reads.
        /// </summary>
        public AppAgentConfiguration()
        {
        }

        [DefaultValue(null)]
        [ProtoMember(1, IsRequired = false, Name = "controller_configuration", DataFormat = DataFormat.Default)]
        public ControllerConfiguration controller_configuration
        {
            get { return _controller_configuration; }
            set { _controller_configuration = value; }
        }

        [DefaultValue(true)]
        [ProtoMember(2, IsRequired = false, Name = "enabled", DataFormat = DataFormat.Default)]
        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        [DefaultValue("")]
        [ProtoMember(3, IsRequired = false, Name = "tier_name", DataFormat = DataFormat.Default)]
        public string tier_name
        {
            get { return _tier_name; }
            set { _tier_name = value; }
        }

        [DefaultValue("")]
        [ProtoMember(4, IsRequired = false, Name = "node_name", DataFormat = DataFormat.Default)]
        public string node_name
        {
            get { return _node_name; }
            set { _node_name = value; }
        }

        [DefaultValue(true)]
        [ProtoMember(5, IsRequired = false, Name = "eum_enabled", DataFormat = DataFormat.Default)]
        public bool eum_enabled
        {
            get { return _eum_enabled; }
            set { _eum_enabled = value; }
        }

        [DefaultValue(false)]
        [ProtoMember(6, IsRequired = false, Name = "mark_node_historical", DataFormat = DataFormat.Default)]
        public bool mark_node_historical
        {
            get { return _mark_node_historical; }
            set { _mark_node_historical = value; }
        }

        /// <summary>
        /// Has no DefaultValue; an empty list simply writes no entries.
        /// </summary>
        [ProtoMember(7, Name = "interceptors", DataFormat = DataFormat.Default)]
        public List<StringBoolPair> interceptors
        {
            get { return _interceptors; }
        }

        [DefaultValue("")]
        [ProtoMember(8, IsRequired = false, Name = "controller_application", DataFormat = DataFormat.Default)]
        public string controller_application
        {
            get { return _controller_application; }
            set { _controller_application = value; }
        }

        [DefaultValue("<app-agent-configuration><configuration-properties/><agent-services><agent-service name='DynamicServiceManager' implementation-class-name='com.alvirel.ee.agent.appagent.kernel.DynamicServiceManager' enabled='true'><implementation-class-name>com.alvirel.ee.agent.appagent.kernel.DynamicServiceManager</implementation-class-name><configuration-properties><property name='external-service-directory' value='DynamicServices'/></configuration-properties></agent-service><agent-service name='AgentOperationService' enabled='true'><configuration-properties/></agent-service><agent-service name='BCIEngine' enabled='true'><configuration-properties/></agent-service><agent-service name='CLRMetricsService' enabled='true'><configuration-properties/></agent-service><agent-service name='SnapshotService' enabled='true'><service-dependencies>BCIEngine</service-dependencies><configuration-properties/></agent-service><agent-service name='TransactionMonitoringService' enabled='true'><service-dependencies>BCIEngine,SnapshotService</service-dependencies><configuration-properties/></agent-service><agent-service name='ObjectMonitoringService' enabled='true'><service-dependencies>BCIEngine</service-dependencies><configuration-properties><property name='enable-object-size-monitoring' value='false'/><property name='enable-instance-monitoring' value='false'/><property name='instance-monitoring-sample-frequency' value='600'/><property name='instance-monitoring-initial-delay' value='10'/></configuration-properties></agent-service></agent-services></app-agent-configuration>")]
        [ProtoMember(9, IsRequired = false, Name = "app_agent_xml", DataFormat = DataFormat.Default)]
        public string app_agent_xml
        {
            get { return _app_agent_xml; }
            set { _app_agent_xml = value; }
        }

        [DefaultValue("<activities></activities>")]
        [ProtoMember(10, IsRequired = false, Name = "activities_xml", DataFormat = DataFormat.Default)]
        public string activities_xml
        {
            get { return _activities_xml; }
            set { _activities_xml = value; }
        }

        [DefaultValue(null)]
        [ProtoMember(11, IsRequired = false, Name = "properties", DataFormat = DataFormat.Default)]
        public AppAgentProperties properties
        {
            get { return _properties; }
            set { _properties = value; }
        }

        [DefaultValue(null)]
        [ProtoMember(12, IsRequired = false, Name = "ipc", DataFormat = DataFormat.Default)]
        public Ipc ipc
        {
            get { return _ipc; }
            set { _ipc = value; }
        }

        [DefaultValue(false)]
        [ProtoMember(13, IsRequired = false, Name = "iisApplicationNameEnabled", DataFormat = DataFormat.Default)]
        public bool iisApplicationNameEnabled
        {
            get { return _iisApplicationNameEnabled; }
            set { _iisApplicationNameEnabled = value; }
        } 

        /// <summary>
        /// protobuf-net calls this to store or fetch the undeclared fields kept in extensionObject,
        /// creating the holder only when createIfMissing is true.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        /// <summary>
        /// Copies one agent's settings. appAgent must not be null. controller is dereferenced
        /// whenever appAgent has no controllerapplication, and it is needed later by ControllerXml.
        /// tierName is also written into profiler type filters that have no value.
        /// </summary>
        public AppAgentConfiguration(ControllerConfiguration controller, Types.AppAgentBaseType appAgent, XmlDocument activities, string tierName, string nodeName, bool markNodeHistorical, AlviRel.Agent.Conf.Types.DisabledFeaturesType disabledFeatureConfig)
        {
            // The ?? operator takes the controller's default application only when the agent's
            // value is null; an empty string from the agent is kept.
            controller_application = appAgent.controllerapplication ?? controller.default_application;
            controller_configuration = controller;
            enabled = appAgent.enabled;
            tier_name = tierName;
            node_name = nodeName;
            // With no eum element, the initializer value true stays.
            if(appAgent.eum != null)
            {
                eum_enabled = appAgent.eum.enabled;
            }

            mark_node_historical = markNodeHistorical;

            // Each interceptor becomes one key/value pair, in source order. Repeated names are all
            // kept.
            if (appAgent.interceptors != null)
            {
                foreach(Types.AppAgentBaseTypeInterceptor i in appAgent.interceptors)
                {
                    StringBoolPair p = new StringBoolPair() { key = i.name, value = i.enabled };
                    _interceptors.Add(p);
                }
            }

            // Both helper objects read their own settings from the same agent element.
            _properties = new AppAgentProperties(appAgent);
            _ipc = new Ipc(appAgent);
            // Only these three IIS agent types carry the flag; any other agent type leaves it
            // false.
            if (appAgent is AlviRel.Agent.Conf.Types.AppAgentsTypeIISAutomatic)
            {
                iisApplicationNameEnabled = ((AlviRel.Agent.Conf.Types.AppAgentsTypeIISAutomatic)appAgent).iisapplicationnameenabled;
            }
            else if(appAgent is AlviRel.Agent.Conf.Types.AppAgentsTypeIISApplication)
            {
                iisApplicationNameEnabled = ((AlviRel.Agent.Conf.Types.AppAgentsTypeIISApplication)appAgent).iisapplicationnameenabled;
            }
            else if (appAgent is AlviRel.Agent.Conf.Types.AppAgentsTypeIISApplicationpool)
            {
                iisApplicationNameEnabled = ((AlviRel.Agent.Conf.Types.AppAgentsTypeIISApplicationpool)appAgent).iisapplicationnameenabled;
            }           

            // This runs before the disabled-features step, so that step loads the merged text and
            // not the default.
            if (appAgent.appagentconfiguration != null)
            {
                XmlDocument xdoc = new XmlDocument();
                // With no resolver set, LoadXml fetches no external DTDs or entities.
                xdoc.XmlResolver = null;
                xdoc.LoadXml(app_agent_xml);

                //Loop over the custom configurations appending them to the existing ones
                foreach (XmlElement customAppAgentConf in appAgent.appagentconfiguration.Any)
                {
                    // ImportNode deep-copies the element into xdoc, and the node must belong to
                    // xdoc before AppendChild accepts it.
                    XmlNode node = xdoc.ImportNode(customAppAgentConf, true);
                    // Example: with tierName "Web", a ProfilerConfiguration whose child filter
                    // element (the name checked below) has no value attribute gets value="Web". A
                    // filter that already has a non-empty value is left as it is.
                    if (node.Name.Equals("ProfilerConfiguration"))
                    {
                        foreach (object child in node.ChildNodes)
                        {
                            // Text and comment children fail the as-cast and are skipped.
                            XmlElement jdbcConfigFilter = child as XmlElement;
                            if (jdbcConfigFilter != null && jdbcConfigFilter.Name.Equals("com.ralbevel.ee.agent.appagent.kernel.config.filter.ProfilerTypeFilter") && string.IsNullOrEmpty(jdbcConfigFilter.GetAttribute("value")))
                            {
                                jdbcConfigFilter.SetAttribute("value", tierName);
                            }
                        }
                    }
                    // app_agent_xml still holds the default text at this point, so the first node
                    // is its root element. Custom elements therefore land after agent-services, in
                    // the order they were given.
                    xdoc.FirstChild.AppendChild(node);
                }

                // Serializes the merged document back into app_agent_xml, the only place the
                // result is kept.
                using (TextWriter tw = new StringWriter())
                {
                    using (XmlWriter xw = XmlWriter.Create(tw))
                    {
                        xdoc.Save(xw);
                        app_agent_xml = tw.GetStringBuilder().ToString();
                    }
                }                         
            }

            // Set disabledFeature with information from config
            if (disabledFeatureConfig != null)
            {
                // When no disabled-features element is given, the services XML gets no such entry.
                setDisabledFeatures(disabledFeatureConfig.value);
            }
            
            // With no activities document, the default empty activities element stays.
            if (activities != null)
            {
                activities_xml = activities.OuterXml;
            }
        }

        /// <summary>
        /// Adds or updates the disabled-features entry by reloading app_agent_xml, editing it and
        /// writing it back. Example: "X,Y" produces an agent-service element with
        /// name="ProfilerConfiguration" and disabled-features="X,Y" as the last child of
        /// agent-services.
        /// </summary>
        private void setDisabledFeatures(string disabledFeatures)
        {
            XmlDocument xdoc = new XmlDocument();
            xdoc.XmlResolver = null;
            xdoc.LoadXml(app_agent_xml);

            // The disabled features go in an agent-service of their own, a direct child of
            // agent-services, where the agent reads its services.
            XmlElement profilerConfig = xdoc.DocumentElement["agent-services"];
            // The element indexer returns the first child element with that name, or null. A
            // missing agent-services element is created at the end of the root.
            if (profilerConfig == null)
            {
                profilerConfig = xdoc.CreateElement("agent-services");
                xdoc.DocumentElement.AppendChild(profilerConfig);
            }

            XmlElement disabledFeature = null;
            // The loop variable is typed XmlElement, so a text or comment child of agent-services
            // throws InvalidCastException.
            foreach (XmlElement configElement in profilerConfig.ChildNodes)
            {
                // Only the first child element named ProfilerConfiguration is reused, and it
                // receives the attributes set below.
                if (configElement.Name.Equals("ProfilerConfiguration"))
                {
                    disabledFeature = configElement;
                    break;
                }
            }
            // If no such element was found, a new agent-service element is appended as the last
            // child.
            if (disabledFeature == null)
            {
                disabledFeature = xdoc.CreateElement("agent-service");
                profilerConfig.AppendChild(disabledFeature);
            }
            // SetAttribute replaces existing values, so a reused element keeps only the new
            // feature list.
            disabledFeature.SetAttribute("name", "ProfilerConfiguration");
            disabledFeature.SetAttribute("disabled-features", disabledFeatures);
            using (TextWriter tw = new StringWriter())
            {
                using (XmlWriter xw = XmlWriter.Create(tw))
                {
                    xdoc.Save(xw);
                    app_agent_xml = tw.GetStringBuilder().ToString();
                }
            }
        }

        /// <summary>
        /// Builds a fresh document on every read and caches nothing. controller_configuration is
        /// dereferenced directly, so a null value throws NullReferenceException. Numbers are
        /// formatted with the invariant culture, so the port never picks up locale-specific
        /// separators.
        /// </summary>
        public string ControllerXml
        {
            get
            {
                XmlDocument xdoc = new XmlDocument();
                XmlElement elemAppAgent = xdoc.CreateElement("app-agent");

                XmlElement elemHost = xdoc.CreateElement("host");
                elemHost.AppendChild(xdoc.CreateTextNode(controller_configuration.host));
                elemAppAgent.AppendChild(elemHost);

                XmlElement elemPort = xdoc.CreateElement("port");
                elemPort.AppendChild(xdoc.CreateTextNode(controller_configuration.port.ToString(CultureInfo.InvariantCulture)));
                elemAppAgent.AppendChild(elemPort);

                XmlElement elemUseSSL = xdoc.CreateElement("use-ssl");
                elemUseSSL.AppendChild(xdoc.CreateTextNode(controller_configuration.use_ssl.ToString(CultureInfo.InvariantCulture)));
                elemAppAgent.AppendChild(elemUseSSL);

                XmlElement elemUsername = xdoc.CreateElement("username");
                elemUsername.AppendChild(xdoc.CreateTextNode(controller_configuration.username));
                elemAppAgent.AppendChild(elemUsername);

                XmlElement elemPassword = xdoc.CreateElement("password");
                elemPassword.AppendChild(xdoc.CreateTextNode(controller_configuration.password));
                elemAppAgent.AppendChild(elemPassword);

                XmlElement elemApplication = xdoc.CreateElement("application");
                elemApplication.AppendChild(xdoc.CreateTextNode(controller_application));
                elemAppAgent.AppendChild(elemApplication);

                XmlElement elemTier = xdoc.CreateElement("tier");
                elemTier.AppendChild(xdoc.CreateTextNode(tier_name));
                elemAppAgent.AppendChild(elemTier);

                XmlElement elemNode = xdoc.CreateElement("node");
                elemNode.AppendChild(xdoc.CreateTextNode(node_name));
                elemAppAgent.AppendChild(elemNode);

                XmlElement elemProxy = xdoc.CreateElement("proxy");
                // The attribute is the inverse of use_proxy: use_proxy true writes "False", since
                // bool.ToString yields "True" or "False".
                elemProxy.SetAttribute("use-dynamic-proxy", (!controller_configuration.use_proxy).ToString());
                XmlElement elemProxyHost = xdoc.CreateElement("host");
                elemProxyHost.AppendChild(xdoc.CreateTextNode(controller_configuration.proxy_host));
                elemProxy.AppendChild(elemProxyHost);
                XmlElement elemProxyPort = xdoc.CreateElement("port");
                elemProxyPort.AppendChild(xdoc.CreateTextNode(controller_configuration.proxy_port.ToString(CultureInfo.InvariantCulture)));
                elemProxy.AppendChild(elemProxyPort);
                elemAppAgent.AppendChild(elemProxy);

                // The root is attached only after all its children are built. The document has no
                // declaration node, so OuterXml returns just the app-agent element.
                xdoc.AppendChild(elemAppAgent);

                return xdoc.OuterXml;
            }
        }
    }   
}
