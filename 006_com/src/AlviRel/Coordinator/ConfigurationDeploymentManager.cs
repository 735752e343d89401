/*
 * Downloads .NET agent configuration from the controller's deployer REST endpoints and writes it
 * over the local configuration file. RegisterDeployerToController names this machine as a deployer
 * environment. PullDeployerConfigFromController loads and checks the local file, asks
 * ShouldPullDeployerConfigFromController whether either update timestamp changed, then downloads,
 * validates, backs up, merges through SanitizeConfig and saves. All state is static: the last seen
 * timestamps, the last error text and a failure flag. LogError resets the configuration timestamp
 * so the next check pulls again, and logs only the first failure in a run at Warn level.
 */
using System;
using System.IO;
using System.ServiceProcess;
using System.Web;
using AlviRel.Agent.Conf;
using AlviRel.Agent.Conf.Types;

using AlviRel.Coordinator.Conf;
using AlviRel.Log;
using AlviRel.Controller_api.Communication.Http;
using Environment = System.Environment;
using Com.Alvirel.Deployer.Api;
using System.Net.Http;
using System.Xml;
using System.Collections.Generic;

namespace AlviRel.Coordinator
{
    /// <summary>
    /// This class manages the configuration deployment through deployer in controller
    /// </summary>
    class ConfigurationDeploymentManager
    {
        /// <summary>
        /// Path templates; GetUri fills {0} with the machine name.
        /// </summary>
        private const string DeployerRootPath = "controller/rest/v1/deployer/environment/{0}/";
        private const string GetEnvLastUpdatePath = "controller/rest/v1/deployer/environment/{0}/update-time";
        private const string RegisterEnvPath = "controller/rest/v1/deployer/environment/{0}/register";
        private const string GetLatestConfigPath = "controller/rest/v1/deployer/environment/{0}/configuration";
        private const string GetLatestConfigTimestampPath = "controller/rest/v1/deployer/environment/{0}/configuration/update-time";

        public static string LastErrorMsg { get; private set; }
        private static readonly string DeployerName = System.Environment.MachineName;
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.ConfigurationDeploymentManager");
        /// <summary>
        /// Starting at -1 makes the first successful check report a change, unless the controller
        /// itself returns -1.
        /// </summary>
        private static long _lastEnvUpdateTime = -1;
        private static long _lastConfigUpdateTime = -1;
        /// <summary>
        /// Set by LogError and cleared after a successful save; it picks Warn or Trace logging for
        /// the next error.
        /// </summary>
        private static bool _lastUpdateFailed;

        /// <summary>
        /// Check controller to see if deployer config has been updated since last pull
        /// </summary>
        public static bool ShouldPullDeployerConfigFromController(HttpCommunicator communicator)
        {
            try
            {
                // DeployerSend returns null while the controller back-off is in effect.
                Timestamp envUpdateTime = communicator.DeployerSend<Timestamp>(GetUri(GetEnvLastUpdatePath));
                Timestamp configUpdateTime = communicator.DeployerSend<Timestamp>(GetUri(GetLatestConfigTimestampPath));
                if (envUpdateTime == null || configUpdateTime == null)
                {
                    return false;
                }
                long newEnvUpdateTime = envUpdateTime.Value;
                long newConfigUpdateTime = configUpdateTime.Value;
                // For example, with 100 and 200 stored and the controller returning 100 and 250,
                // the new values are stored and true is returned; the next call with the same
                // values returns false. The values are stored before any download, so a failed
                // pull relies on LogError resetting the configuration timestamp.
                if (newConfigUpdateTime != _lastConfigUpdateTime || newEnvUpdateTime != _lastEnvUpdateTime)
                {
                    _lastConfigUpdateTime = newConfigUpdateTime;
                    _lastEnvUpdateTime = newEnvUpdateTime;
                    return true;
                }
            }
            catch (HttpCommunicatorException e)
            {
                // Only communicator failures are caught here; other exceptions reach the caller.
                Log.Warn(e, "Exception on controller access");
            }
            return false;
        }

