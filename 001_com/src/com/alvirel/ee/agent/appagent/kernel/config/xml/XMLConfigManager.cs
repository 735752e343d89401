/*
 * Builds the kernel's configuration once, in the constructor. The app agent XML and the
 * controller-info XML are parsed from strings. Each agent-service element becomes an enabled or
 * disabled entry of a bootstrap repository. The controller-info values become the agent and
 * account info of a configuration channel. A configuration watchdog, built on a property map that
 * the kernel properties were first initialised with, is added to that channel's listeners under a
 * fixed name. initialize must follow construction: it runs the watchdog once and then starts the
 * channel, and shutdown stops the channel. The listener registration methods hand their listeners
 * on to the watchdog or the channel.
 */
using System.Collections.Generic;
using AlviRel.Common.Translation;
using AlviRel.Log;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.agent.appagent.kernel.config;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.kernel.spi.data;
using com.alvirel.ee.agent.resolver;
using com.alvirel.ee.agent.util.scrub;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.xml;
using com.alvirel.org.w3c.dom;
using ConfigException = com.alvirel.ee.agent.configuration.impl.ConfigException;

namespace com.alvirel.ee.agent.appagent.kernel.config.xml
{
    /// <summary>
    /// The kernel's configuration: the services and their properties come from the app agent XML
    /// of the agent's configuration, a service's implementation class from it or else from the
    /// agent's own app-agent-config.xml in its conf directory, the controller and the names the node registers under from its
    /// controller-info document; property and configuration listeners are served by the
    /// configuration watchdog and the configuration channel.
    /// </summary>
    public class XMLConfigManager : AgentConfigTagNames, IConfigManager
    {
        private static readonly ILogger logger = new LazyLogger("com.alvirel.CONFIG.XMLConfigManager");
        /// <summary>
        /// File name the watchdog is created with.
        /// </summary>
        private const string APP_AGENT_CONFIG_FILE = "app-agent-config.xml";
        /// <summary>
        /// Name under which the watchdog is added to the configuration channel's listeners, next to
        /// the names that callers pass to registerConfigDataChangeListener.
        /// </summary>
        private const string WATCHDOG_LISTENER_NAME = "AgentConfigWatchdog";

        private readonly IAgentInstallManager installManager;
        /// <summary>
        /// Filled only by loadServices during construction; getServiceConfig and
        /// getServiceBootstapInfo read it afterwards.
        /// </summary>
        private readonly ServiceBootStrapRepository bootStrapRepository = new ServiceBootStrapRepository();
        /// <summary>
        /// Both the watchdog and the channel are assigned inside the constructor's try block, and
        /// any failure there ends construction, so on a built instance neither is null.
        /// </summary>
        private readonly AgentConfigWatchdog watchdog;
        private readonly ConfigurationChannel configChannel;
        /// <summary>
        /// Keyed by file name, so each file name keeps one listener entry.
        /// </summary>
        private readonly ADConcurrentHashMap<string, IConfigFileChangeListener> configFileChangeListeners = new ADConcurrentHashMap<string, IConfigFileChangeListener>();

