/*
 * Reads the setup configuration XML file into an AgentConfiguration and writes new setup files,
 * handling two layouts: a galvovo root holding an alvirel-agent element, and an older one using an
 * alviRelAgent element. The constructor checks the path, and Initialize loads the document and
 * looks for galvovo/alvirel-agent; if that element is absent, the file is treated as the older
 * layout. ReadConfigurationFromFile fills the shared agentConfiguration with the log folder and
 * accounts, chosen by layout. It then adds controller settings, app agent behaviors and controller
 * applications, which are always read from the older alviRelAgent paths. Behaviors go into a
 * name-keyed dictionary before applications look them up.
 */
using AlviRel.Agent.Conf;
using AlviRel.Agent.Conf.Types;
using AlviRel.Agent.Galvovo.IIS;
using AlviRel.Agent.Galvovo.Model;
using AlviRel.Infrastructure.Common;
using AlviRel.Infrastructure.Common.Collections;
using AlviRel.Infrastructure.Common.Logging;
using AlviRel.Infrastructure.Common.Xml;
using AlviRel.Infrastructure.Windows.Authentication;
using AlviRel.Infrastructure.Windows.IO;
using AlviRel.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace AlviRel.Agent.Galvovo.ConfigurationFileHandling
{
    /// <summary>
    /// Read configuration information from the setup configuration XML file.
    /// </summary>
    public class SetupConfigurationManager
    {
        /// <summary>
        /// The Old… paths are used for the older layout; within them // matches at any depth below
        /// the element before it, so alviRelAgent//controller finds a controller element nested
        /// anywhere inside alviRelAgent.
        /// </summary>
        private const string OldLogFileDirectoryNodeName = "logFileDirectory";
        private const string OldAlviRelAgentNodeName = "alviRelAgent";
        private const string OldLogDirectoryAccountsNodeName = OldAlviRelAgentNodeName + "//logFileFolderAccessPermissions";
        private const string OldControllerSettingsNodeName = OldAlviRelAgentNodeName + "//controller";
        private const string OldControllerProxyNodeName = OldControllerSettingsNodeName + "//proxy";
        private const string OldControllerProxyHostNodeName = OldControllerProxyNodeName + "//host";
        private const string OldControllerProxyPortNodeName = OldControllerProxyNodeName + "//port";
        private const string GalvovoNodeName = "galvovo";
        private const string LogFileDirectoryNodeName = "logFileDirectory";
        private const string LogDirectoryAccountsNodeName = "logFileFolderAccessPermissions";
        private const string DefaultAccountsEnabledAttributeName = "defaultAccountsEnabled";
        private const string AlviRelAgentNodeName = "alvirel-agent";

        /// <summary>
        /// Filled by GetApplicationBehaviors and read by GetApplication to attach a behavior to
        /// each application by name.
        /// </summary>
        private readonly Dictionary<string, AppAgentBehavior> appAgentBehaviorNameToAppAgentBehavior;
        private readonly string setupConfiugurationFilePath;
        /// <summary>
        /// Replaced by Initialize and filled in place by ReadConfigurationFromFile, which returns
        /// this same instance.
        /// </summary>
        private AgentConfiguration agentConfiguration;
        private XmlNode alviRelAgentNode;
        private XmlDocument setupConfigurationXmlDocument;
        /// <summary>
        /// Supplies the default log folder and performs the save in SaveAgentConfiguration.
        /// </summary>
        private ConfigurationLoader _configurationLoader;

        private static Logger _logger;
        private static Logger Logger => _logger ?? (_logger = new Logger("AlviRel.Galvovo.ConfigurationFile", "SetupConfigurationManager"));

        public SetupConfigurationManager(ConfigurationLoader loader, string setupConfiugurationFilePath)
        {
            _configurationLoader = loader;
            appAgentBehaviorNameToAppAgentBehavior = new Dictionary<string, AppAgentBehavior>();
            // This instance is replaced by Initialize before the constructor returns.
            agentConfiguration = new AgentConfiguration(string.Empty, "8090", string.Empty, string.Empty, false, string.Empty, string.Empty,
                false, false, false);

            this.setupConfiugurationFilePath = setupConfiugurationFilePath;

            // A null or empty path throws before any file is read.
            if (string.IsNullOrEmpty(setupConfiugurationFilePath))
            {
                throw new ArgumentException(Resources.SetupConfigurationReader_SetupConfigurationReaderConfigurationPathNotFound);
            }

            Initialize();
        }

        /// <summary>
        /// A setup file with no galvovo/alvirel-agent element is treated as the older layout.
        /// </summary>
        public bool IsUsingOldSchema => alviRelAgentNode == null;

        /// <summary>
        /// Errors from the controller step come out as InvalidDataException; the other steps do not
        /// wrap their exceptions.
        /// </summary>
        public AgentConfiguration ReadConfigurationFromFile()
        {
            Logger.LogInformation(LoggingResources.ResourceManager, "SetupConfigurationReader_ReadingConfigurationFromFile");

            agentConfiguration.LogFileDirectory = GetLogFileDirectory();
            agentConfiguration.Accounts = GetAccountsNeedingLogDirectoryAccess();

            GetControllerConfiguration();
            // Must run before GetControllerApplications, since GetApplication looks behaviors up
            // in the dictionary this fills; in the reverse order every named behavior would log a
            // warning and stay unassigned.
            GetApplicationBehaviors();
            GetControllerApplications();

            Logger.LogInformation(LoggingResources.ResourceManager, "SetupConfigurationReader_ReadConfigurationFromFile");

            return agentConfiguration;
        }

        /// <summary>
        /// Returns null for the older layout; otherwise a reader over the alvirel-agent element is
        /// handed to ConfigurationLoader.LoadAgentConfiguration and disposed after it returns.
        /// </summary>
        public AlviRelAgentType ReadAgentConfigurationFromSetupFile()
        {
            AlviRelAgentType alviRelAgentType = null;
            if (alviRelAgentNode != null)
            {
                using (var reader = new XmlNodeReader(alviRelAgentNode))
                {
                    alviRelAgentType = ConfigurationLoader.LoadAgentConfiguration(reader);
                }
            }

            return alviRelAgentType;
        }

        /// <summary>
        /// Builds a new galvovo document holding only the parts given; a null or empty log folder,
        /// an empty account list or a null agent node each leave their element out. The output file
        /// is overwritten.
        /// </summary>
        public static void WriteConfigurationToSetupFile(string logDir, IList<Account> accounts, XmlNode alviRelAgentConfig, string outSetupFile)
        {
            var setupConfigurationXmlDocument = new XmlDocument { XmlResolver = null };

            XmlElement galvovoElement = setupConfigurationXmlDocument.CreateElement(GalvovoNodeName);

            if (!string.IsNullOrEmpty(logDir))
            {
                XmlElement logFileDirectoryElement = setupConfigurationXmlDocument.CreateElement(LogFileDirectoryNodeName);
                logFileDirectoryElement.SetAttribute("directory", logDir);
                galvovoElement.AppendChild(logFileDirectoryElement);
            }
            if (accounts != null && accounts.Count > 0)
            {
                XmlElement logfileFolderElement = setupConfigurationXmlDocument.CreateElement(LogDirectoryAccountsNodeName);
                // Written as false so that reading the file back yields only the listed accounts,
                // without the standard system and IIS accounts
                // GetAccountsNeedingLogDirectoryAccess adds when this is true.
                logfileFolderElement.SetAttribute(DefaultAccountsEnabledAttributeName, "false");
                foreach(Account account in accounts)
                {
                    XmlElement accountElement = setupConfigurationXmlDocument.CreateElement("account");
                    accountElement.SetAttribute("name", account.Name);
                    accountElement.SetAttribute("displayName", account.DisplayName);
                    logfileFolderElement.AppendChild(accountElement);
                }
                galvovoElement.AppendChild(logfileFolderElement);
            }

            if (alviRelAgentConfig != null)
            {
                // A node from another document cannot be appended directly, so it is first
                // deep-copied into this document with all its children.
                var importedNode = setupConfigurationXmlDocument.ImportNode(alviRelAgentConfig, true);
                galvovoElement.AppendChild(importedNode);
            }
            
            // The root is attached only after its children are built; Save replaces any existing
            // file at outSetupFile.
            setupConfigurationXmlDocument.AppendChild(galvovoElement);
            setupConfigurationXmlDocument.Save(outSetupFile);
        }

        public void SaveAgentConfiguration(AlviRelAgentType config)
        {            
            _configurationLoader.SaveAgentConfiguration(config);
        }

        /// <summary>
        /// Callback for XmlExtensions.GetNodes, where root is the AppAgentBehavior under
        /// construction. GetAttribute returns an empty string for a missing attribute, and
        /// Convert.ToBoolean throws FormatException for that or for any text other than true or
        /// false.
        /// </summary>
        private static void GetInterceptor(object root, XmlElement nodeXmlElement, NodeListIdentifier nodeListIdentifier)
        {
            var interceptor = new Interceptor(nodeXmlElement.GetAttribute("name"), false)
            {
                IsDisabled = Convert.ToBoolean(nodeXmlElement.GetAttribute("disable"))
            };

            ((AppAgentBehavior) root).Interceptors.Add(interceptor);
        }

        /// <summary>
        /// Same callback shape as GetInterceptor; the enabled attribute is read with the same
        /// FormatException rule, and the service is added to root's AgentServices.
        /// </summary>
        private static void GetAgentService(object root, XmlElement nodeXmlElement, NodeListIdentifier nodeListIdentifier)
        {
            var agentService = new AgentService(nodeXmlElement.GetAttribute("name"),
                Convert.ToBoolean(nodeXmlElement.GetAttribute("enabled")),
                string.Empty);
            ((AppAgentBehavior) root).AgentServices.Add(agentService);
        }

        /// <summary>
        /// Builds one behavior from its element: interceptor elements come from under the behavior
        /// element itself, agent-service elements from under its app-agent-configuration child.
        /// root is the name-keyed dictionary, and Dictionary.Add throws ArgumentException when two
        /// behaviors share a name.
        /// </summary>
        private static void GetAppAgentBehavior(object root, XmlElement nodeXmlElement, NodeListIdentifier nodeListIdentifier)
        {
            var appAgentBehaviorName = nodeXmlElement.GetAttribute("name");
            var appAgentBehavior = new AppAgentBehavior(appAgentBehaviorName);

            var appAgentConfigurationElement = nodeXmlElement.SelectSingleNode("app-agent-configuration") as XmlElement;
            XmlExtensions.GetNodes(appAgentBehavior, nodeXmlElement,
                new NodeListIdentifier("interceptor", GetInterceptor));
            XmlExtensions.GetNodes(appAgentBehavior, appAgentConfigurationElement,
                new NodeListIdentifier("agent-service", GetAgentService));

            ((Dictionary<string, AppAgentBehavior>) root).Add(appAgentBehavior.Name, appAgentBehavior);
        }

        /// <summary>
        /// Loads the document through the CreateSetupConfigurationXmlDocument extension and caches
        /// the galvovo/alvirel-agent node, which decides IsUsingOldSchema and what
        /// ReadAgentConfigurationFromSetupFile returns.
        /// </summary>
        private void Initialize()
        {
            agentConfiguration = new AgentConfiguration(string.Empty, "8090", string.Empty, string.Empty, false, string.Empty, string.Empty,
                false, false, false);
            setupConfigurationXmlDocument = setupConfiugurationFilePath.CreateSetupConfigurationXmlDocument();

            alviRelAgentNode = setupConfigurationXmlDocument.SelectOptionalSingleNode(GalvovoNodeName + "/" + AlviRelAgentNodeName);
        }

        /// <summary>
        /// Starts from the loader's LogDir and replaces it only with a non-empty directory
        /// attribute; a missing element or an empty attribute keeps the loader's value.
        /// </summary>
        public string GetLogFileDirectory()
        {
            string logDirectory = _configurationLoader.LogDir;
            
            var logFileDirectoryElement = setupConfigurationXmlDocument.SelectOptionalSingleNode(IsUsingOldSchema ? OldLogFileDirectoryNodeName : GalvovoNodeName + "/" + LogFileDirectoryNodeName);
            if (logFileDirectoryElement != null)
            {
                string logFileDirectoryFromConfigFile = logFileDirectoryElement.GetAttribute("directory");
                if (!string.IsNullOrEmpty(logFileDirectoryFromConfigFile))
                {
                    logDirectory = logFileDirectoryFromConfigFile;
                }
            }           
            return logDirectory;
        }

        public NameSearchableItemList<Account> GetAccountsNeedingLogDirectoryAccess()
        {

            var result = new NameSearchableItemList<Account>(4);
           
            var logFileDirectoryEnabled = setupConfigurationXmlDocument.SelectOptionalSingleNode(IsUsingOldSchema ? OldLogDirectoryAccountsNodeName : GalvovoNodeName + "/" + LogDirectoryAccountsNodeName);
            // Default accounts are added unless the element exists and its attribute parses as
            // false; a missing element or missing attribute leaves this true.
            bool defaultLogFileDirectories = true;
            if (logFileDirectoryEnabled != null)
            {
                bool defaultLogFileDirectoriesSetting;
                // Boolean.TryParse accepts true or false in any letter case, so "False" disables
                // the defaults; an absent attribute reads as an empty string, fails to parse and
                // logs the warning.
                if (Boolean.TryParse(logFileDirectoryEnabled.GetAttribute(DefaultAccountsEnabledAttributeName), out defaultLogFileDirectoriesSetting))
                {
                    defaultLogFileDirectories = defaultLogFileDirectoriesSetting;
                }
                else
                {
                    Logger.LogWarning("defaultAccountsEnabled is specified to be neither true nor false. Defaulting to true.");
                }

                // Only account elements that are direct children are read, and they are added
                // whether or not defaults are enabled.
                var accountElements = logFileDirectoryEnabled.SelectNodes("account") ;

                if (accountElements != null)
                {
                    foreach (XmlElement accountElement in accountElements)
                    {
                        result.Add(new Account(accountElement.GetAttribute("name"), accountElement.GetAttribute("displayName")));
                    }
                }
            }

            if (defaultLogFileDirectories)
            {
                result.Add(LogDirectoryAccessHandler.GetStandardSystemAccounts());
                // The IIS app pool accounts are added only when IISManager.IISDetected is true.
                if (IISManager.IISDetected)
                {
                    result.Add(LogDirectoryAccessHandler.GetIisAppPoolIdentityAccount());
                    result.Add(LogDirectoryAccessHandler.GetIisAppPoolAccounts());
                }
            }

            return result;
        }

        /// <summary>
        /// Reads controller and proxy settings from the older alviRelAgent paths in both layouts,
        /// then validates them for communication. Any exception here, including the validation
        /// failure, is rethrown as InvalidDataException built from the resource text and the
        /// original message only, without the inner exception.
        /// </summary>
        private void GetControllerConfiguration()
        {
            try
            {
                var agentServerSettingsElement =
                    setupConfigurationXmlDocument.SelectSingleNode(OldControllerSettingsNodeName, true);

                agentConfiguration.Address = agentServerSettingsElement.GetAttribute("controller-host");
                // The port is kept as the attribute's text; a missing attribute gives an empty
                // string.
                agentConfiguration.PortNumber = agentServerSettingsElement.GetAttribute("controller-port");
                agentConfiguration.SslIsEnabled = ToBoolean(agentServerSettingsElement, "controller-ssl-enabled");
                agentConfiguration.Tls12IsEnabled = ToBoolean(agentServerSettingsElement, "tls12-enabled");
                agentConfiguration.AccountName = agentServerSettingsElement.GetAttribute("account-name");
                agentConfiguration.AccessKey = agentServerSettingsElement.GetAttribute("account-access-key");

                var proxyHostElement =
                    setupConfigurationXmlDocument.SelectSingleNode(OldControllerProxyHostNodeName, true);
                agentConfiguration.ProxyAddress = proxyHostElement.InnerText;

                var proxyPortElement = setupConfigurationXmlDocument.SelectSingleNode(OldControllerProxyPortNodeName, true);
                agentConfiguration.ProxyPortNumber = proxyPortElement.InnerText;

                var proxyElement = setupConfigurationXmlDocument.SelectSingleNode(OldControllerProxyNodeName, true);
                // The proxy is used unless disable parses as true, so an absent or unparsable
                // disable attribute leaves UseProxy true.
                agentConfiguration.UseProxy = !ToBoolean(proxyElement, "disable");

                var result = agentConfiguration.IsValidConfigurationForCommunication();
                // The validation result is cast to bool, and its ToString text becomes the
                // exception message.
                if (!(bool)result)
                {
                    throw new ArgumentException(result.ToString());
                }
            }
            catch (Exception ex)
            {
                throw new InvalidDataException(string.Format(Resources.SetupConfigurationReader_GetControllerConfigurationFailed, ex.Message));
            }
        }

        /// <summary>
        /// Returns false for a null element, a missing or empty attribute, or text that
        /// bool.TryParse rejects, so only true in some letter case yields true.
        /// </summary>
        private static bool ToBoolean(XmlElement controllerXmlElement, string name)
        {
            if (controllerXmlElement == null)
            {
                return false;
            }

            var sslEnabledValue = controllerXmlElement.GetAttribute(name);
            if (string.IsNullOrEmpty(sslEnabledValue))
            {
                return false;
            }

            bool controllerSslEnabled;
            if (!bool.TryParse(sslEnabledValue, out controllerSslEnabled))
            {
                return false;
            }

            return controllerSslEnabled;
        }

        private void GetApplicationBehaviors()
        {
            // This local shadows the field of the same name and holds the older-layout
            // alviRelAgent node, not galvovo/alvirel-agent.
            var alviRelAgentNode = setupConfigurationXmlDocument.SelectOptionalSingleNode(OldAlviRelAgentNodeName);

            var appAgentBehaviorConfigurationElement = alviRelAgentNode.SelectOptionalSingleNode("appAgentBehavior");
            // GetNodes is called only when at least one appAgentBehavior child exists.
            if (appAgentBehaviorConfigurationElement != null)
            {
                XmlExtensions.GetNodes(appAgentBehaviorNameToAppAgentBehavior, alviRelAgentNode,
                    new NodeListIdentifier("appAgentBehavior", GetAppAgentBehavior));
            }
        }

        private void GetControllerApplications()
        {
            // Also a local shadowing the field; controllerApplication elements under the older
            // alviRelAgent node become ControllerApplications of agentConfiguration.
            var alviRelAgentNode = setupConfigurationXmlDocument.SelectSingleNode(OldAlviRelAgentNodeName, true);

            XmlExtensions.GetNodes(agentConfiguration, alviRelAgentNode,
                new NodeListIdentifier("controllerApplication", GetControllerApplication));
        }

        /// <summary>
        /// Each controllerApplication element yields one ControllerApplication holding a Tier per
        /// tier element, and each tier holds an Application per application element; each level
        /// adds itself to the object passed as root.
        /// </summary>
        private void GetControllerApplication(object root, XmlElement nodeXmlElement, NodeListIdentifier nodeListIdentifier)
        {
            var controllerApplication = new ControllerApplication(nodeXmlElement.GetAttribute("name"));

            XmlExtensions.GetNodes(controllerApplication, nodeXmlElement,
                new NodeListIdentifier("tier", GetTier));

            ((AgentConfiguration) root).ControllerApplications.Add(controllerApplication);
        }

        private void GetTier(object root, XmlElement nodeXmlElement, NodeListIdentifier nodeListIdentifier)
        {
            var tier = new Tier(nodeXmlElement.GetAttribute("name"), null, true);

            XmlExtensions.GetNodes(tier, nodeXmlElement, new NodeListIdentifier("application", GetApplication));

            ((ControllerApplication) root).Tiers.Add(tier);
        }

        private void GetApplication(object root, XmlElement nodeXmlElement, NodeListIdentifier nodeListIdentifier)
        {
            // iisApplication and endUserMonitoring go through Convert.ToBoolean, so a missing or
            // non-boolean value throws FormatException.
            var application = new Model.Application(nodeXmlElement.GetAttribute("name"), true, false, string.Empty)
            {
                IsIisApplication = Convert.ToBoolean(nodeXmlElement.GetAttribute("iisApplication")),
                EndUserMonitoringEnabled = Convert.ToBoolean(nodeXmlElement.GetAttribute("endUserMonitoring"))
            };

            var appAgentBehaviorName = nodeXmlElement.GetAttribute("appAgentBehavior");
            // An empty or missing appAgentBehavior attribute leaves the application without a
            // behavior; a name not in the dictionary logs a warning, and the application is still
            // added.
            if (!string.IsNullOrEmpty(appAgentBehaviorName))
            {
                AppAgentBehavior appAgentBehavior;
                if (appAgentBehaviorNameToAppAgentBehavior.TryGetValue(appAgentBehaviorName, out appAgentBehavior))
                {
                    application.AppAgentBehavior = appAgentBehavior;
                }
                else
                {
                    Logger.LogWarning(string.Format(LoggingResources.SetupConfigurationReader_GetApplicationFailedToAssignAppAgentBehavior, appAgentBehaviorName, application.Name));
                }
            }

            ((Tier) root).Applications.Add(application);
        }
    }
}
