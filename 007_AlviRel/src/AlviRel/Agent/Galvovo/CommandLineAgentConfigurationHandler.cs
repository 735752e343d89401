/*
 * Runs the agent's command-line configuration. It chooses among three paths: apply a setup file
 * given with -c (old or new schema), migrate old configuration when the registry says an upgrade
 * is needed, or do neither. After that it can delete old configuration, apply credential flags and
 * restart the coordinator service. The view model passed to the constructor is shared by every
 * step and collects results in its CompletionTracker. The private helpers serve only the
 * old-schema setup-file path and read the configuration stored in _agentConfiguration.
 */
using System;
using System.Collections.Generic;
using AlviRel.Agent.Conf;
using AlviRel.Agent.Conf.Types;
using AlviRel.Agent.Galvovo.ConfigurationFileHandling;
using AlviRel.Agent.Galvovo.IIS;
using AlviRel.Agent.Galvovo.Model;
using AlviRel.Agent.Galvovo.Model.IIS;
using AlviRel.Agent.Galvovo.Registry;
using AlviRel.Agent.Galvovo.ViewModel;
using AlviRel.Infrastructure.Common;
using AlviRel.Infrastructure.Common.Collections;
using AlviRel.Infrastructure.Common.Logging;
using AlviRel.Infrastructure.Windows;
using AlviRel.Infrastructure.Windows.Authentication;
using AlviRel.Infrastructure.Windows.IO;
using AlviRel.Properties;

namespace AlviRel.Agent.Galvovo
{
    /// <summary>
    /// Holds the state for a single command-line configuration run. The setup-file helpers depend
    /// on fields that ExecuteCommandLineBasedConfiguration fills in earlier in the same run.
    /// </summary>
    public class CommandLineAgentConfigurationHandler
    {
        [NonSerialized] private static Logger _logger;

        /// <summary>
        /// The logger is created on first use and then shared by all instances of the handler.
        /// </summary>
        private static Logger Logger => _logger ?? (_logger = new Logger("AlviRel.Galvovo.AgentConfiguration", "CommandLineConfiguration"));

        /// <summary>
        /// Service restarted at the end of a run so the coordinator reads the configuration files
        /// again.
        /// </summary>
        public const string CoordinatorServiceName = "AlviRel.Agent.Coordinator_service";

        private readonly AgentConfigurationViewModel _agentConfigurationViewModel;
        /// <summary>
        /// Set only when a -c setup file path is present. Holds the manager for that file for the
        /// rest of the run.
        /// </summary>
        private SetupConfigurationManager _setupConfigurationManager;
        /// <summary>
        /// Filled by CreateAgentConfigurationFromSetupConfigurationFile on the old-schema path. The
        /// account, application and tier helpers read it afterwards.
        /// </summary>
        private AgentConfiguration _agentConfiguration;
        private ConfigurationLoader _configurationLoader;

        /// <summary>
        /// The loader is stored as given without a check, but a null view model throws an
        /// ArgumentException.
        /// </summary>
        public CommandLineAgentConfigurationHandler(ConfigurationLoader loader, AgentConfigurationViewModel agentConfigurationViewModel)
        {
            this._configurationLoader = loader;
            this._agentConfigurationViewModel = agentConfigurationViewModel;
            if (agentConfigurationViewModel == null)
            {
                throw new ArgumentException(Resources.Exception_ArgumentNotValid);
            }
        }

        /// <summary>
        /// Returns true when the arguments are non-empty and either -c is followed by a value or
        /// -CommandLine appears, compared without regard to case. For example, {"-c"} alone gives
        /// false because no path follows it, while {"-commandline"} gives true.
        /// </summary>
        public static bool IsProvidingValidArgumentsForCommandLineExecution(string[] args)
        {
            return args != null && args.Length > 0 &&
                   (CommandLineArgumentHandler.IsSetupFilePathIncluded(args, CommandLineArgumentHandler.SetupFilePathIdentifier) ||
                    CommandLineArgumentHandler.HasArgument(args, CommandLineArgumentHandler.CommandLineModeIdentifier));
        }