        /// <summary>
        /// Throws ConfigException when the app agent XML names no services or the controller-info
        /// document no controller host and port.
        /// </summary>
        public XMLConfigManager(IAgentInstallManager installManager, ConfigFileLocator configFileLocator, string version, string logsDir,
            IAgentScheduledExecutorService agentGlobalScheduler, IAgentScheduledExecutorService cloudInstanceIdGetterScheduler,
            ISelfServiceNameProvider selfServiceNameProvider, SensitiveDataScrubber dataScrubber, IAgentDisableManager agentDisableManager)
        {
            this.installManager = installManager;
            try
            {
                // The app agent XML comes as a string from AgentDotNetConfigXML rather than from a
                // file; loadServices searches its document element for the services element.
                Element appAgentConfig = XMLParseUtility.getXmlDocumentFromString(AgentDotNetConfigXML.getAppAgentConfigXML()).getDocumentElement();
                // The class names from the conf directory's file are read first, so that
                // loadServices can fall back on them for services whose element names no
                // implementation class.
                loadServices(appAgentConfig, loadServiceClassNames(configFileLocator.getAppAgentConfigFileToUse()));
                Element controllerInfo = XMLParseUtility.getXmlDocumentFromString(AgentDotNetConfigXML.getControllerInfoXML()).getDocumentElement();
                var configPropertyMap = new ConfigPropertyMap();
                // The kernel properties are initialised with the same map instance that the
                // watchdog is built on in the next line, so both work on one map.
                KernelProperties.getKernelProperties().init(configPropertyMap);
                watchdog = new AgentConfigWatchdog(APP_AGENT_CONFIG_FILE, configPropertyMap, dataScrubber);
                // createAgentInfo throws ConfigException when the host or port is missing, so a
                // channel is never built without a controller address.
                configChannel = new ConfigurationChannel(createAgentInfo(controllerInfo, version, logsDir), createAccountInfo(controllerInfo), agentGlobalScheduler, null);
                // The watchdog is added here, before initialize starts the channel, so it is
                // already a listener when the channel starts.
                configChannel.addListener(WATCHDOG_LISTENER_NAME, watchdog);
            }
            catch (ConfigException)
            {
                // A ConfigException from the checks below is passed on unchanged, so its own
                // message reaches the caller.
                throw;
            }
            catch (System.Exception e)
            {
                // Any other failure, such as an XML parse error or an unreadable file, is wrapped,
                // so callers of the constructor only need to catch ConfigException.
                throw new ConfigException("Could not read the agent configuration", e);
            }
        }

        /// <summary>
        /// Each agent-service element: name, enabled (default true), implementation class,
        /// comma-separated dependencies, configuration-properties and configuration.
        /// </summary>
        private void loadServices(Element appAgentConfig, ADMap<string, string> defaultClassNames)
        {
            // Only a direct child of the root is looked at; a services element nested deeper is
            // not found.
            Element services = XMLParseUtility.getFirstDirectChildUnderWithName(appAgentConfig, AGENT_SERVICES);
            if (services == null)
            {
                throw new ConfigException("The app agent configuration names no agent services");
            }
            foreach (Element service in XMLParseUtility.getListOfDirectSiblingsUnderWithName(services, AGENT_SERVICE))
            {
                string name = service.getAttribute(NAME);
                // A service element without a name is skipped rather than failing the whole load.
                if (StringOperations.isEmpty(name))
                {
                    continue;
                }
                // The element's own class name wins; otherwise the default from the conf
                // directory's file is used, looked up by the same service name. That can still be
                // null when neither source names a class. Example: agent-service name="X" with no
                // class attribute or tag takes X's class from app-agent-config.xml.
                string className = getClassName(service) ?? defaultClassNames.get(name);
                // splitNames returns an empty set when the tag is absent or blank, so the
                // repository never gets a null dependency set.
                ADHashSet<string> dependencies = splitNames(XMLParseUtility.getTextForTagForElement(service, SERVICE_DEPENDENCIES));
                ADHashSet<string> optionalDependencies = splitNames(XMLParseUtility.getTextForTagForElement(service, OPTIONAL_SERVICE_DEPENDENCIES));
                Element propertiesElement = XMLParseUtility.getFirstDirectChildUnderWithName(service, CONFIGURATION_PROPERTIES);
                // With no configuration-properties element an empty map is passed, never null.
                ADMap<string, string> properties = propertiesElement == null
                    ? new ADHashMap<string, string>()
                    : AgentConfigXMLParseUtility.getPropertyMapFromAgentConfigPropertyMap(AgentConfigXMLParseUtility.getPropertiesForElementAsMap(propertiesElement, PROPERTY, null));
                // Stays null when the service has no configuration element.
                XMLConfigData configData = null;
                Element configuration = XMLParseUtility.getFirstDirectChildUnderWithName(service, CONFIGURATION);
                if (configuration != null)
                {
                    configData = new XMLConfigData();
                    configData.setConfigElement(configuration);
                }
                // The enabled attribute defaults to true, so a service element without it is added
                // as enabled.
                if (StringOperations.safeParseBoolean(service.getAttribute(ENABLED), true))
                {
                    bootStrapRepository.addEnabledService(name, className, dependencies, optionalDependencies, properties, configData);
                }
                else
                {
                    // Disabled services are recorded with the same data as enabled ones, so their
                    // full definition is kept.
                    bootStrapRepository.addDisabledService(name, className, dependencies, optionalDependencies, properties, configData);
                }
            }
        }