        /// <summary>
        /// Keep deployed security for credential dotnet agent since those are sensitive information
        /// </summary>
        private static void SanitizeConfig(AlviRelAgentType deployed, AlviRelAgentType downloaded)
        {
            // Changes the downloaded configuration in place: each security section is taken from
            // the deployed entry with the same key (path and site, executable, or service name),
            // and the downloaded security is dropped when no deployed entry matches.
            if (downloaded.App_Agents != null)
            {
                if (downloaded.App_Agents.IIS != null)
                {
                    if (downloaded.App_Agents.IIS.Automatic != null)
                        downloaded.App_Agents.IIS.Automatic.Security = deployed.App_Agents?.IIS?.Automatic?.Security;

                    if (downloaded.App_Agents.IIS.ApplicationsSpecified)
                    {
                        foreach (AppAgentsTypeIISApplicationsApplication application in downloaded.App_Agents.IIS.Applications)
                        {
                            // Cleared first, so downloaded security survives for no application.
                            application.Security = null;
                            foreach (AppAgentsTypeIISApplicationsApplication app in deployed.App_Agents?.IIS?.Applications ?? new List<AppAgentsTypeIISApplicationsApplication>())
                            {
                                if (application.Path == app.Path && application.Site == app.Site)
                                {
                                    application.Security = app.Security;
                                    break;
                                }
                            }
                        }
                    }
                }

                if(downloaded.App_Agents.Standalone_Applications?.Standalone_ApplicationSpecified ?? false)
                {
                    foreach (AppAgentsTypeStandalone_ApplicationsStandalone_Application app in downloaded.App_Agents.Standalone_Applications.Standalone_Application)
                    {
                        app.Security = null;
                        foreach (AppAgentsTypeStandalone_ApplicationsStandalone_Application a in deployed.App_Agents?.Standalone_Applications?.Standalone_Application ?? new List<AppAgentsTypeStandalone_ApplicationsStandalone_Application>())
                        {
                            if (app.Executable == a.Executable)
                            {
                                app.Security = a.Security;
                                break;
                            }
                        }
                    }
                }

                if(downloaded.App_Agents.Windows_Services?.Windows_ServiceSpecified ?? false)
                {
                    foreach (AppAgentsTypeWindows_ServicesWindows_Service service in downloaded.App_Agents.Windows_Services?.Windows_Service)
                    {
                        service.Security = null;
                        foreach (AppAgentsTypeWindows_ServicesWindows_Service s in deployed.App_Agents?.Windows_Services?.Windows_Service ?? new List<AppAgentsTypeWindows_ServicesWindows_Service>())
                        {
                            if (service.Name == s.Name)
                            {
                                service.Security = s.Security;
                                break;
                            }
                        }
                    }
                }
            }

            // The deployed controller section, with its connection settings, is kept, and only the
            // application name settings come from the download.
            deployed.Controller.Application = downloaded.Controller.Application;
            deployed.Controller.Applications = downloaded.Controller.Applications;
            downloaded.Controller = deployed.Controller;
        }