        /// <summary>
        /// Returns false only when a migration was attempted and failed, and true otherwise. Any
        /// exception is recorded in the CompletionTracker, logged and rethrown. The finally block
        /// writes the log footer and flushes the log on every exit, including the early return.
        /// </summary>
        public bool ExecuteCommandLineBasedConfiguration(string[] args)
        {
            try
            {
                // The view model is initialised from the arguments and its configuration file
                // before any branch below reads it.
                this._agentConfigurationViewModel.Initialize(args);
                this._agentConfigurationViewModel.InitializeConfigurationFile();

                // Remove 3rd party profilers 
                if (!(bool)this._agentConfigurationViewModel.CheckFor3rdPartyProfilers())
                {
                    Logger.LogWarning(LoggingResources.ResourceManager, "CommandLineAgentConfigurationHandler_ClearThirdParty");
                    this._agentConfigurationViewModel.RemoveAllThirdPartyProfilerSettings();
                }

                // Set to true after either setup-file path, so the coordinator restarts even if
                // IsValidConfigXml would reject the saved configuration.
                bool forceConfigRestart = false;

                // Only one of the setup-file and upgrade branches runs. A -c path with a value
                // takes priority over the registry upgrade check.
                if (CommandLineArgumentHandler.IsSetupFilePathIncluded(args, CommandLineArgumentHandler.SetupFilePathIdentifier))
                {
                    // Extract values from the setup file - backcompat support for 4.4 and earlier
                    string setupFilePath = CommandLineArgumentHandler.ExtractSetupFilePath(args, CommandLineArgumentHandler.SetupFilePathIdentifier);
                    this._setupConfigurationManager = new SetupConfigurationManager(this._configurationLoader, setupFilePath);

                    if (this._setupConfigurationManager.IsUsingOldSchema)
                    {
                        // The order of the old-schema steps matters. The configuration must be
                        // read and handed to the view model before applications and accounts are
                        // added from it, the log folder must exist before access is granted, and
                        // communication is tested before it is saved.
                        this.CreateAgentConfigurationFromSetupConfigurationFile();
                        this.AssignAgentConfigurationToViewModel();
                        this.UpdateApplicationsFromCommandLineAgentConfiguration();
                        this.AddAccountsFromSetupFile();
                        this._agentConfigurationViewModel.CreateLogFileFolder();
                        this._agentConfigurationViewModel.GrantAccessToAccounts();
                        this._agentConfigurationViewModel.TestControllerCommunication();
                        this._agentConfigurationViewModel.SaveControllerCommunicationConfiguration();
                        this.ConfigureControllerApplications();

                        // Write config before adding service to IIS - bootstrapping needs to be enabled for all site/apps
                        this._agentConfigurationViewModel.UpdateLogConfig();
                    }
                    else
                    {
                        Logger.LogInformation(LoggingResources.ResourceManager, "SetupConfigurationReader_ReadingConfigurationFromFile");

                        // The new schema is handled without the view model. The log folder, the
                        // accounts and the agent configuration are all read from the setup file
                        // before anything is written.
                        string extractedLogFileFolder = _setupConfigurationManager.GetLogFileDirectory();
                        NameSearchableItemList<Account> extractedAccounts = _setupConfigurationManager.GetAccountsNeedingLogDirectoryAccess();
                        AlviRelAgentType config = this._setupConfigurationManager.ReadAgentConfigurationFromSetupFile();

                        Logger.LogInformation(LoggingResources.ResourceManager, "SetupConfigurationReader_ReadConfigurationFromFile");

                        Logger.LogInformation(LoggingResources.ResourceManager, "AgentConfigurationViewModel_GrantingAccessToAccounts");

                        // Creates the log folder first, then grants access to the accounts taken
                        // from the setup file.
                        var logDirHandler = new LogDirectoryAccessHandler();
                        logDirHandler.CreateLogFileFolder(extractedLogFileFolder);
                        logDirHandler.Accounts.Add(extractedAccounts);
                        logDirHandler.GrantAccessToAccounts(extractedLogFileFolder);

                        Logger.LogInformation(LoggingResources.ResourceManager, "AgentConfigurationViewModel_GrantedAccessToAccounts");

                        Logger.LogInformation(LoggingResources.ResourceManager, "CommandLineAgentConfigurationHandler_SavingAgentConfiguration");
                        _setupConfigurationManager.SaveAgentConfiguration(config);
                        Logger.LogInformation(LoggingResources.ResourceManager, "CommandLineAgentConfigurationHandler_SavedAgentConfiguration");

                        // Check for the express configure --> we want to update the setup file with our newly added configuration (includes our new controllerApplication --> copy the ControllerApplication into the setup file)
                        string saveSetupFilePath = CommandLineArgumentHandler.ExtractSetupFilePath(args, CommandLineArgumentHandler.SaveSetupFilePathIdentifier);
                        if (!string.IsNullOrEmpty(saveSetupFilePath))
                        {
                            Logger.LogInformation(LoggingResources.ResourceManager, "SetupConfigurationReader_WrittingConfigurationFromFile");
                            // The agent configuration written here is loaded from the loader after
                            // the save above, together with the folder and accounts taken from the
                            // original setup file.
                            SetupConfigurationManager.WriteConfigurationToSetupFile(extractedLogFileFolder, extractedAccounts, _configurationLoader.LoadAgentConfigurationAsXmlNode(), saveSetupFilePath);
                            Logger.LogInformation(LoggingResources.ResourceManager, "SetupConfigurationReader_WroteConfigurationFromFile");
                        }

                        LogConfigurationFileManager.UpdateLogConfig(extractedLogFileFolder);
                    }

                    forceConfigRestart = true;
                }
                // The -CommandLine parameter will take care of upgrading the config files.
                // For normal service startup (without -CommandLine), we'll only upgrade config files if we haven't completed the process already.
                else if (WindowsRegistryConfigurationHandling.NeedConfigUpgrade())
                {
                    // If we can detect an XML config file, we're good, no need to upgrade settings.
                    if (_configurationLoader.AgentConfigurationExists())
                    {
                        // An existing XML configuration means no migration is needed, and the
                        // status is recorded so that later runs skip this branch.
                        WindowsRegistryConfigurationHandling.SetConfigUpgradeStatus(WindowsRegistryConfigurationHandling.ConfigUpgradeStatus.CompleteWithNoUpgrade);
                    }
                    else
                    {
                        var migratedApps = new List<string>();
                        // migratedApps is filled by reference with the applications that were
                        // migrated. -NoMigration is passed through as the suppress flag.
                        ExtendedOperationResult migrationResult = AppConfigManager.UpgradeConfiguration(_configurationLoader, _agentConfigurationViewModel.IISItemModel, ref migratedApps, CommandLineArgumentHandler.HasArgument(args, CommandLineArgumentHandler.SuppressUpgradeIdentifier));

                        // There are three outcomes. If apps were migrated and the migration
                        // succeeded, old configuration is cleaned and the status becomes
                        // SuccessWithDelete or Complete, or Failed if cleaning fails. If no apps
                        // were migrated, the status becomes Complete. If apps were migrated and
                        // the migration failed, no status is written.
                        if (migratedApps.Count > 0 && migrationResult.Success)
                        {
                            bool deleteOldConfig = CommandLineArgumentHandler.HasArgument(args, CommandLineArgumentHandler.DeleteOldConfigIdentifier);

                            // after the config has been upgraded, remove all traces
                            migrationResult.AddResult(AppConfigManager.CleanOldConfig(migratedApps, deleteOldConfig));
                            if (migrationResult.Success)
                            {
                                WindowsRegistryConfigurationHandling.SetConfigUpgradeStatus(
                                    deleteOldConfig
                                    ? WindowsRegistryConfigurationHandling.ConfigUpgradeStatus.SuccessWithDelete
                                    : WindowsRegistryConfigurationHandling.ConfigUpgradeStatus.Complete
                                    );
                            }
                            else
                            {
                                WindowsRegistryConfigurationHandling.SetConfigUpgradeStatus(WindowsRegistryConfigurationHandling.ConfigUpgradeStatus.Failed);
                            }
                        }
                        else if (migratedApps.Count == 0)
                        {
                            WindowsRegistryConfigurationHandling.SetConfigUpgradeStatus(WindowsRegistryConfigurationHandling.ConfigUpgradeStatus.Complete);
                        }

                        // Each message is logged at its own level, and any type other than Warning
                        // or Error is logged as information.
                        foreach (OperationResultMessage msg in migrationResult.Messages)
                        {
                            if (msg.Type == OperationResultMessageType.Warning)
                            {
                                Logger.LogWarning(msg.Text);
                            }
                            else if (msg.Type == OperationResultMessageType.Error)
                            {
                                Logger.LogError(msg.Text);
                            }
                            else
                            {
                                Logger.LogInformation(msg.Text);
                            }

                        }

                        this._agentConfigurationViewModel.CompletionTracker.AddResult(migrationResult);

                        // User needs to rerun commandline utility after the upgrade to generate the XML config
                        if (!migrationResult.Success)
                        {
                            // The remaining steps, including the -DeleteOldConfig cleanup and the
                            // coordinator restart, are skipped. The finally block still runs.
                            return false;
                        }
                    }

                }

                // if -DeleteOldConfig IS an option - explicitly delete all old traces  
                if (CommandLineArgumentHandler.HasArgument(args, CommandLineArgumentHandler.DeleteOldConfigIdentifier))
                {
                    AppConfigManager.CleanOldConfig(AppConfigManager.FindOldConfigs(this._agentConfigurationViewModel.IISItemModel), true);
                }

                // -NoMigration skips the credential changes and the coordinator restart entirely.
                if (!CommandLineArgumentHandler.HasArgument(args, CommandLineArgumentHandler.SuppressUpgradeIdentifier))
                {
                    // Loaded from the loader so it includes anything saved earlier in this run.
                    // Nothing happens when it has no Controller section.
                    AlviRelAgentType config = _configurationLoader.LoadAgentConfiguration();

                    if (config != null && config.Controller != null)
                    {
                        // Check if command line contains -SecuredCredentials parameter to ensure we flip the secure credential flag in the config file
                        if (CommandLineArgumentHandler.HasArgument(args, CommandLineArgumentHandler.SecuredCredentialsIdentifier))
                        {
                            // Both SecureSpecified and Secure are set to true before the
                            // configuration is saved.
                            config.Controller.SecureSpecified = true;
                            config.Controller.Secure = true;
                            _configurationLoader.SaveAgentConfiguration(config);
                        }
                        // Check if command line contains -controllerAccessKey parameter, which we will use to populate the controller password into the config file
                        else if (CommandLineArgumentHandler.HasArgument(args, CommandLineArgumentHandler.ControllerPasswordIdentifier))
                        {
                            // An Account is created when it is missing, so the password has
                            // somewhere to go.
                            if (config.Controller.Account == null)
                            {
                                config.Controller.Account = new ControllerTypeAccount();
                            }
                            // When no value follows the flag, ExtractControllerPassword returns an
                            // empty string, and that empty password is saved.
                            config.Controller.Account.Password = CommandLineArgumentHandler.ExtractControllerPassword(args, CommandLineArgumentHandler.ControllerPasswordIdentifier);
                            _configurationLoader.SaveAgentConfiguration(config);
                        }
                        // Restarts when a setup file was applied, or when the loaded configuration
                        // has a host and a named application.
                        if (forceConfigRestart || IsValidConfigXml(config))
                        {
                            // We need to restart coordinator service so that it picks up the new configuration file changes
                            WindowsServiceUtils.RestartService(CoordinatorServiceName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this._agentConfigurationViewModel.CompletionTracker.AddError(ex.Message);
                Logger.LogError(LoggingResources.ResourceManager, "CommandLineAgentConfigurationHandler_ExecuteCommandLineBasedConfigurationFailed");
                Logger.LogException(ex);
                throw;
            }
            finally
            {
                this._agentConfigurationViewModel.WriteLogFooter();

                Logger.Flush();
            }

            return true;
        }

        /// <summary>
        /// Adds every account from the setup-file configuration through the view model and merges
        /// the results. When no configuration was read, the result carries an error message
        /// instead. Either result goes to the CompletionTracker and is logged.
        /// </summary>
        private ExtendedOperationResult AddAccountsFromSetupFile()
        {
            Logger.LogInformation(LoggingResources.ResourceManager, "CommandLineAgentConfigurationHandler_AddingAccountsFromSetupFile");

            ExtendedOperationResult result = new ExtendedOperationResult();
            if (this._agentConfiguration != null)
            {
                foreach (Account account in this._agentConfiguration.Accounts)
                {
                    OperationResult accountResult = this._agentConfigurationViewModel.AddAccount(account);
                    result.AddResult(accountResult);
                }
            }
            else
            {
                result = new ExtendedOperationResult(Resources.AgentConfigurationViewModel_AddAccountsFromSetupFileAgentConfigurationNotFound);
            }

            this._agentConfigurationViewModel.CompletionTracker.AddResult(result);

            Logger.LogInformation(LoggingResources.ResourceManager, "CommandLineAgentConfigurationHandler_AddedAccountsFromSetupFile", result.ToString());
            return result;
        }

        private void CreateAgentConfigurationFromSetupConfigurationFile()
        {
            // A null read records an error in the tracker but does not stop the run. The later
            // helpers read this field as it stands.
            this._agentConfiguration = this._setupConfigurationManager.ReadConfigurationFromFile();
            if (this._agentConfiguration != null)
            {
                this._agentConfigurationViewModel.CompletionTracker.AddSuccess();
            }
            else
            {
                this._agentConfigurationViewModel.CompletionTracker.AddError();
            }
        }

        private void AssignAgentConfigurationToViewModel()
        {
            // The view model receives the same configuration object that the helpers here keep
            // using.
            this._agentConfigurationViewModel.AgentConfiguration = this._agentConfiguration;
        }

        /// <summary>
        /// Reads the IIS model first, then updates IIS items for every application of every tier of
        /// every controller application.
        /// </summary>
        private void UpdateApplicationsFromCommandLineAgentConfiguration()
        {
            Logger.LogInformation(LoggingResources.ResourceManager, "CommandLineAgentConfigurationHandler_UpdatingControllerApplications");

            this.InitializeIISItemModel();
            foreach (ControllerApplication controllerApplication in this._agentConfiguration.ControllerApplications)
            {
                this.UpdateTiersOffControllerApplication(controllerApplication);
            }

            Logger.LogInformation(LoggingResources.ResourceManager, "CommandLineAgentConfigurationHandler_UpdatedControllerApplications");
        }

        private void InitializeIISItemModel()
        {
            // ReSharper disable once UnusedVariable
            IISItemModel iisItemModel = this._agentConfigurationViewModel.IISItemModel;
        }

        private void UpdateTiersOffControllerApplication(ControllerApplication controllerApplication)
        {
            Logger.LogInformation(LoggingResources.ResourceManager, "CommandLineAgentConfigurationHandler_UpdatingControllerApplicationTiers", controllerApplication.Name);

            foreach (Tier tier in controllerApplication.Tiers)
            {
                this.UpdateApplicationsForTier(controllerApplication.Name, tier);
            }

            Logger.LogInformation(LoggingResources.ResourceManager, "CommandLineAgentConfigurationHandler_UpdatedControllerApplicationTiers", controllerApplication.Name);
        }

        /// <summary>
        /// Updates the IIS item for each application in the tier under the controller application's
        /// name, and merges the per-application results into the returned result.
        /// </summary>
        private ExtendedOperationResult UpdateApplicationsForTier(string controllerApplicationName, Tier tier)
        {
            Logger.LogInformation(LoggingResources.ResourceManager, "AgentConfigurationViewModel_UpdatingTierApplications", tier.Name);

            ExtendedOperationResult result = new ExtendedOperationResult();
            foreach (Application application in tier.Applications)
            {
                result.AddResult(this._agentConfigurationViewModel.UpdateIISItem(controllerApplicationName, tier, application));
            }

            Logger.LogInformation(LoggingResources.ResourceManager, "AgentConfigurationViewModel_UpdatedTierOfApplication", tier.Name);

            return result;
        }

        private void ConfigureControllerApplications()
        {
            Logger.LogInformation(LoggingResources.ResourceManager, "CommandLineAgentConfigurationHandler_ConfiguringControllerApplications");

            ExtendedOperationResult result = new ExtendedOperationResult();

            // Only a single controller application is supported.
            if (this._agentConfiguration.ControllerApplications != null && this._agentConfiguration.ControllerApplications.Count > 0)
            {
                result.AddResult(this.ConfigureControllerApplication(this._agentConfiguration.ControllerApplications[0]));
            }

            Logger.LogInformation(LoggingResources.ResourceManager, "CommandLineAgentConfigurationHandler_ConfiguredControllerApplications");
        }

        private ExtendedOperationResult ConfigureControllerApplication(ControllerApplication controllerApplication)
        {
            Logger.LogInformation(LoggingResources.ResourceManager, "CommandLineAgentConfigurationHandler_ConfiguringControllerApplication", controllerApplication.Name);

            // ApplicationName is set first so that the update which follows runs with this
            // application's name.
            this._agentConfigurationViewModel.ApplicationName = controllerApplication.Name;
            ExtendedOperationResult controllerApplicationConfiguringResult = this._agentConfigurationViewModel.UpdateApplicationConfiguration(false);

            Logger.LogInformation(LoggingResources.ResourceManager, "CommandLineAgentConfigurationHandler_ConfiguredControllerApplication", controllerApplication.Name);
            return controllerApplicationConfiguringResult;
        }

        /* This will check if at least one valid application section exists in the config.
         * We will need to restart the coordinator service only in this case.
         */
        private bool IsValidConfigXml(AlviRelAgentType config)
        {
            if (config == null || config.Controller == null || String.IsNullOrEmpty(config.Controller.Host))
            {
                return false;
            }
            if (config.Controller.Application != null)
            {
                return !String.IsNullOrEmpty(config.Controller.Application.Name);
            }
            else if (config.Controller.ApplicationsSpecified && config.Controller.Applications.Count > 0)
            {
                return !String.IsNullOrEmpty(config.Controller.Applications[0].Name);
            }
            return false;

        }
    }
}
