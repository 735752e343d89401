/*
 * Moves agent settings from the older layout into one AlviRelAgentType object that
 * ConfigurationLoader saves, and also builds that object from interactive input. The older layout
 * is an AlviRelAgent section inside IIS web.config or service .config files, a global XML file in
 * the installation directory, and machine environment variables. UpgradeConfiguration fills the
 * object in order: machine agent, then IIS applications, then environment variables. The IIS step
 * walks the IIS item tree recursively and takes the controller from the first old section found.
 * The object is saved only if no step failed, and the old files read are collected into
 * oldConfigs, which CleanOldConfig later strips.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;
using AlviRel.Agent.Conf;
using AlviRel.Agent.Conf.Types;
using AlviRel.Agent.Galvovo.Model.IIS;
using AlviRel.Agent.Galvovo.Registry;
using AlviRel.Agent.Galvovo.IIS;
using AlviRel.Agent.Galvovo.Model;
using AlviRel.Agent.Galvovo.ViewModel;
using AlviRel.Infrastructure.Common;
using AlviRel.Infrastructure.Common.Collections;
using AlviRel.Infrastructure.Common.Logging;
using AlviRel.Properties;
using Microsoft.Web.Administration;

namespace AlviRel.Agent.Galvovo.ConfigurationFileHandling
{
    /// <summary>
    /// This class is use to perform configuration file update
    /// </summary>
    public class AppConfigManager
    {
        /// <summary>
        /// Element name of the old agent section. It is used both as the child of /configuration in
        /// XPath queries and as the name attribute of its configSections declaration.
        /// FindServiceConfigs and LoadIISApplicationTier spell the same name literally in their
        /// paths.
        /// </summary>
        private static readonly string ConfigSectionName = "AlviRelAgent";

        /// <summary>
        /// List of supported IIS version separated by comma
        /// </summary>
        public const string SupportedIISVersionListForDisplay = "6.x or 7.x";

        private static Logger _logger;
        /// <summary>
        /// Old machine-level variables that are read during migration and cleared by
        /// CleanOldConfig. Their list values are separated by '|', and the profiler classes value
        /// holds groups of four fields per filter.
        /// </summary>
        private const string EnvVarProfilerClasses = "AlviRelAgent_Profiler_Classes";
        private const string EnvVarEnableInProcesses = "AlviRelAgent_EnableInProcesses";
        private const string EnvVarDisableAppPools = "AlviRelAgent_DisableAppPools";
        private const string EnvVarCallGraphOptions = "AlviRelAgent_CallGraphOptions";
        private const string EnvVarTreatVerificationExceptionMethod = "AlviRelAgent_CallGraphOptions"; //The name is incorrect but the value should be kept
        private const string EnvVarIgnoreClrEnv = "AlviRelAgent_IgnoreCLREnv";
        /// <summary>
        /// Looked up in the registry installation directory by GetGlobalConfigPath. Its presence
        /// switches IIS to automatic mode during upgrade.
        /// </summary>
        private const string GlobalConfigFile = "AgentGlobalConfig.xml";

        /// <summary>
        /// Created on first access and kept in the static field for every later call.
        /// </summary>
        private static Logger Logger
        {
            get { return _logger ?? (_logger = new Logger("AlviRel.Galvovo.AgentConfiguration", "AppConfigurationManager")); }
        }

        /// <summary>
        /// Upgrade the old agent configuration
        /// </summary>
        /// <param name="loader">Configuration loader object.</param>
        /// <param name="iisItemModel">IIS object.</param>
        /// <param name="oldConfigs">List of old agent configuration xml files.</param>
        /// <param name="isNoMigration">isNoMigration will enable PP feature</param>
        /// <returns></returns>
        public static ExtendedOperationResult UpgradeConfiguration(ConfigurationLoader loader, IISItemModel iisItemModel, ref List<string> oldConfigs, bool isNoMigration)
        {
            var result = new ExtendedOperationResult();
            // oldConfigs is replaced, not appended to, so the caller receives a fresh list holding
            // only the files read in this run, which is the list later passed to CleanOldConfig.
            oldConfigs = new List<string>();

            var config = new AlviRelAgentType();
            // With isNoMigration only the profiler-class variable is carried over. The old
            // web.config sections, the global file and the other variables are not read, and
            // oldConfigs stays empty.
            if (isNoMigration)
            {
                result.AddResult(UpgradeProfilerClassesEnv(config));
            }
            else
            {
                // Each step merges its messages into result. A failure in the machine or IIS step
                // returns before later steps run and before anything is saved.
                result.AddResult(UpgradeMachineConfiguration(config));
                if (!result.Success)
                {
                    return result;
                }

                // Without IIS the controller is not taken from web.config files, but it can still
                // come from a service .config in UpgradeEnvironmentVariables.
                if (IISManager.IISDetected)
                {
                    result.AddResult(UpgradeAppAgentsConfiguration(config, iisItemModel, oldConfigs));
                    if (!result.Success)
                    {
                        return result;
                    }
                }
                result.AddResult(UpgradeEnvironmentVariables(config, oldConfigs));
            }

            if (!result.Success)
            {
                return result;
            }

            // Both branches end with UpgradeProfilerClassesEnv, which supplies a Controller with
            // an empty host and application name when none was migrated. The check therefore
            // passes even when no old controller settings were found.
            if (config.Controller != null)
            {
                try
                {
                    loader.SaveAgentConfiguration(config);
                }
                catch (Exception ex)
                {
                    // A save failure is recorded in the result with the exception message rather
                    // than thrown.
                    result.AddError(string.Format(Resources.AppConfigManager_UpgradeConfigurationFailed, ex.Message));
                }
            }

            return result;
        }

        /// <summary>
        /// Clean the old agent configiration
        /// </summary>
        /// <param name="oldConfigs">List of old agent configuration xml files.</param>
        /// <param name="delete">
        /// True to delete old configs.
        /// False to negate.
        /// </param>
        /// <returns></returns>
        public static ExtendedOperationResult CleanOldConfig(List<string> oldConfigs, bool delete = true)
        {
            var result = new ExtendedOperationResult();

            // Passing false leaves every file and variable as it is and returns an empty result,
            // only writing a log entry.
            if (!delete)
            {
                Logger.LogInformation(Properties.LoggingResources.ResourceManager,"AppConfigManager_OldConfigNotCleaned");
                return result;
            }

            result.AddInformation(Resources.AppConfigManager_RemoveOldConfigurationStart);
            // The global file and the per-application sections are removed first. The machine
            // environment variables are cleared only if both of those steps succeeded, so a failed
            // run still leaves the variables that UpgradeConfiguration reads.
            result.AddResult(RemoveGlobalConfigurationFile());
            result.AddResult(RemoveOldApplicationConfiguration(oldConfigs));
            if (!result.Success)
            {
                return result;
            }

            // This call returns nothing, so any exception from changing machine variables
            // propagates to the caller instead of entering result.
            RemoveOldEnvironmentVariables();

            result.AddPositiveAcknowledgement(Resources.AppConfigManager_RemoveOldConfigurationFinish);
            Logger.LogInformation(Properties.LoggingResources.ResourceManager,"AppConfigManager_OldConfigCleaned");
            return result;
        }

        /// <summary>
        /// Find all the old Agent configuration under the root IIS node provided.
        /// </summary>
        /// <param name="iisItemModel">registry IISItemModel</param>
        /// <returns>List of old agent configuration xml files</returns>
        public static List<string> FindOldConfigs(IISItemModel iisItemModel)
        {
            // Candidates are IIS application web.config files with an AlviRelAgent section, plus
            // the .config files of Windows services named in the in-process variable;
            // UpgradeConfiguration makes the same XML tests.
            var oldConfigs = new List<string>();

            // The model is null where IIS is not installed.
            if (iisItemModel != null)
            {
                FindOldConfigs(oldConfigs, iisItemModel.RootNodes);
            }

            FindServiceConfigs(oldConfigs);

            return oldConfigs;
        }

        /// <summary>
        /// Apply the new configuration
        /// </summary>
        /// <param name="loader">confeguration loader object</param>
        /// <param name="iisItemModel">Registry object</param>
        /// <param name="applicationName">Application name for the controller</param>
        /// <param name="agentConfiguration">AgentConfiguration object</param>
        /// <param name="configurationMode">Chosen configuration method</param>
        /// <param name="config">AlviRelAgentType object</param>
        /// <returns></returns>
        public static ExtendedOperationResult ApplyConfiguration(ConfigurationLoader loader, IISItemModel iisItemModel, string applicationName, AgentConfiguration agentConfiguration,
            ConfigurationMode configurationMode, AlviRelAgentType config)
        {
            var result = new ExtendedOperationResult();

            // ApplyControllerConfig replaces config.Controller with a new object built from
            // agentConfiguration. Anything set on the previous Controller is dropped before the
            // Deployer block below edits it.
            result.AddResult(ApplyControllerConfig(config, agentConfiguration, applicationName));
            result.AddResult(ApplyMachineConfig(config, agentConfiguration, applicationName));

            // Per-application IIS settings are built only outside Deployer mode and only when IIS
            // exists. ApplyAppAgentConfig reads iisItemModel.RootNodes, so the model must be
            // non-null in that case.
            if (IISManager.IISDetected && configurationMode != ConfigurationMode.Deployer)
            {
                result.AddResult(ApplyAppAgentConfig(config, agentConfiguration, applicationName, iisItemModel, configurationMode));
            }

            // Deployer mode drops all app agent settings and the single application name, leaves
            // an empty applications list and sets the deployer flag. It runs after
            // ApplyControllerConfig, so any application name set there is cleared here.
            if (configurationMode == ConfigurationMode.Deployer)
            {
                config.App_Agents = null;
                config.Controller.Application = null;
                config.Controller.Applications = new List<ControllerTypeApplicationsApplication>();
                config.Controller.Configuration_Mode_Deployer = true;
            }

            try
            {
                // Save errors are recorded as plain messages in result, and the configuration
                // object stays modified either way.
                loader.SaveAgentConfiguration(config);
            }
            catch (Exception e)
            {
                result.AddError(e.Message);
            }
            return result;
        }

        /// <summary>
        /// Remove the global configuration xml file
        /// </summary>
        /// <returns></returns>
        public static ExtendedOperationResult RemoveGlobalConfigurationFile()
        {
            var result = new ExtendedOperationResult();

            try
            {
                Logger.LogInformation(Properties.LoggingResources.ResourceManager, "AppConfigManager_RemovingGlobalConfigurationFile");
                // GetGlobalConfigPath returns null when no installation directory is registered.
                // File.Exists returns false for null, so nothing is deleted and no error is added.
                var filename = GetGlobalConfigPath();
                if (File.Exists(filename))
                {
                    File.Delete(filename);
                    string message = string.Format(Resources.AppConfigManager_RemovedGlobalConfigurationFile, filename);
                    Logger.LogInformation(message);
                    result.AddInformation(message);
                }
            }
            catch (Exception e)
            {
                // Failures such as a locked file or missing rights are logged and turned into an
                // error entry instead of being thrown.
                Logger.LogException(e);
                result.AddError(string.Format(Resources.AppConfigManager_RemoveGlobalConfigurationFileFailed, e.Message));
            }
            return result;
        }

        /// <summary>
        /// Updates the IISItem with the data from a given AlviRel configuration object.
        /// </summary>
        /// <param name="parent">the parent IISItem</param>
        /// <param name="app">the IIIS app</param>
        /// <param name="config">the configuration object</param>
        /// <param name="siteName">the string value of the site name</param>
        /// <param name="isRootItem">true if it is the root item, false if not</param>
        /// <returns>an IISItem object representing the Configuration file</returns>
        public static IISItem GetIISItem(IItem parent, IIISSiteChild app, AlviRelAgentType config, string siteName = null, bool isRootItem = false)
        {
            // parent must be non-null, since its Name is logged before the try block.
            Logger.LogDebug(Properties.LoggingResources.ResourceManager, "AppConfigManager_GetIISItemStarting", parent.Name);
            IISItem child = null;
            try
            {
                // With a null app nothing is built and the method returns null.
                if (app != null)
                {
                    string tier;
                    string adApp;
                    bool eum;
                    // Tier, application name and EUM flag come from config when one is given,
                    // otherwise from the application's own web.config.
                    LoadIISApplicationTier(parent, app, config, out tier, out adApp, out eum);
                    // siteName, when given, replaces the application path as the item name.
                    // IsDirty starts false, so ApplyAppAgentConfiguration ignores the item until
                    // it is edited.
                    child = new IISItem(parent, siteName ?? app.Path, isRootItem)
                    { ADApp = adApp, Tier = tier, EUM = eum, IsDirty = false, Object = app, Webconfig = true };

                    // The site root "/" is not checked here. Any other application whose expanded
                    // physical folder or web.config is missing is marked as having no web.config
                    // and disabled.
                    if (app.Path != "/")
                    {
                        if (!Directory.Exists(Environment.ExpandEnvironmentVariables(app.PhysicalPath)) || !File.Exists(Environment.ExpandEnvironmentVariables(app.PhysicalPath + @"\web.config")))
                        {
                            child.Webconfig = false;
                            child.Disabled = true;
                        }

                    }

                    Logger.LogDebug(Properties.LoggingResources.ResourceManager, "AppConfigManager_GetIISItem_GetIISItemFoundItem", child.Name, parent.Name);
                }
            }
            catch (Exception ex)
            {
                // An exception is only logged, and the method then returns either null or the item
                // built before the failure.
                Logger.LogException(ex);
            }
            Logger.LogDebug(Properties.LoggingResources.ResourceManager, "AppConfigManager_GetIISItem_GetIISItemCompleted", parent.Name);
            return child;
        }

        /// <summary>
        /// Create the initial Agent configuration
        /// </summary>
        /// <returns>AlviRelAgentType object</returns>
        public static AlviRelAgentType CreateEmptyConfig()
        {
            // Gives the controller, its application, the machine agent and the IIS app agent block
            // each a non-null object for callers to fill.
            return new AlviRelAgentType
            {
                Controller = new ControllerType
                {
                    Application = new ControllerTypeApplication()
                },
                Machine_Agent = new MachineAgentType(),
                App_Agents = new AppAgentsType
                {
                    IIS = new AppAgentsTypeIIS()
                }
            };
        }

        /// <summary>
        /// Builds a fresh controller from user input. An empty port string leaves the port
        /// unspecified with value 0; otherwise Convert.ToInt32 parses it, and non-numeric text
        /// throws FormatException out of this method. SSL and TLS 1.2 flags are always marked as
        /// specified.
        /// </summary>
        private static ExtendedOperationResult ApplyControllerConfig(AlviRelAgentType config, AgentConfiguration agentConfiguration, string applicationName)
        {
            var result = new ExtendedOperationResult();

            result.AddInformation(Resources.AppConfigManager_ApplyControllerConfigurationApplyingConfig);

            config.Controller = new ControllerType
            {
                Host = agentConfiguration.Address,
                PortSpecified = !string.IsNullOrEmpty(agentConfiguration.PortNumber),
                Port = string.IsNullOrEmpty(agentConfiguration.PortNumber) ? 0 : Convert.ToInt32(agentConfiguration.PortNumber),
                SslSpecified = true,
                Ssl = agentConfiguration.SslIsEnabled,
                Enable_Tls12Specified = true,
                Enable_Tls12 = agentConfiguration.Tls12IsEnabled
            };

            // The account is written only when a name is given, and the access key is stored as
            // the account password.
            if (!string.IsNullOrEmpty(agentConfiguration.AccountName))
            {
                config.Controller.Account = new ControllerTypeAccount
                {
                    Name = agentConfiguration.AccountName,
                    Password = agentConfiguration.AccessKey
                };
            }

            // Without an application name the new controller keeps Application null.
            if (!string.IsNullOrEmpty(applicationName))
            {
                config.Controller.Application = new ControllerTypeApplication
                {
                    Name = applicationName
                };
            }

            // Proxy settings are written only when the proxy is used, so Enabled is always true
            // here. Convert.ToInt32 turns a null proxy port string into 0.
            if (agentConfiguration.UseProxy)
            {
                config.Controller.Proxy = new ControllerTypeProxy
                {
                    Enabled = agentConfiguration.UseProxy,
                    Host = agentConfiguration.ProxyAddress,
                    Port = Convert.ToInt32(agentConfiguration.ProxyPortNumber)
                };
            }

            result.AddPositiveAcknowledgement(Resources.AppConfigManager_ApplyControllerConfigurationAppliedConfig);
            return result;
        }

        private static string GetGlobalConfigPath()
        {
            // Reads the installation directory from the registry. An empty or missing value makes
            // the path null, which both callers pass to File.Exists.
            var installationDir = WindowsRegistryConfigurationHandling.GetInstallationDir();
            if (string.IsNullOrEmpty(installationDir))
            {
                return null;
            }

            return Path.Combine(installationDir, GlobalConfigFile);
        }

        private static ExtendedOperationResult ApplyMachineConfig(AlviRelAgentType config, AgentConfiguration agentConfiguration, string applicationName)
        {
            var result = new ExtendedOperationResult();

            result.AddInformation(Resources.AppConfigManager_ApplyMachineConfigurationApplyingConfig);

            // we don't actually have any inputs for the machine agent type right now.
            if (config.Machine_Agent == null)
            {
                // An existing machine agent section is kept as it is; only a missing one is
                // created.
                config.Machine_Agent = new MachineAgentType();
            }

            result.AddPositiveAcknowledgement(Resources.AppConfigManager_ApplyMachineConfigurationAppliedConfig);
            return result;
        }

        private static ExtendedOperationResult ApplyAppAgentConfig(AlviRelAgentType config, AgentConfiguration agentConfiguration, string applicationName, IISItemModel iisItemModel, ConfigurationMode configurationMode)
        {
            var result = new ExtendedOperationResult();
            result.AddInformation(Resources.AppConfigManager_ApplyAppAgentConfigurationApplyingConfig);

            // Missing App_Agents or IIS sections are created so the mode switch below can write
            // into them.
            if (config.App_Agents == null)
            {
                config.App_Agents = new AppAgentsType();
            }
            if (config.App_Agents.IIS == null)
            {
                config.App_Agents.IIS = new AppAgentsTypeIIS();
            }

            // Automatic mode only turns on the automatic flag, and any listed applications stay in
            // the configuration untouched.
            if (configurationMode == ConfigurationMode.Automatic)
            {
                if (config.App_Agents.IIS.Automatic == null)
                {
                    config.App_Agents.IIS.Automatic = new AppAgentsTypeIISAutomatic();
                }
                config.App_Agents.IIS.Automatic.Enabled = true;
            }
            else
            {
                // Outside automatic mode the automatic block is kept but switched off rather than
                // removed.
                if (config.App_Agents.IIS.Automatic != null)
                {
                    config.App_Agents.IIS.Automatic.Enabled = false;
                }

                // Existing entries are keyed by Site + Path, the same key
                // ApplyAppAgentConfiguration builds; for example "Site1" and "/shop" give
                // "Site1/shop". Two entries with the same key make Dictionary.Add throw
                // ArgumentException.
                var applications = new Dictionary<string, AppAgentsTypeIISApplicationsApplication>();
                if (config.App_Agents.IIS.ApplicationsSpecified)
                {
                    foreach (var application in config.App_Agents.IIS.Applications)
                    {
                        applications.Add(application.Site + application.Path, application);
                    }
                }

                // The dictionary is edited in place by the tree walk, and its values then replace
                // the whole application list.
                result.AddResult(ApplyAppAgentConfiguration(iisItemModel.RootNodes, applications));
                config.App_Agents.IIS.Applications = new List<AppAgentsTypeIISApplicationsApplication>(applications.Values);
            }

            if (result.Success)
            {
                result.AddPositiveAcknowledgement(Resources.AppConfigManager_ApplyAppAgentConfigurationAppliedConfig);
            }
            return result;
        }

        /// <summary>
        /// Walks the IIS item tree depth first. Each node backed by an IIS site child has its
        /// expanded web.config checked for an AlviRelAgent section. Every node's FirstChildren are
        /// visited whether or not it matched, and a web.config that fails to parse throws out of
        /// the walk.
        /// </summary>
        private static void FindOldConfigs(List<string> oldConfigs, IEnumerable<IISItem> nodes)
        {
            foreach (var child in nodes)
            {
                if (child.Object != null && child.Object is IIISSiteChild)
                {
                    var app = child.Object as IIISSiteChild;
                    var path = GetWebConfig(app);
                    if (File.Exists(path))
                    {
                        // With XmlResolver set to null, loading does not resolve external DTDs or
                        // entities.
                        var xmldoc = new XmlDocument { XmlResolver = null };
                        xmldoc.Load(path);
                        if (xmldoc.SelectSingleNode("/configuration/" + ConfigSectionName) != null)
                        {
                            oldConfigs.Add(path);
                        }
                    }
                }

                FindOldConfigs(oldConfigs, child.FirstChildren);
            }
        }

        /// <summary>
        /// For each listed file that still exists, removes the AlviRelAgent declaration under
        /// configSections and the AlviRelAgent element. The file is saved only if one of them was
        /// found. Load or save errors are not caught here and reach CleanOldConfig's caller.
        /// </summary>
        private static ExtendedOperationResult RemoveOldApplicationConfiguration(List<string> oldConfigs)
        {
            var result = new ExtendedOperationResult();

            var configIsModified = false;

            foreach (var file in oldConfigs)
            {
                if (File.Exists(file))
                {
                    var xmldoc = new XmlDocument { XmlResolver = null };
                    xmldoc.Load(file);
                    var sections = xmldoc.SelectNodes("/configuration/configSections/section");
                    if (sections != null)
                    {
                        foreach (XmlNode node in sections)
                        {
                            var attribute = node.Attributes["name"];
                            // Only the first declaration with this name is removed.
                            if (attribute != null && attribute.Value.Equals(ConfigSectionName))
                            {
                                node.ParentNode.RemoveChild(node);
                                configIsModified = true;
                                break;
                            }
                        }
                    }

                    // The section and its declaration are removed together, so the file keeps
                    // neither a declaration without a section nor a section without a declaration.
                    var config = xmldoc.SelectSingleNode("/configuration/" + ConfigSectionName);
                    if (config != null)
                    {
                        config.ParentNode.RemoveChild(config);
                        configIsModified = true;
                    }

                    if (configIsModified)
                    {
                        xmldoc.Save(file);
                    }
                }

                // reset
                configIsModified = false;
            }

            return result;
        }

        /// <summary>
        /// Setting a Machine-target variable to null deletes it from the machine environment. This
        /// needs administrative rights, and the call throws without them.
        /// </summary>
        private static void RemoveOldEnvironmentVariables()
        {
            Environment.SetEnvironmentVariable(EnvVarEnableInProcesses, null, EnvironmentVariableTarget.Machine);
            Environment.SetEnvironmentVariable(EnvVarDisableAppPools, null, EnvironmentVariableTarget.Machine);
            Environment.SetEnvironmentVariable(EnvVarProfilerClasses, null, EnvironmentVariableTarget.Machine);
            Environment.SetEnvironmentVariable(EnvVarCallGraphOptions, null, EnvironmentVariableTarget.Machine);
            Environment.SetEnvironmentVariable(EnvVarTreatVerificationExceptionMethod, null, EnvironmentVariableTarget.Machine);
            Environment.SetEnvironmentVariable(EnvVarIgnoreClrEnv, null, EnvironmentVariableTarget.Machine);
        }

        /// <summary>
        /// Checks a later old controller-info section against the controller already migrated from
        /// an earlier one. Host is checked first, then port and SSL only when the migrated
        /// controller specifies them, then account, application name and proxy. It stops at the
        /// first difference and reports it as a warning, not an error. String comparisons are exact
        /// and case-sensitive, and a missing host or application-name element throws
        /// NullReferenceException to the caller.
        /// </summary>
        private static ExtendedOperationResult CompareControllerConfig(ref ControllerType newConfig, XmlNode oldConfig)
        {
            var result = new ExtendedOperationResult();

            if (!oldConfig.SelectSingleNode("controller-host").InnerText.Equals(newConfig.Host))
            {
                result.AddWarning(Resources.AppConfigManager_InconsistentControllerConfig);
                return result;
            }
            if (newConfig.PortSpecified)
            {
                if (newConfig.Port != Convert.ToInt32(oldConfig.SelectSingleNode("controller-port").InnerText))
                {
                    result.AddWarning(Resources.AppConfigManager_InconsistentControllerConfig);
                    return result;
                }
            }
            if (newConfig.SslSpecified)
            {
                if (newConfig.Ssl != Convert.ToBoolean(oldConfig.SelectSingleNode("controller-ssl-enabled").InnerText))
                {
                    result.AddWarning(Resources.AppConfigManager_InconsistentControllerConfig);
                    return result;
                }
            }
            var accountName = oldConfig.SelectSingleNode("account-name");
            var accountAccessKey = oldConfig.SelectSingleNode("account-access-key");
            // Account values are compared only when the migrated controller has an account and the
            // old section has some account data. An old section with an empty name and key does
            // not conflict.
            if (newConfig.Account != null)
            {
                if (!string.IsNullOrEmpty(accountName.InnerText) || !string.IsNullOrEmpty(accountAccessKey.InnerText))
                {
                    if (!accountName.InnerText.Equals(newConfig.Account.Name) || !accountAccessKey.InnerText.Equals(newConfig.Account.Password))
                    {
                        result.AddWarning(Resources.AppConfigManager_InconsistentControllerConfig);
                        return result;
                    }
                }
            }
            if (!oldConfig.SelectSingleNode("application-name").InnerText.Equals(newConfig.Application.Name))
            {
                result.AddWarning(Resources.AppConfigManager_InconsistentControllerConfig);
                return result;
            }

            var proxy = oldConfig.SelectSingleNode("proxy");
            // Proxy settings conflict only when both sides define a proxy and the old one is not
            // marked disable="true".
            if (newConfig.Proxy != null && proxy != null)
            {
                var proxyAttribute = proxy.Attributes["disable"];
                if (proxyAttribute == null || !Convert.ToBoolean(proxyAttribute.InnerText))
                {
                    if (!proxy.SelectSingleNode("host").InnerText.Equals(newConfig.Proxy.Host) || newConfig.Proxy.Port != Convert.ToInt32(proxy.SelectSingleNode("port").InnerText))
                    {
                        result.AddWarning(Resources.AppConfigManager_InconsistentControllerConfig);
                        return result;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Builds a new controller from an old controller-info element and assigns it through the
        /// ref argument at the start, so on failure the caller still holds a partly filled object.
        /// Port and SSL become specified only when their elements exist. Host, account-name,
        /// account-access-key and application-name must be present, and a missing one throws and is
        /// reported as an error.
        /// </summary>
        private static ExtendedOperationResult UpgradeControllerConfiguration(ref ControllerType newConfig, XmlNode oldConfig)
        {
            var result = new ExtendedOperationResult();

            result.AddInformation(Resources.AppConfigManager_UpgradeControllerConfigurationStart);

            try
            {
                newConfig = new ControllerType
                {
                    Application = new ControllerTypeApplication()
                };
                var host = oldConfig.SelectSingleNode("controller-host");
                newConfig.Host = host.InnerText;
                var port = oldConfig.SelectSingleNode("controller-port");
                if (port != null)
                {
                    newConfig.PortSpecified = true;
                    newConfig.Port = Convert.ToInt32(port.InnerText);
                }
                else
                {
                    newConfig.PortSpecified = false;
                }
                var ssl = oldConfig.SelectSingleNode("controller-ssl-enabled");
                if (ssl != null)
                {
                    newConfig.SslSpecified = true;
                    newConfig.Ssl = Convert.ToBoolean(ssl.InnerText);
                }
                else
                {
                    newConfig.SslSpecified = false;
                }

                var accountName = oldConfig.SelectSingleNode("account-name");
                var accountAccessKey = oldConfig.SelectSingleNode("account-access-key");
                // An account is created when either name or key is non-empty; for example, a name
                // with an empty key yields an account with an empty password.
                if (!string.IsNullOrEmpty(accountName.InnerText) || !string.IsNullOrEmpty(accountAccessKey.InnerText))
                {
                    newConfig.Account = new ControllerTypeAccount
                    {
                        Name = accountName.InnerText,
                        Password = accountAccessKey.InnerText
                    };
                }

                var application = oldConfig.SelectSingleNode("application-name");
                newConfig.Application.Name = application.InnerText;

                var proxy = oldConfig.SelectSingleNode("proxy");
                if (proxy != null)
                {
                    newConfig.Proxy = new ControllerTypeProxy();
                    var disableAttribute = proxy.Attributes["disable"];
                    // A proxy element with disable="true" becomes a disabled proxy with an empty
                    // host and port 0. Any other value, or no attribute, requires host and port
                    // children.
                    if (disableAttribute != null && Convert.ToBoolean(disableAttribute.InnerText))
                    {
                        newConfig.Proxy.Enabled = false;
                        newConfig.Proxy.Host = "";
                        newConfig.Proxy.Port = 0;
                    }
                    else
                    {
                        newConfig.Proxy.Enabled = true;
                        var proxyHost = proxy.SelectSingleNode("host");
                        newConfig.Proxy.Host = proxyHost.InnerText;
                        var proxyPort = proxy.SelectSingleNode("port");
                        newConfig.Proxy.Port = Convert.ToInt32(proxyPort.InnerText);
                    }
                }
            }
            catch (Exception e)
            {
                result.AddError(string.Format(Resources.AppConfigManager_UpgradeControllerConfigurationFailed, e.Message));
                return result;
            }


            result.AddPositiveAcknowledgement(Resources.AppConfigManager_UpgradeControllerConfigurationFinish);
            return result;
        }

        /// <summary>
        /// Recursive walk that turns each IIS application web.config holding an AlviRelAgent
        /// section into an application entry and records the file in oldConfigs. The controller is
        /// threaded through by ref, so the first section with controller-info creates it and later
        /// ones are only compared. Per-file exceptions become warnings, so one unreadable
        /// web.config does not stop the walk. The walk does return as soon as result.Success is
        /// false.
        /// </summary>
        private static ExtendedOperationResult UpgradeAgentConfiguration(List<AppAgentsTypeIISApplicationsApplication> applications, IEnumerable<IISItem> nodes, List<string> oldConfigs, ref ControllerType controller)
        {
            var result = new ExtendedOperationResult();

            if (oldConfigs == null)
            {
                oldConfigs = new List<string>();
            }

            foreach (var child in nodes)
            {
                if (!result.Success)
                {
                    return result;
                }
                if (child.Object != null && child.Object is IIISSiteChild)
                {
                    var app = child.Object as IIISSiteChild;
                    var path = GetWebConfig(app);
                    if (File.Exists(path))
                    {
                        try
                        {
                            var application = new AppAgentsTypeIISApplicationsApplication
                            {
                                Tier = new AppAgentTypeTier()
                            };

                            var xmldoc = new XmlDocument { XmlResolver = null };
                            xmldoc.Load(path);
                            var applicationConfig = xmldoc.SelectSingleNode("/configuration/" + ConfigSectionName);
                            if (applicationConfig != null)
                            {
                                oldConfigs.Add(path);

                                result.AddResult(PopulateAppAgentTypeAndControllerTypeWithOldXmlConfig(application, ref controller, applicationConfig));

                                // A node with no parent is the site root and gets path "/"; a
                                // child gets "/" plus its IISApp value. Site records the root node
                                // name, and the pair forms the Site + Path key used in
                                // ApplyAppAgentConfig.
                                if (child.Parent == null)
                                {
                                    application.Path = "/";
                                }
                                else
                                {
                                    application.Path = "/" + child.IISApp;
                                }
                                application.Site = child.RootNodeName;

                                applications.Add(application);
                            }
                        }
                        catch (Exception e)
                        {
                            result.AddWarning(string.Format(Resources.AppConfigManager_UpgradeControllerConfigurationFailed, e.Message));
                        }
                    }
                }

                result.AddResult(UpgradeAgentConfiguration(applications, child.FirstChildren, oldConfigs, ref controller));
            }
            return result;
        }

        /// <summary>
        /// Always starts from an empty machine agent section; no old settings are read for it.
        /// </summary>
        private static ExtendedOperationResult UpgradeMachineConfiguration(AlviRelAgentType config)
        {
            var result = new ExtendedOperationResult();

            result.AddInformation(Resources.AppConfigManager_UpgradeMachineConfigurationStart);

            config.Machine_Agent = new MachineAgentType();

            result.AddPositiveAcknowledgement(Resources.AppConfigManager_UpgradeMachineConfigurationFinish);
            return result;
        }

        /// <summary>
        /// Builds the IIS part of the upgrade. If the global config file exists, automatic mode is
        /// turned on and the children of its app-agent-configuration are copied as-is into the
        /// automatic block. The tree walk then collects per-application entries and the controller.
        /// That controller replaces config.Controller even when it stays null because no old
        /// section had controller-info.
        /// </summary>
        private static ExtendedOperationResult UpgradeAppAgentsConfiguration(AlviRelAgentType config, IISItemModel iisItemModel, List<string> oldConfigs)
        {
            var result = new ExtendedOperationResult();

            if (oldConfigs == null)
            {
                oldConfigs = new List<string>();
            }

            result.AddInformation(Resources.AppConfigManager_UpgradeApplicationConfigurationStart);

            config.App_Agents = new AppAgentsType
            {
                IIS = new AppAgentsTypeIIS()
            };
            var filename = GetGlobalConfigPath();
            // When GetGlobalConfigPath returns null, File.Exists is false and automatic mode stays
            // off.
            if (File.Exists(filename))
            {
                config.App_Agents.IIS.Automatic = new AppAgentsTypeIISAutomatic { Enabled = true };
                var xmldoc = new XmlDocument { XmlResolver = null };
                xmldoc.Load(filename);
                var appAgentConfig = xmldoc.SelectSingleNode("/AlviRelAgent/app-agent-configuration");
                if (appAgentConfig != null && appAgentConfig.ChildNodes.Count > 0)
                {
                    config.App_Agents.IIS.Automatic.App_Agent_Configuration = new AppAgentBaseTypeApp_Agent_Configuration
                    {
                        Any = new List<XmlElement>(appAgentConfig.ChildNodes.Count)
                    };

                    // Each child is cast to XmlElement, so the section is expected to hold only
                    // elements. The copied nodes still belong to the loaded global document.
                    foreach (var element in appAgentConfig.ChildNodes)
                    {
                        config.App_Agents.IIS.Automatic.App_Agent_Configuration.Any.Add((XmlElement)element);
                    }
                }
            }

            var applications = new List<AppAgentsTypeIISApplicationsApplication>();
            // controller starts null, so the first web.config with controller-info creates it
            // instead of being compared.
            ControllerType controller = null;
            result.AddResult(UpgradeAgentConfiguration(applications, iisItemModel.RootNodes, oldConfigs, ref controller));
            config.Controller = controller;

            config.App_Agents.IIS.Applications = applications;

            if (result.Success)
            {
                result.AddPositiveAcknowledgement(Resources.AppConfigManager_UpgradeApplicationConfigurationFinish);
            }
            return result;
        }

        /// <summary>
        /// The in-process step runs first so it can migrate the controller from a service .config
        /// while config.Controller may still be null. UpgradeProfilerClassesEnv then fills in an
        /// empty controller only if nothing was found; if it ran first, later sections would only
        /// be compared against that empty controller.
        /// </summary>
        private static ExtendedOperationResult UpgradeEnvironmentVariables(AlviRelAgentType config, List<string> oldConfigs)
        {
            var result = new ExtendedOperationResult();

            result.AddResult(UpgradeEnableInProcessesEnv(config, oldConfigs));
            result.AddResult(UpgradeDisableAppPoolsEnv(config));
            result.AddResult(UpgradeProfilerClassesEnv(config));

            return result;
        }

        /// <summary>
        /// Reads the current process's copy of the variable and splits it on '|', for example
        /// "svc.exe|tool.exe". Each file name without extension is mapped to service names through
        /// WindowsServicesInformation. Each service's executable path plus ".config" is added when
        /// that file has a /configuration/AlviRelAgent element.
        /// </summary>
        private static void FindServiceConfigs(List<string> oldConfigs)
        {
            var inProc = Environment.GetEnvironmentVariable(EnvVarEnableInProcesses);
            if (!string.IsNullOrEmpty(inProc))
            {
                foreach (string process in inProc.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    var serviceNames = WindowsServicesInformation.Singleton.GetServiceNamesFromProcessName(WindowsServicesInformation.Singleton.GetFileNameWithoutExtension(process));
                    if (serviceNames != null)
                    {
                        foreach (var serviceName in serviceNames)
                        {
                            var path = WindowsServicesInformation.Singleton.GetExecutablePathFromServiceName(serviceName);
                            if (!string.IsNullOrEmpty(path))
                            {
                                var configFile = path + ".config";
                                if (File.Exists(configFile))
                                {
                                    var xmldoc = new XmlDocument { XmlResolver = null };
                                    xmldoc.Load(configFile);
                                    if (xmldoc.SelectSingleNode("/configuration/AlviRelAgent") != null)
                                    {
                                        oldConfigs.Add(configFile);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies one old AlviRelAgent section into an app agent entry. When the section has
        /// controller-info, it creates the controller if there is none yet, otherwise compares
        /// against it. agent.Tier must already be non-null, as both callers ensure. Each
        /// interceptor child needs name and disable attributes, and Enabled is the inverse of
        /// disable; for example, disable="true" gives Enabled false.
        /// </summary>
        private static ExtendedOperationResult PopulateAppAgentTypeAndControllerTypeWithOldXmlConfig(AppAgentType agent, ref ControllerType controller, XmlNode oldAgentConfiguration)
        {
            var result = new ExtendedOperationResult();

            var oldControllerConfiguration = oldAgentConfiguration.SelectSingleNode("controller-info");
            if (oldControllerConfiguration != null)
            {
                if (controller == null)
                {
                    result.AddResult(UpgradeControllerConfiguration(ref controller, oldControllerConfiguration));
                }
                else
                {
                    result.AddResult(CompareControllerConfig(ref controller, oldControllerConfiguration));
                }
            }

            var tierName = oldAgentConfiguration.SelectSingleNode("controller-info/tier-name");
            if (tierName != null)
            {
                agent.Tier.Name = tierName.InnerText;
            }

            var interceptors = oldAgentConfiguration.SelectSingleNode("interceptors");
            if (interceptors != null)
            {
                agent.Interceptors = new List<AppAgentBaseTypeInterceptorsInterceptor>(interceptors.ChildNodes.Count);
                for (var i = 0; i < interceptors.ChildNodes.Count; i++)
                {
                    agent.Interceptors.Add(new AppAgentBaseTypeInterceptorsInterceptor()
                    {
                        Name = interceptors.ChildNodes[i].Attributes["name"].Value,
                        Enabled = !Convert.ToBoolean(interceptors.ChildNodes[i].Attributes["disable"].Value)
                    });
                }
            }

            var globalConfig = oldAgentConfiguration.SelectSingleNode("app-agent-configuration");
            if (globalConfig != null && globalConfig.ChildNodes.Count > 0)
            {
                agent.App_Agent_Configuration = new AppAgentBaseTypeApp_Agent_Configuration
                {
                    Any = new List<XmlElement>(globalConfig.ChildNodes.Count)
                };

                // Child elements of app-agent-configuration are copied as XmlElement objects that
                // still belong to the loaded document.
                for (var i = 0; i < globalConfig.ChildNodes.Count; i++)
                {
                    agent.App_Agent_Configuration.Any.Add((XmlElement)globalConfig.ChildNodes[i]);
                }
            }

            return result;
        }

        /// <summary>
        /// Turns each '|'-separated entry of the in-process variable into Windows service or
        /// standalone application entries. An entry with no service mapping becomes a disabled
        /// standalone application named by the raw entry. Mapped services become disabled service
        /// entries, enabled only when their executable's .config holds an old agent section, and
        /// that file is added to oldConfigs. The new lists replace existing ones only when
        /// non-empty.
        /// </summary>
        private static ExtendedOperationResult UpgradeEnableInProcessesEnv(AlviRelAgentType config, List<string> oldConfigs)
        {
            var result = new ExtendedOperationResult();

            if (oldConfigs == null)
            {
                oldConfigs = new List<string>();
            }

            var inProc = Environment.GetEnvironmentVariable(EnvVarEnableInProcesses);
            if (!string.IsNullOrEmpty(inProc))
            {
                var processes = inProc.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                if (config.App_Agents == null)
                {
                    config.App_Agents = new AppAgentsType();
                }
                var windowsServices = new List<AppAgentsTypeWindows_ServicesWindows_Service>();
                var standaloneApp = new List<AppAgentsTypeStandalone_ApplicationsStandalone_Application>();

                foreach (var process in processes)
                {
                    var serviceNames = WindowsServicesInformation.Singleton.GetServiceNamesFromProcessName(WindowsServicesInformation.Singleton.GetFileNameWithoutExtension(process));
                    if (serviceNames != null)
                    {
                        foreach (var serviceName in serviceNames)
                        {
                            // The coordinator service is skipped, compared without regard to case.
                            if (string.Compare(serviceName, "AlviRel.Agent.Coordinator_service", StringComparison.OrdinalIgnoreCase) != 0)
                            {
                                var applicationService = new AppAgentsTypeWindows_ServicesWindows_Service
                                {
                                    Name = serviceName,
                                    Tier = new AppAgentTypeTier { Name = "" },
                                    Enabled = false
                                };

                                // A service whose .config file is absent still gets a disabled
                                // entry with an empty tier name.
                                var path = WindowsServicesInformation.Singleton.GetExecutablePathFromServiceName(serviceName) + ".config";
                                if (File.Exists(path))
                                {
                                    var xmldoc = new XmlDocument { XmlResolver = null };
                                    xmldoc.Load(path);
                                    var applicationConfig = xmldoc.SelectSingleNode("/configuration/" + ConfigSectionName);
                                    if (applicationConfig != null)
                                    {
                                        oldConfigs.Add(path);
                                        // Properties cannot be passed by ref in C#, so the
                                        // controller is copied to a local, passed by ref and
                                        // written back.
                                        var newConfig = config.Controller;
                                        result.AddResult(PopulateAppAgentTypeAndControllerTypeWithOldXmlConfig(applicationService, ref newConfig, applicationConfig));
                                        config.Controller = newConfig;

                                        applicationService.Enabled = true;
                                    }
                                }
                                windowsServices.Add(applicationService);
                            }
                        }
                    }
                    else
                    {
                        var application = new AppAgentsTypeStandalone_ApplicationsStandalone_Application
                        {
                            Executable = process,
                            Tier = new AppAgentTypeTier { Name = "" },
                            Enabled = false
                        };
                        standaloneApp.Add(application);
                    }
                }

                if (windowsServices.Count > 0)
                {
                    config.App_Agents.Windows_Services = new AppAgentsTypeWindows_Services
                    {
                        Windows_Service = windowsServices
                    };
                }
                if (standaloneApp.Count > 0)
                {
                    config.App_Agents.Standalone_Applications = new AppAgentsTypeStandalone_Applications
                    {
                        Standalone_Application = standaloneApp
                    };
                }
            }
            return result;
        }

        /// <summary>
        /// Each '|'-separated pool name in the disable variable becomes a disabled profiler entry;
        /// for example, "PoolA|PoolB" gives two. An existing Profilers list is replaced, and
        /// nothing changes when the variable is empty or unset.
        /// </summary>
        private static ExtendedOperationResult UpgradeDisableAppPoolsEnv(AlviRelAgentType config)
        {
            var result = new ExtendedOperationResult();

            var disableAppPools = Environment.GetEnvironmentVariable(EnvVarDisableAppPools);
            if (!string.IsNullOrEmpty(disableAppPools))
            {
                if (config.App_Agents == null)
                {
                    config.App_Agents = new AppAgentsType();
                }
                if (config.App_Agents.IIS == null)
                {
                    config.App_Agents.IIS = new AppAgentsTypeIIS();
                }
                var appPools = disableAppPools.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                config.App_Agents.IIS.Profilers = new List<AppAgentsTypeIISProfilersProfiler>(appPools.Length);
                for (var i = 0; i < appPools.Length; i++)
                {
                    config.App_Agents.IIS.Profilers.Add(new AppAgentsTypeIISProfilersProfiler()
                    {
                        Application_Pool = appPools[i],
                        Enabled = false
                    });
                }
            }
            return result;
        }

        /// <summary>
        /// Ensures config.Controller exists, using an empty host and application name when none was
        /// migrated. It then reads the profiler classes variable as groups of four '|'-separated
        /// fields: text, filter type, match type and include flag.
        /// </summary>
        private static ExtendedOperationResult UpgradeProfilerClassesEnv(AlviRelAgentType config)
        {
            if (config.Controller == null)
            {
                config.Controller = new ControllerType
                {
                    Host = string.Empty,
                    Application = new ControllerTypeApplication
                    {
                        Name = string.Empty
                    }
                };
            }

            var result = new ExtendedOperationResult();

            var profilerFilters = Environment.GetEnvironmentVariable(EnvVarProfilerClasses);
            if (!string.IsNullOrEmpty(profilerFilters))
            {
                var filters = profilerFilters.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                // Filters are built only when at least four fields are present.
                if (filters.Length / 4 > 0)
                {
                    if (config.App_Agents == null)
                    {
                        config.App_Agents = new AppAgentsType();
                    }

                    config.App_Agents.Profiler = new ProfilerType
                    {
                        Filters = new List<ProfilerTypeFiltersFilter>()
                    };

                    // Worked example: "Orders|1|0|1" gives one filter with text Orders,
                    // Filter_On_Type Assembly (anything but "0"), Filter_Match_Type Equals ("0")
                    // and include true. i advances by four per filter.
                    int i = 0, j = 0;
                    while (i < filters.Length)
                    {
                        var filterText = filters[i];
                        var filterOnType = filters[++i];
                        var filterMatchType = filters[++i];
                        var includeFunction = filters[++i];

                        config.App_Agents.Profiler.Filters.Add(new ProfilerTypeFiltersFilter()
                        {
                            Explicit = true,
                            ExplicitSpecified = true,
                            Text = filterText,
                            Filter_On_Type = filterOnType == "0" ? FilterOnType.Function.ToString() : FilterOnType.Assembly.ToString(),
                            Filter_Match_Type = filterMatchType == "0" ? StringMatchType.Equals.ToString() : StringMatchType.StartsWith.ToString(),
                            Include_Function_If_Rule_AppliesSpecified = true,
                            Include_Function_If_Rule_Applies = includeFunction != "0"
                        });
                        i++;
                        j++;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Recursive walk that applies only edited (IsDirty) nodes backed by IIS applications to
        /// the Site + Path dictionary. An existing entry whose node no longer has a tier assigned
        /// is removed. Otherwise the entry is created or updated in place with path, site, port,
        /// tier and EUM. Every node's children are visited, edited or not.
        /// </summary>
        private static ExtendedOperationResult ApplyAppAgentConfiguration(IEnumerable<IISItem> nodes, Dictionary<string, AppAgentsTypeIISApplicationsApplication> applications)
        {
            var result = new ExtendedOperationResult();
            if (nodes == null) { return result; }
            foreach (var child in nodes)
            {
                if (child.IsDirty && child.Object != null && child.Object is IIISSiteChild)
                {
                    string key;
                    // The root item maps to "/". For a child, the part of its name from the first
                    // backslash on becomes the path; for example, "Site1\shop\api" gives
                    // "/shop/api".
                    if (child.Parent == null)
                    {
                        key = "/";
                    }
                    else
                    {
                        key = child.Name.Substring(child.Name.IndexOf('\\')).Replace('\\', '/');
                    }
                    var site = child.RootNodeName;
                    if (applications.ContainsKey(site + key) && !child.TierIsAssigned)
                    {
                        applications.Remove(site + key);
                    }
                    else
                    {
                        AppAgentsTypeIISApplicationsApplication element;
                        var isExist = applications.TryGetValue(site + key, out element);

                        if (!isExist)
                        {
                            element = new AppAgentsTypeIISApplicationsApplication();
                        }

                        element.Path = key;
                        element.Site = site;

                        //Unravel the port from the root node name.
                        int idx = child.RootNode.Name.LastIndexOf(":");
                        // The port is whatever follows the last colon of the root node name; for
                        // example, "Site1:8080" gives "8080". A colon at the start or end, or no
                        // colon, leaves Port unchanged.
                        if (idx > 0 && idx < child.RootNode.Name.Length - 1)
                        {
                            element.Port = child.RootNode.Name.Substring(idx+1);
                        }

                        element.Tier = new AppAgentTypeTier
                        {
                            Name = child.Tier,
                        };

                        // Enabled EUM is stored by leaving Eum null, which LoadIISApplicationTier
                        // reads back as enabled; only the disabled state is written explicitly.
                        if (child.EUM)
                        {
                            element.Eum = null;
                        }
                        else
                        {
                            element.Eum = new AppAgentBaseTypeEum { Enabled = false };
                        }

                        // New entries are added under Site + Path, the same key checked above;
                        // updated entries are already in the dictionary.
                        if (!isExist)
                        {
                            applications.Add(element.Site + element.Path, element);
                        }
                    }
                }
                result.AddResult(ApplyAppAgentConfiguration(child.FirstChildren, applications));
            }
            return result;
        }

        /// <summary>
        /// Expands variables such as %SystemDrive% in the physical path and appends web.config
        /// after a backslash.
        /// </summary>
        private static string GetWebConfig(IIISSiteChild app)
        {
            return Environment.ExpandEnvironmentVariables(app.PhysicalPath) + @"\web.config";
        }

        /// <summary>
        /// Fills tier, application name and EUM for one IIS application. Defaults are an empty
        /// name, a null tier and EUM on, kept whenever no source supplies a value. With a config
        /// object, entries are matched by site name and path suffix; for example, stored path
        /// "/shop" matches both "/shop" and "/store/shop". The loop does not stop, so the last
        /// match wins. Without a config object, values are read from the application's web.config.
        /// </summary>
        private static void LoadIISApplicationTier(IItem parent, IIISSiteChild app, AlviRelAgentType config, out string outTier, out string appname, out bool eum)
        {
            appname = string.Empty;
            outTier = null;
            eum = true;
            Logger.LogDebug(Properties.LoggingResources.ResourceManager, "AppConfigManager_LoadIISApplicationTierStarting", app.Path);

            if (config != null)
            {
                if (config.App_Agents == null || config.App_Agents.IIS == null || !config.App_Agents.IIS.ApplicationsSpecified)
                {
                    return;
                }

                foreach (var application in config.App_Agents.IIS.Applications)
                {
                    if (app.Path.EndsWith(application.Path) && parent.Name.Equals(application.Site))
                    {
                        // The application name comes from the controller, not the matched entry,
                        // so every matched application reports the same name.
                        if (config.Controller != null && config.Controller.Application != null)
                        {
                            appname = config.Controller.Application.Name;
                        }
                        outTier = application.Tier.Name;
                        eum = application.Eum == null || application.Eum.Enabled;
                    }
                }
            }
            else
            {
                var path = Environment.ExpandEnvironmentVariables(app.PhysicalPath) + @"\web.config";

                if (!File.Exists(path))
                {
                    Logger.LogDebug(Properties.LoggingResources.ResourceManager, "AppConfigManager_LoadIISApplicationTier_LoadIISApplicationTierWebConfigNotFound", app.Path, path);
                    return;
                }

                try
                {
                    var xmldoc = new XmlDocument { XmlResolver = null };
                    xmldoc.Load(path);

                    var appnameNode = xmldoc.SelectSingleNode("/configuration/AlviRelAgent/controller-info/application-name");
                    if (appnameNode != null)
                    {
                        appname = appnameNode.InnerText;
                    }

                    var tierNode = xmldoc.SelectSingleNode("/configuration/AlviRelAgent/controller-info/tier-name");
                    if (tierNode != null)
                    {
                        outTier = tierNode.InnerText;
                    }

                    var eumNode = xmldoc.SelectSingleNode("/configuration/AlviRelAgent/EUM");
                    if (eumNode != null)
                    {
                        // Only an enable attribute on the EUM element changes the default.
                        // Convert.ToBoolean throws on text other than true or false, and the catch
                        // below logs that.
                        if (eumNode.Attributes["enable"] != null)
                        {
                            eum = Convert.ToBoolean(eumNode.Attributes["enable"].Value);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Parse or conversion errors are logged, and the values read before the
                    // failure are kept.
                    Logger.LogException(ex);

                }
            }
            Logger.LogDebug(Properties.LoggingResources.ResourceManager,"AppConfigManager_LoadIISApplicationTierCompleted", app.Path, outTier, appname, eum);
        }
    }
}