        /// <summary>
        /// Reads the attribute first and then a child tag of the same name. An empty result from
        /// both becomes null, so that the ?? fallback in loadServices takes effect.
        /// </summary>
        private static string getClassName(Element service)
        {
            string className = service.getAttribute(IMPLEMENTATION_CLASS_NAME);
            if (StringOperations.isEmpty(className))
            {
                className = XMLParseUtility.getTextForTagForElement(service, IMPLEMENTATION_CLASS_NAME);
            }
            return StringOperations.isEmpty(className) ? null : className;
        }

        /// <summary>
        /// Service name to implementation class from the agent's own app-agent-config.xml; empty
        /// when the file is missing.
        /// </summary>
        private static ADMap<string, string> loadServiceClassNames(File configFile)
        {
            var classNames = new ADHashMap<string, string>();
            // A missing file is only logged; services then get class names from the app agent XML
            // alone.
            if (configFile.exists())
            {
                // The whole file is read as text and parsed from a string, the same way as the app
                // agent XML.
                Element services = XMLParseUtility.getFirstDirectChildUnderWithName(
                    XMLParseUtility.getXmlDocumentFromString(System.IO.File.ReadAllText(configFile.getAbsolutePath())).getDocumentElement(), AGENT_SERVICES);
                foreach (Element service in XMLParseUtility.getListOfDirectSiblingsUnderWithName(services, AGENT_SERVICE))
                {
                    // Every service in the file is recorded by its name attribute, even when
                    // getClassName gives null for it.
                    classNames.put(service.getAttribute(NAME), getClassName(service));
                }
            }
            else
            {
                logger.Warn($"No agent service definitions at [{configFile.getAbsolutePath()}]");
            }
            return classNames;
        }

        /// <summary>
        /// Example: " a, b,,c " gives {a, b, c}. Each piece is trimmed, empty pieces are dropped,
        /// and repeated names collapse in the set.
        /// </summary>
        private static ADHashSet<string> splitNames(string names)
        {
            var result = new ADHashSet<string>();
            if (!StringOperations.isEmpty(names))
            {
                foreach (string name in names.Split(','))
                {
                    if (name.Trim().Length > 0)
                    {
                        result.Add(name.Trim());
                    }
                }
            }
            return result;
        }

        private AgentInfo createAgentInfo(Element controllerInfo, string version, string logsDir)
        {
            string host = XMLParseUtility.getTextForTagForElement(controllerInfo, "controller-host");
            int port = XMLParseUtility.safeParseIntValue(controllerInfo, "controller-port");
            // An empty host or a port of zero or below is rejected; the message shows both values
            // as they were read.
            if (StringOperations.isEmpty(host) || port <= 0)
            {
                throw new ConfigException($"The controller-info document names no controller host and port (host [{host}], port [{port}])");
            }
            // The application, tier and node names are passed as read, even when empty. Only
            // force-agent-registration is parsed, with false as its default.
            var registrationInfo = new AgentRegistrationInfo(
                XMLParseUtility.getTextForTagForElement(controllerInfo, "application-name"),
                XMLParseUtility.getTextForTagForElement(controllerInfo, "tier-name"),
                XMLParseUtility.getTextForTagForElement(controllerInfo, "node-name"),
                StringOperations.safeParseBoolean(XMLParseUtility.getTextForTagForElement(controllerInfo, "force-agent-registration"), false));
            // The host name of this machine comes from Dns. The install and runtime directories
            // come from the install manager, and the last argument is passed as null.
            return new AgentInfo(host, port, System.Net.Dns.GetHostName(), installManager.getInstallDir(), installManager.getAgentRuntimeDir(),
                logsDir, version, registrationInfo, null);
        }