        /// <summary>
        /// Pull new config from controller if available and apply it to local config file, keeping old file as last good config
        /// </summary>
        public static bool PullDeployerConfigFromController()
        {
            try
            {
                var deployedConfig = GetExistingConfig();

                if (deployedConfig == null)
                {
                    return false;
                }

                // Deployment disabled locally counts as success, not failure.
                if (!deployedConfig.Controller.Enable_Config_Deployment)
                {
                    return true;
                }

                // Built from the local file's controller settings, not from the coordinator's
                // shared communicator.
                var communicator = new ControllerConfiguration(deployedConfig.Controller).CreateHttpCommunicator();

                if (!ShouldPullDeployerConfigFromController(communicator))
                {
                    return true;
                }

                Log.Info("enable_config_deployment is set to true (default value). Checking " +
                         " controller for any assigned configuration templates to this machine.");

                AlviRelAgentType configType;
                try
                {
                    var config = communicator.DeployerSend<Com.Alvirel.Deployer.Api.Configuration>(GetUri(GetLatestConfigPath));
                    if (config == null || config.DotNetAgent==null|| config.DotNetAgent.Conf.Config == null)
                    {
                        return true;
                    }
                    // Drops any text before the first '<'; for "ab<x/>" the index is 2 and parsing
                    // starts at "<x/>". When '<' is first or missing, the whole string is parsed.
                    int firstIdxOfConfig = config.DotNetAgent.Conf.Config.IndexOf('<');
                    configType = ConfigurationLoader.LoadAgentConfiguration(
                        XmlReader.Create(new StringReader(
                            firstIdxOfConfig > 0 ? config.DotNetAgent.Conf.Config.Substring(firstIdxOfConfig, config.DotNetAgent.Conf.Config.Length - firstIdxOfConfig) : config.DotNetAgent.Conf.Config)));
                    // Both checks run before anything is written to disk, so a failure leaves the
                    // local file unchanged.
                    ConfigurationManager.ValidateController(configType.Controller);
                    ConfigurationManager.ValidateControllerApplications(configType);
                }
                catch (Exception e)
                {
                    LogError("Downloaded configuration is invalid, pre-existing configuration was not changed", e);
                    return false;
                }

                var loader = CoordinatorService.Instance.ConfManager.ConfigurationLoader;
                // The backup must succeed before saving, so a rejected save still leaves the last
                // good configuration on disk.
                if (!loader.BackupCurrentConfiguration())
                {
                    LogError("Unable to backup current configuration, aborting configuration deployment update");
                    return false;
                }

                // The controller section checked above is replaced here by the deployed one, apart
                // from its application names.
                SanitizeConfig(deployedConfig, configType);
                loader.SaveAgentConfiguration(configType);
                Log.Info("New configuration saved");
                // Lets the next failure be logged at Warn again.
                _lastUpdateFailed = false;
                return true;
            }
            catch (Exception e)
            {
                LogError("Failed to update current configuration with latest configuration from controller", e);
                return false;
            }
        }

        public static void RegisterDeployerToController()
        {
            var config = GetExistingConfig();
            if (config == null || !config.Controller.Enable_Config_Deployment)
            {
                return;
            }

            var communicator = new ControllerConfiguration(config.Controller).CreateHttpCommunicator();
            try
            {
                // Checks that the controller answers before registering; a failure here ends the
                // method without registering.
                communicator.DeployerSend<Timestamp>(GetUri(GetEnvLastUpdatePath));
            }
            catch (HttpCommunicatorException e)
            {
                Log.Warn(e, "Fail to register deployer");
                return;
            }

            Log.Info("Registering deployer to controller");
            var env = new EnvironmentIdentity
            {
                Name = DeployerName ?? string.Empty
            };
            try
            {
                // Sends the environment name as the request body.
                communicator.DeployerSend<Result>(GetUri(RegisterEnvPath), env);
            }
            catch (HttpCommunicatorException e)
            {
                Log.Warn(e, "Fail to register deployer");
            }
        }

        private static AlviRelAgentType GetExistingConfig()
        {
            AlviRelAgentType deployedConfig;
            try
            {
                // The file must load and its controller section must pass validation; otherwise
                // null is returned and the caller stops.
                deployedConfig = CoordinatorService.Instance.ConfManager.ConfigurationLoader.LoadAgentConfiguration();
                ConfigurationManager.ValidateController(deployedConfig.Controller);
            }
            catch (Exception e)
            {
                LogError("Local configuration is invalid, unable to check for new configuration on controller", e);
                return null;
            }

            return deployedConfig;
        }

        private static void LogError(string msg, Exception ex = null)
        {
            LastErrorMsg = msg;
            // With -1 stored, the next ShouldPullDeployerConfigFromController call sees a changed
            // timestamp and a new pull is tried.
            _lastConfigUpdateTime = -1;
            if (!_lastUpdateFailed)
            {
                if (ex != null)
                    Log.Warn(ex, msg);
                else
                    Log.Warn(msg);
                _lastUpdateFailed = true;
            }
            else
            {
                if (ex != null)
                    Log.Trace(ex, msg);
                else
                    Log.Trace(msg);
            }
        }

        private static Uri GetUri(string pathTemplate)
        {
            // With the machine name HOST1 and the update-time template, this gives the relative
            // URI "/controller/rest/v1/deployer/environment/HOST1/update-time".
            return new Uri("/" + string.Format(pathTemplate, DeployerName), UriKind.Relative);
        }
    }
}