        private static AgentAccountInfo createAccountInfo(Element controllerInfo)
        {
            // The account name and access key are taken as text straight from the controller-info
            // document; the flag is passed as false.
            return new AgentAccountInfo(XMLParseUtility.getTextForTagForElement(controllerInfo, "account-name"),
                XMLParseUtility.getTextForTagForElement(controllerInfo, "account-access-key"), false);
        }

        /// <summary>
        /// Loads the configuration properties and starts talking to the controller.
        /// </summary>
        public virtual void initialize(ILifeCycleManager lifeCycleManager)
        {
            // doOnChange runs before start, so the watchdog has handled the current configuration
            // once before the channel is started.
            watchdog.doOnChange();
            configChannel.start(lifeCycleManager);
        }

        public virtual IConfigurationChannel getIConfigChannel()
        {
            return configChannel;
        }

        public virtual IServiceInfo getServiceConfig(string serviceName)
        {
            return bootStrapRepository.getInfoForService(serviceName);
        }

        public virtual IServiceBootStrapRepository getServiceBootstapInfo()
        {
            return bootStrapRepository;
        }

        public virtual void registerConfigDataChangeListener(string listenerName, IServiceConfigListenerBase serviceConfigListener)
        {
            // Configuration data listeners go to the channel, while property listeners go to the
            // watchdog.
            configChannel.addListener(listenerName, serviceConfigListener);
        }

        public virtual void registerConfigPropertyChangeListener(string listenerName, string propertyName, IServicePropertyListener serviceConfigListener)
        {
            // All the property overloads end in watchdog.addListener, with one call per property
            // name under the same listener name.
            watchdog.addListener(listenerName, propertyName, serviceConfigListener);
        }

        public virtual void registerConfigPropertyChangeListener(string listenerName, string[] propertyNames, IServicePropertyListener serviceConfigListener)
        {
            // A null array throws here, and an empty one registers nothing.
            foreach (string propertyName in propertyNames)
            {
                watchdog.addListener(listenerName, propertyName, serviceConfigListener);
            }
        }

        public virtual void registerConfigPropertyChangeListener(string serviceName, ICollection<string> propertyNames, IServicePropertyListener serviceConfigListener)
        {
            foreach (string propertyName in propertyNames)
            {
                // Works like the array overload; the first parameter is handed to the watchdog as
                // the listener name.
                watchdog.addListener(serviceName, propertyName, serviceConfigListener);
            }
        }

        public virtual void registerAgentXMLConfigChangeListener(string name, IAgentXMLServiceConfigListener listener)
        {
            // XML configuration listeners are kept by the watchdog, not by the channel.
            watchdog.addListener(name, listener);
        }

        /// <summary>
        /// The .NET agent reads no configuration files of its own, so these listeners are kept but
        /// never called.
        /// </summary>
        public virtual void registerConfigFileChange(string fileName, IConfigFileChangeListener listener)
        {
            configFileChangeListeners.put(fileName, listener);
        }

        public virtual void registerConfigPropertyChangeListener(object listener)
        {
            // The untyped listener is passed to the watchdog's node property registration as it
            // is.
            watchdog.registerNodePropertyListener(listener);
        }

        public virtual void shutdown()
        {
            // Stops only the channel; the watchdog and the bootstrap repository are left as they
            // are.
            configChannel.stop();
        }

        public virtual string getNodeProperty(string key)
        {
            return watchdog.getNodeProperty(key);
        }

        /// <summary>
        /// The controller's certificate is checked by the HTTP communicator; there is no Java trust
        /// store.
        /// </summary>
        [JavaNotImplemented]
        public virtual KeyStore getTrustStore()
        {
            return null;
        }

        public virtual string getAgentRuntimeDir()
        {
            // The same directory that createAgentInfo put into the agent info.
            return installManager.getAgentRuntimeDir();
        }
    }
}
