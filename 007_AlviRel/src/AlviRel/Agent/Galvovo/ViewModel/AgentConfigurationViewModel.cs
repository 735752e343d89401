/*
 * Holds the state for configuring an agent and applies it while IIS and the coordinator service
 * are stopped. That state covers the controller connection settings, the selected controller
 * application and its tiers, a tree of IIS sites and applications with their tier assignments, and
 * the accounts to be granted access to the log directory. A caller constructs the class and calls
 * Initialize with the command-line arguments. It then calls LoadConfigurationFile or
 * InitializeConfigurationFile so the controller settings from the file are copied into
 * AgentConfiguration. Tiers meet in one list from three sources: the controller's list for the
 * selected application, tiers found on IIS items while the tree is built, and tiers the caller
 * adds. Many operations record their result in CompletionTracker, which WriteLogFooter summarizes
 * as warnings, errors and counts.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using AlviRel.Agent.Conf;
using AlviRel.Agent.Conf.Types;
using AlviRel.Agent.Galvovo.ConfigurationFileHandling;
using AlviRel.Agent.Galvovo.ControllerCommunication;
using AlviRel.Agent.Galvovo.IIS;
using AlviRel.Agent.Galvovo.Model;
using AlviRel.Agent.Galvovo.Model.IIS;
using AlviRel.Agent.Galvovo.Registry;
using AlviRel.Infrastructure.Common;
using AlviRel.Infrastructure.Common.Collections;
using AlviRel.Infrastructure.Common.Logging;
using AlviRel.Infrastructure.Common.Status;
using AlviRel.Infrastructure.Windows;
using AlviRel.Infrastructure.Windows.Authentication;
using AlviRel.Infrastructure.Windows.IO;
using AlviRel.Properties;
using AlviRel.Agent.Galvovo.Model.IIS.IIS6;

namespace AlviRel.Agent.Galvovo.ViewModel
{
    public class AgentConfigurationViewModel : IDisposable
    {
        #region Constants

        /// <summary>
        /// Process names checked by IsAzure; a running process with either name makes that property
        /// true.
        /// </summary>
        private const string AzureWaAppAgent = "WaAppAgent";
        private const string AzureWaBS = "WaHostBootstrapper";
        /// <summary>
        /// Marks a site's root application; GetRootIISItem takes the first application whose Path
        /// equals exactly this, so entries such as "/app" or an empty path are passed over.
        /// </summary>
        private const string RootPath = "/";
        /// <summary>
        /// Default limit for the AddNodes recursion: an item's children are walked only while its
        /// DepthOfNode is below this value.
        /// </summary>
        private const uint DefaultIISModelTraversingDeepth = 2;

        #endregion

        #region Class variables


        /// <summary>
        /// Created on first use through the Logger property and shared by every instance.
        /// </summary>
        private static Logger _logger;
        private readonly LogDirectoryAccessHandler _logDirectoryAccessHandler;
        /// <summary>
        /// Maps an IIS item name to its item for the lookup in UpdateIISItem(string, Tier,
        /// Application). It is filled while the tree is built, with site roots under unique names
        /// and items added directly below a root, and cleared on each LoadIISItemModel.
        /// </summary>
        private readonly Dictionary<string, IISItem> _iisApplicationNameToItemDictionary;
        /// <summary>
        /// Tiers found on IIS items, grouped by the item's ADApp; AddConfigurationBasedTiers merges
        /// the group for the current ApplicationName into _tiers. It is not cleared when the IIS
        /// model is rebuilt.
        /// </summary>
        private readonly Dictionary<string, NameSearchableItemList<Tier>> _applicationNameToConfigurationBasedTiers;
        /// <summary>
        /// For IIS version 7 sites, the position of the root "/" application within the site's
        /// application list. GetRootIISItem records it so that AddNodes skips that same entry when
        /// it walks the list as the root's children.
        /// </summary>
        private readonly Dictionary<string, int> _siteNameToExcludedIndexDictionary;
        private readonly IIIsManager _iisManager;
        private readonly WindowsRegistryConfigurationHandling _windowsRegistryConfigurationHandling;
        private readonly string _viewModelClientTypeName;
        /// <summary>
        /// Lock object guarding the one-time fill of the default accounts in
        /// AccountsNeedingLogDirectoryAccess.
        /// </summary>
        private readonly object _accountsNeedingLogDirectoryAccessSemaphore = new object();
        private NameSearchableItemList<Tier> _tiers;
        private AgentConfiguration _agentConfiguration;
        private string _applicationName;
        private string _saveSetupConfigurationFilePath;
        /// <summary>
        /// Records whether LogDirectoryAccessHandlerPropertyChanged is subscribed, so attaching and
        /// detaching each take effect at most once in turn.
        /// </summary>
        private EventHandlersAttachStatus logFileDirectoryPermissionHandlerEventHandlersAttachStatus;
        private IISItemModel _iisItemModel;
        /// <summary>
        /// Application names last fetched from the controller by GetApplicationList; null until
        /// then, which makes UpdateTierList skip the controller's tiers.
        /// </summary>
        private IList<string> _controlerApplicationNames;
        /// <summary>
        /// Current depth limit for AddNodes; changing it through IISModelTraversingDeepth discards
        /// the built model.
        /// </summary>
        private uint _iisModelTraversingDeepth;
        private bool _areDefaultAccountsInitialized;
        /// <summary>
        /// Source of the stored agent configuration; it is also reread as XML when the setup file
        /// is written.
        /// </summary>
        private ConfigurationLoader _configurationLoader;

        /// <summary>
        /// Creates the shared logger lazily on first access; every logging call in the class goes
        /// through this property.
        /// </summary>
        private static Logger Logger
        {
            get
            {
                if (_logger == null)
                {
                    _logger = new Logger("AlviRel.Galvovo.AgentConfiguration", "AgentConfiguration");
                }
                return _logger;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Sets up empty collections and helpers only; no configuration is read until Initialize
        /// runs. A null client type name becomes an empty string, which appears in the log header
        /// and footer.
        /// </summary>
        public AgentConfigurationViewModel(ConfigurationLoader loader, string viewModelClientTypeTypeName)
        {
            _configurationLoader = loader;
            _siteNameToExcludedIndexDictionary = new Dictionary<string, int>();
            _viewModelClientTypeName = viewModelClientTypeTypeName ?? string.Empty;
            // All IIS access goes through the shared IISManager instance.
            _iisManager = IISManager.Instance;
            _windowsRegistryConfigurationHandling = new WindowsRegistryConfigurationHandling();
            CompletionTracker = new CompletionTracker();
            _applicationNameToConfigurationBasedTiers = new Dictionary<string,NameSearchableItemList<Tier>>();
            _iisApplicationNameToItemDictionary = new Dictionary<string,IISItem>();
            _tiers = new NameSearchableItemList<Tier>((int)NameSearchableItemList<Tier>.InitialCapacities.Four);
            _logDirectoryAccessHandler = new LogDirectoryAccessHandler();
            _iisModelTraversingDeepth = DefaultIISModelTraversingDeepth;
            _areDefaultAccountsInitialized = false;
        }

        #endregion

        #region Standard system event handlers

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Collects the results of tracked operations for the whole session; WriteLogFooter reads
        /// its warnings, errors and counters.
        /// </summary>
        public CompletionTracker CompletionTracker { get; private set; }

        /// <summary>
        /// Null after Initialize until LoadConfigurationFile or InitializeConfigurationFile sets
        /// it. It is passed to AppConfigManager when IIS items are built and when the configuration
        /// is applied.
        /// </summary>
        public AlviRelAgentType ConfigurationFile { get; private set; }

        public ConfigurationLoader ConfigurationLoader
        {
            get
            {
                return _configurationLoader;
            }
        }

        /// <summary>
        /// The getter reads straight from _agentConfiguration, so it relies on Initialize or the
        /// AgentConfiguration setter having run. The setter does nothing while no configuration is
        /// set and raises a change only for a different value.
        /// </summary>
        public string LogDirectoryPath
        {
            get { return _agentConfiguration.LogFileDirectory; }

            set
            {
                if ((_agentConfiguration != null) && (_agentConfiguration.LogFileDirectory != value))
                {
                    _agentConfiguration.LogFileDirectory = value;
                    OnPropertyChanged("LogDirectoryPath");
                }
            }
        }

        /// <summary>
        /// The first read fills the handler with the standard system accounts, adds the IIS
        /// application pool accounts when IIS is detected, and subscribes to the handler's changes.
        /// The lock keeps two concurrent first reads from filling it twice; later reads just return
        /// the handler's list.
        /// </summary>
        public IList<Account> AccountsNeedingLogDirectoryAccess
        {
            get
            {
                lock (_accountsNeedingLogDirectoryAccessSemaphore)
                {
                    if (!_areDefaultAccountsInitialized)
                    {
                        InitializeAccountsNeedingLogDirectoryPermission();
                        _areDefaultAccountsInitialized = true;
                    }
                }
                return _logDirectoryAccessHandler.Accounts;
            }
        }

        public bool DeploymentConfigurationSpecified { get; set; }

        /// <summary>
        /// The selected controller application. AddTier adds only tiers whose controller
        /// application equals this value, and UpdateTierList uses it to pick both controller and
        /// configuration tiers.
        /// </summary>
        public string ApplicationName
        {
            get
            {
                return _applicationName;
            }
            set
            {
                if (_applicationName != value)
                {
                    _applicationName = value;
                    OnPropertyChanged("ApplicationName");
                }
            }
        }

        public bool IsApplicationNewlyCreated { get; set; }

        public AgentConfiguration AgentConfiguration
        {
            get
            {
                return _agentConfiguration;
            }

            set
            {
                if (_agentConfiguration != value)
                {
                    _agentConfiguration = value;
                    OnPropertyChanged("AgentConfiguration");
                }
            }
        }

        /// <summary>
        /// Tiers offered for the selected application; the setter raises Tiers only when a
        /// different list instance is assigned.
        /// </summary>
        public NameSearchableItemList<Tier> Tiers
        {
            get
            {
                return _tiers;
            }
            set
            {
                if (_tiers != value)
                {
                    _tiers = value;
                    OnPropertyChanged("Tiers");
                }
            }
        }

        /// <summary>
        /// Built on the first read when IIS is detected, and null otherwise. ForceIISModelUpdate
        /// resets it so the next read rebuilds the whole tree.
        /// </summary>
        public IISItemModel IISItemModel
        {
            get
            {
                if (_iisItemModel == null && IsRequiredIISInstalled)
                {
                    LoadIISItemModel();
                }
                return _iisItemModel;
            }
        }

        /// <summary>
        /// Evaluated on every read by listing running processes; true when a process named
        /// WaAppAgent or WaHostBootstrapper exists.
        /// </summary>
        public bool IsAzure
        {
            get
            {
                return (Process.GetProcessesByName(AzureWaAppAgent).Length > 0 || Process.GetProcessesByName(AzureWaBS).Length > 0);
            }
        }

        /// <summary>
        /// Set by Initialize; false only when the command line contains -ADService_DisableEUM.
        /// </summary>
        public bool IsEndUserMonitoringEnabled { get; private set; }

        /// <summary>
        /// This property is responsible updating IISItemModel. The model displays all the IIS applications and enables tier management of application when user select it.
        /// </summary>
        public uint IISModelTraversingDeepth
        {
            get
            {
                return _iisModelTraversingDeepth;
            }

            // A different value drops the built model and raises IISItemModel, so the tree is
            // rebuilt at the new depth on its next read; assigning the same value does nothing.
            set
            {
                if (_iisModelTraversingDeepth != value)
                {
                    _iisModelTraversingDeepth = value;
                    ForceIISModelUpdate(value);
                }
            }
        }

        /// <summary>
        /// Reads the IIS manager's detection flag, which gates building the IIS tree, adding IIS
        /// accounts, and stopping and starting IIS.
        /// </summary>
        public bool IsRequiredIISInstalled
        {
            get
            {
                return IISManager.IISDetected;
            }
        }

        /// <summary>
        /// Passed unchanged to AppConfigManager.ApplyConfiguration.
        /// </summary>
        public ConfigurationMode ConfigurationMode { get; set; }

        #endregion

        #region Public instance methods

        /// <summary>
        /// Must run before the other operations. It creates AgentConfiguration with port "8090" and
        /// every other field empty or false, writes the log header, and reads the EUM flag and the
        /// -s setup file path. It then maps the controller settings using whatever
        /// ConfigurationFile holds before that is reset to null, so a fresh instance gets no
        /// controller values here; they arrive with LoadConfigurationFile or
        /// InitializeConfigurationFile.
        /// </summary>
        public void Initialize(string[] commandLineAguments)
        {
            AgentConfiguration = new AgentConfiguration(string.Empty, "8090", string.Empty, string.Empty, false,String.Empty,String.Empty, false, false, false);
            WriteLogHeader();
            InitializeEndUserMonitoring(commandLineAguments);
            InitializeSavedSetupConfigurationPath(commandLineAguments);            
            InitializeControllerCommunicationConfiguration();
            ConfigurationFile = null;
        }

        /// <summary>
        /// Starts from an empty agent configuration rather than the stored one, then maps its
        /// controller section, if any, into AgentConfiguration.
        /// </summary>
        public void InitializeConfigurationFile()
        {
            ConfigurationFile = AppConfigManager.CreateEmptyConfig();
            InitializeControllerCommunicationConfiguration();
        }


        /// <summary>
        /// Loads the stored agent configuration and copies its controller host, port, SSL, TLS 1.2,
        /// account and proxy values into AgentConfiguration.
        /// </summary>
        public void LoadConfigurationFile()
        {
            ConfigurationFile = _configurationLoader.LoadAgentConfiguration();
            InitializeControllerCommunicationConfiguration();    
        }

        /// <summary>
        /// Merges the machine-wide registry checks with the Windows service environment check into
        /// one result and records it in CompletionTracker. Each part logs its own result as an
        /// error when it fails.
        /// </summary>
        public ExtendedOperationResult CheckFor3rdPartyProfilers()
        {
            ExtendedOperationResult operationResult = CheckForGlobal3rdPartyProfilers();
            operationResult.AddResult(CheckFor3rdPartyOverwrittenProfilers());
            CompletionTracker.AddResult(operationResult);
            return operationResult;
        }

        public ExtendedOperationResult RemoveAllThirdPartyProfilerSettings()
        {
            return _windowsRegistryConfigurationHandling.DisableAny3rdPartyProfiler();
        }

        /// <summary>
        /// Wraps the name in an Account. If that step or the add throws, the exception is logged
        /// and its message becomes the failed result instead of propagating; RemoveAccount(string)
        /// follows the same pattern.
        /// </summary>
        public OperationResult AddAccount(string accountName)
        {          
            OperationResult operationResult;
            try
            {
                Account accountToAdd = new Account(accountName);
                operationResult = AddAccount(accountToAdd);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                operationResult = new SimpleOperationResult(ex.Message);
            }
            return operationResult;
        }

        public OperationResult RemoveAccount(string accountName)
        {          
            OperationResult operationResult;
            try
            {
                Account accountToRemove = new Account(accountName);
                operationResult = RemoveAccount(accountToRemove);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                operationResult = new SimpleOperationResult(ex.Message);
            }
            return operationResult;
        }

        /// <summary>
        /// Passes false as the handler's second argument, the same value used when the IIS
        /// application pool identity account is added.
        /// </summary>
        public OperationResult AddAccount(Account account)
        {
            return _logDirectoryAccessHandler.AddAccount(account, false);
        }

        public OperationResult RemoveAccount(Account account)
        {
            return _logDirectoryAccessHandler.RemoveAccount(account);
        }
                
        /// <summary>
        /// Takes the directory stored in the log configuration file only when one is found; a null
        /// or empty read leaves LogDirectoryPath unchanged.
        /// </summary>
        public void UpdateLogFileDirectoryWithPrviouslyConfigured()
        {
            string logFileDirectoryPreviouslyConfigured = LogConfigurationFileManager.ReadLogDirectoryPathFromConfigurationFile();
            if (!string.IsNullOrEmpty(logFileDirectoryPreviouslyConfigured))
            {
                LogDirectoryPath = logFileDirectoryPreviouslyConfigured;
            }
        }

        public void CreateLogFileFolder()
        {
            _logDirectoryAccessHandler.CreateLogFileFolder(LogDirectoryPath);
        }

        /// <summary>
        /// Grants every account currently in the handler's list access to LogDirectoryPath, logs
        /// before and after, and records the result.
        /// </summary>
        public ExtendedOperationResult GrantAccessToAccounts()
        {
            Logger.LogInformation(LoggingResources.ResourceManager,
                                                              "AgentConfigurationViewModel_GrantingAccessToAccounts");
            ExtendedOperationResult extendedOperationResult = _logDirectoryAccessHandler.GrantAccessToAccounts(LogDirectoryPath);
            Logger.LogInformation(LoggingResources.ResourceManager,
                                                              "AgentConfigurationViewModel_GrantedAccessToAccounts");
            CompletionTracker.AddResult(extendedOperationResult);
            return extendedOperationResult;
        }

        public void UpdateLogConfig()
        {
            LogConfigurationFileManager.UpdateLogConfig(LogDirectoryPath);
        }

        /// <summary>
        /// Validates the settings locally and contacts the controller only when they pass; a failed
        /// validation is logged as an error. The result is tracked in both cases.
        /// </summary>
        public ExtendedOperationResult TestControllerCommunication()
        {
            Logger.LogInformation(LoggingResources.ResourceManager, "AgentConfigurationViewModel_TestingControllerCommunication");           
            ExtendedOperationResult extendedOperationResult = AgentConfiguration.IsValidConfigurationForCommunication();
            if (extendedOperationResult)
            {
                extendedOperationResult.AddResult(ControllerCommunicationManager.IsCommunicating(AgentConfiguration, true));        
            }
            else
            {
                Logger.LogError(Resources.ResourceManager, "AgentConfigurationViewModel_TestControllerCommunicationInvalidConfiguration", extendedOperationResult.ToString());
            }
            CompletionTracker.AddResult(extendedOperationResult);
            Logger.LogInformation(LoggingResources.ResourceManager, "AgentConfigurationViewModel_TestedControllerCommunication");
            return extendedOperationResult;
        }

        /// <summary>
        /// Stores the list in _controlerApplicationNames as well as returning it; UpdateTierList
        /// later uses the stored list to decide whether the controller knows ApplicationName.
        /// </summary>
        public OperationResult GetApplicationList(out IList<string> applications)
        {            
            var operationResult = ControllerCommunicationManager.GetApplicationList(AgentConfiguration, out _controlerApplicationNames, false);
            applications = _controlerApplicationNames;            
            return operationResult;
        }

        /// <summary>
        /// A null sequence yields a single failure result. Otherwise each tier goes through AddTier
        /// under the current ApplicationName, so names already present add warnings to the combined
        /// result.
        /// </summary>
        public ExtendedOperationResult AddTiers(IEnumerable<Tier> tiers)
        {
            ExtendedOperationResult extendedOperationResult;
            if (tiers == null)
            {
                extendedOperationResult = new ExtendedOperationResult(Resources.AppConfigManager_AddTiersMissingTiers);
            }
            else
            {
                extendedOperationResult = new ExtendedOperationResult();
                foreach (Tier tier in tiers)
                {
                    extendedOperationResult.AddResult(AddTier(tier));        
                }  
            }
            return extendedOperationResult;
        }

        public ExtendedOperationResult AddTier(Tier tier)
        {
            return AddTier(tier, _applicationName);
        }

        /// <summary>
        /// A tier not in the list gives an empty result and no change notification. A failed
        /// removal is raised as an exception, and that or any other exception is turned into an
        /// error naming the tier.
        /// </summary>
        public ExtendedOperationResult DeleteTier(Tier tier)
        {
            ExtendedOperationResult operationResult = new ExtendedOperationResult();
            try
            {
                if (_tiers.Contains(tier))
                {
                    if (!_tiers.Remove(tier))
                    {
                        throw new InvalidOperationException(Resources.AgentConfigurationViewModel_DeleteTierRemovingTierFailed);
                    }
                    OnPropertyChanged("Tiers");
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                operationResult.AddError(string.Format(Resources.AgentConfigurationViewModel_DeleteTierFailed, tier.Name,ex.Message));
            }
            return operationResult;
        }

        /// <summary>
        /// This method is responsible for updating last dropdown configuration(Tier) according to iisItemModel(used according to mode).
        /// </summary>
        public ExtendedOperationResult UpdateIISItem(string controllerApplicationName, Tier tier, Application application)
        {
            Logger.LogInformation(LoggingResources.ResourceManager, "AgentConfigurationViewModel_UpdatingTierApplications", tier.Name);
            
            ExtendedOperationResult operationResult;

            IISItem iisItem;
            // Only items registered while the tree was built can be found: site roots and items
            // added directly below a root. Any other name gives a failure result naming the
            // application.
            if (_iisApplicationNameToItemDictionary.TryGetValue(application.Name, out iisItem))
            {
                // Copies the application's EUM flag onto the item before the tier is assigned.
                UpdateIISItemWithApplicationValues(iisItem, application);

                operationResult = UpdateIISItem(controllerApplicationName, tier, iisItem);
            }
            else
            {
                operationResult = new ExtendedOperationResult(string.Format(Resources.AgentConfigurationViewModel_UpdateTierAtIISItemNoItemWithNameFound, application.Name));
            }
            if (operationResult)
            {
                Logger.LogInformation(LoggingResources.ResourceManager, "AgentConfigurationViewModel_UpdateTierOfApplicationSucceeded", tier.Name, application.Name);
            }
            else
            {
                Logger.LogInformation(LoggingResources.ResourceManager, "AgentConfigurationViewModel_UpdateTierOfApplicationFailed", tier.Name,
                                                                  application.Name, operationResult);
            }
            // Recorded whether the update succeeded or failed.
            CompletionTracker.AddResult(operationResult);

            Logger.LogInformation(LoggingResources.ResourceManager, "AgentConfigurationViewModel_UpdatedTierOfApplication", tier.Name, application.Name);
            return operationResult;
        }

        /// <summary>
        /// This method is responsible for updating last dropdown configuration(Tier) according to iisItemModel(used according to mode).
        /// </summary>
        public ExtendedOperationResult UpdateIISItem(string controllerApplicationName, Tier tier, IISItem iisItem)
        {
            ExtendedOperationResult operationResult;
            if (tier == null)
            {
                operationResult = new ExtendedOperationResult(Resources.Tier_NotFound);
            }

            else if (iisItem == null)
            {
                operationResult = new ExtendedOperationResult(Resources.IISItem_NotFound);
            }
            else
            {
                // Stores the controller application and tier name on the item, marks it changed,
                // and raises IISItemModel so listeners refresh the tree.
                iisItem.ADApp = controllerApplicationName;
                iisItem.Tier = tier.Name;
                iisItem.IsDirty = true;
                operationResult = new ExtendedOperationResult();
                operationResult.AddInformation(Resources.AgentConfigurationViewModel_UpdateTierAtIISItemSucceeded);
                OnPropertyChanged("IISItemModel");
            }
            return operationResult;
        }
       
        /// <summary>
        /// Example: if GetApplicationList returned "Shop" and "Billing" and ApplicationName is
        /// "Shop", _tiers is replaced by the controller's tiers for Shop, or by an empty list if
        /// that request fails. Tiers gathered from IIS items for Shop are then appended when their
        /// names are new. If the stored list is null or lacks the name, only the existing list is
        /// extended.
        /// </summary>
        public ExtendedOperationResult UpdateTierList()
        {
            ExtendedOperationResult operationResult = new ExtendedOperationResult();
            try
            {

                if ((_controlerApplicationNames != null) && (_controlerApplicationNames.Contains(_applicationName)))
                {
                    operationResult.AddResult(AddControllerBasedTiers());
                }

                AddConfigurationBasedTiers();
                OnPropertyChanged("Tiers");
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                operationResult.AddError(string.Format(Resources.AgentConfigurationViewModel_UpdateTierListFailed, ApplicationName, ex.Message));
            }
            finally
            {
                // The finally block records the result whether or not an exception was caught.
                CompletionTracker.AddResult(operationResult);
            }
           return operationResult;
       }

        /// <summary>
        /// Applies everything in a fixed order. It stops IIS when IIS is detected and restartIIS is
        /// true, stops the coordinator service, cleans up IIS, writes the configuration and saves
        /// the setup file. It then restarts the coordinator service and starts IIS again. Each
        /// step's result is collected and later steps still run; only an exception ends the
        /// sequence, and the result is then replaced by one holding just the exception message.
        /// </summary>
        public ExtendedOperationResult UpdateApplicationConfiguration(bool restartIIS = true)
        {
            Logger.LogInformation(LoggingResources.ResourceManager,
                                                              "AgentConfigurationViewModel_UpdatingApplicationConfiguration_Updating",
                                                              ApplicationName);
            ExtendedOperationResult extendedOperationResult = new ExtendedOperationResult();
            try
            {
                extendedOperationResult.AddInformation(Resources.AgentConfigurationViewModel_UpdateAppConfigurationStartedApplyingConfiguration);
                if(IsRequiredIISInstalled && restartIIS)
                {
                    extendedOperationResult.AddResult(_iisManager.StopIIS());
                }
                extendedOperationResult.AddResult(WindowsServiceUtils.StopService("AlviRel.Agent.Coordinator_service"));

                if (IsRequiredIISInstalled && restartIIS)
                {
                    extendedOperationResult.AddResult(_iisManager.Cleanup());
                }

                // EUM is forced on in the saved settings unless the disable flag was set from the
                // command line. With the flag, the existing setting is kept.
                if(IsEndUserMonitoringEnabled)
                {
                    AgentConfiguration.EumEnabled = true;
                }

                // Reading the IISItemModel property here builds the tree first if it has not been
                // built yet and IIS is detected.
                extendedOperationResult.AddResult(AppConfigManager.ApplyConfiguration(_configurationLoader, IISItemModel, ApplicationName, AgentConfiguration, ConfigurationMode, ConfigurationFile));
                // Runs after ApplyConfiguration and does nothing unless -s supplied a path.
                extendedOperationResult.AddResult(SaveConfigurationToSetupConfigurationFile());
                extendedOperationResult.AddResult(WindowsServiceUtils.RestartService("AlviRel.Agent.Coordinator_service"));

                if(IsRequiredIISInstalled&&restartIIS)
                {
                    extendedOperationResult.AddResult(_iisManager.StartIIS());
                }
                extendedOperationResult.AddPositiveAcknowledgement(Resources.AgentConfigurationViewModel_UpdateAppConfiguration_CompletedApplyingConfiguration);
            }

            catch (Exception ex)
            {
                Logger.LogException(ex);
                extendedOperationResult = new ExtendedOperationResult(ex.Message);
            }
            // Each message of the final result is written to the log at its own level before the
            // result is tracked.
            WriteExtendedOperationResultMessagesToLog(extendedOperationResult);
            CompletionTracker.AddResult(extendedOperationResult);
            Logger.LogInformation(LoggingResources.ResourceManager,
                                                          "AgentConfigurationViewModel_UpdatedApplicationConfiguration", ApplicationName);
            return extendedOperationResult;
        }

        /// <summary>
        /// Persists only the controller communication settings held in AgentConfiguration.
        /// </summary>
        public ExtendedOperationResult SaveControllerCommunicationConfiguration()
        {
            return ApplicationSettingsHandler.SaveAgentConfiguration(_agentConfiguration);
        }

        /// <summary>
        /// Summarizes the session from CompletionTracker, separated by summary spacer lines: a
        /// footer line with the client type name, then the collected warnings, the collected
        /// errors, and the success, error and total counts.
        /// </summary>
        public void WriteLogFooter()
        {
            WriteSummarySeparatorToLog();
            Logger.LogInformation(LoggingResources.ResourceManager,
                                                          "AgentConfigurationViewModel_WriteLogFooterText",
                                                          _viewModelClientTypeName);
            WriteSummarySeparatorToLog();
            WriteWarningsToLog();
            WriteSummarySeparatorToLog();
            WriteErrorsToLog();
            WriteSummarySeparatorToLog();
            Logger.LogInformation(LoggingResources.ResourceManager,
                                                          "General_WriteOperationSummaryFinalResults",
                                                          CompletionTracker.SuccessCounter,CompletionTracker.ErrorCounter,CompletionTracker.TotalCouner);

        }
     

        #endregion

        #region Standard system operations - IDisposable

        /// <summary>
        /// Only removes the handler subscription made on the first read of
        /// AccountsNeedingLogDirectoryAccess; no other resources are released.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        protected void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                DetachLogFileDirectoryPermissionHandlerEventHandlers();
            }
        }

        #endregion

        #region Protected instance methods

        /// <summary>
        /// The delegate is copied to a local first, so a handler removed on another thread between
        /// the null check and the call cannot cause a null invocation.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler eventHandler = PropertyChanged;
            if (eventHandler != null)
            {                              
                eventHandler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region Private class methods

        /// <summary>
        /// Replaces the item's Children with the given array; AddNodes then walks these children.
        /// </summary>
        private static void AssignChildrenToNode(IIISSiteChild[] children, IISItem iisItem)
        {
            iisItem.Children = children;

        }

        private static void WriteGalvovoVersionInformationToLog()
        {
            Logger.LogInformation(AssemblyExtensions.GetVersionDetailsForExecutable());
        }

        /// <summary>
        /// Maps each message type to a log level. Positive acknowledgements are logged as
        /// information, and an unknown type logs a fixed error instead of the message text.
        /// </summary>
        private static void WriteExtendedOperationResultMessagesToLog(ExtendedOperationResult extendedOperationResult)
        {
            foreach (OperationResultMessage messageToDisplay in extendedOperationResult.Messages)
            {
                switch (messageToDisplay.Type)
                {
                    case OperationResultMessageType.Error:
                        {
                            Logger.LogError(messageToDisplay.Text);
                            break;
                        }
                    case OperationResultMessageType.Warning:
                        {
                            Logger.LogWarning(messageToDisplay.Text);
                            break;
                        }
                    case OperationResultMessageType.Information:
                        {
                            Logger.LogInformation(messageToDisplay.Text);
                            break;
                        }
                    case OperationResultMessageType.PositiveAcknowledgement:
                        {
                            Logger.LogInformation(messageToDisplay.Text);
                            break;
                        }
                    default:
                        {
                            Logger.LogError(LoggingResources.ResourceManager, "General_InvalidOperationResultMessageType");
                            break;
                        }
                }
            }
        }

        private static void WriteSummarySeparatorToLog()
        {
            Logger.LogInformation(LoggingResources.ResourceManager, "Logging_SummarySpacerContent");
        }

        private static void WriteSeparatorToLog()
        {
            Logger.LogInformation(LoggingResources.ResourceManager, "Logging_SpacerContent");
        }

        #endregion

        #region Private instance methods

        /// <summary>
        /// Runs three registry checks and merges them; any failure is logged as an error with the
        /// combined text.
        /// </summary>
        private ExtendedOperationResult CheckForGlobal3rdPartyProfilers()
        {
            ExtendedOperationResult operationResult = _windowsRegistryConfigurationHandling.IsAny3rdPartyProfilerInstalled();
            operationResult.AddResult(_windowsRegistryConfigurationHandling.IsDotnetProfilerInstalled());
            operationResult.AddResult(_windowsRegistryConfigurationHandling.IsAnyUserSpecificEnvironmentsOverwrittenWith3rdPartyProfiler());
            if (!operationResult)
            {
                Logger.LogError(operationResult.ToString());
            }
            return operationResult;
        }

        private static void UpdateIISItemWithApplicationValues(IISItem iisItem, Application application)
        {
            if (iisItem != null && application != null)
            {
                iisItem.EUM = application.EndUserMonitoringEnabled;
            }
        }

        /// <summary>
        /// Drops the built model and raises IISItemModel; the next read of IISItemModel rebuilds it
        /// with the current depth.
        /// </summary>
        private void ForceIISModelUpdate(uint value)
        {
            _iisItemModel = null;
            OnPropertyChanged("IISItemModel");
        }

        /// <summary>
        /// The path given after the -s argument, if present;
        /// SaveConfigurationToSetupConfigurationFile writes only when this is non-empty.
        /// </summary>
        private void InitializeSavedSetupConfigurationPath(string[] commandLineAguments)
        {
            _saveSetupConfigurationFilePath = commandLineAguments.ExtractSetupFilePath("-s");
        }

        /// <summary>
        /// EUM stays enabled unless the disable flag is present among the arguments.
        /// </summary>
        private void InitializeEndUserMonitoring(string[] commandLineArguments)
        {
            IsEndUserMonitoringEnabled = !commandLineArguments.HasArgument("-ADService_DisableEUM");
        }

        private ExtendedOperationResult CheckFor3rdPartyOverwrittenProfilers()
        {
            ExtendedOperationResult operationResult = _windowsRegistryConfigurationHandling.IsAnyWindowsServiceEnvironmentsOverwrittenWith3rdPartyProfiler();
            if (!operationResult)
            {
                Logger.LogError(operationResult.ToString());
            }
            return operationResult;
        }

        /// <summary>
        /// Adds an IIS item for each child of parent, skipping null children and, for IIS 7 sites,
        /// the entry at the index GetRootIISItem recorded for the root. Example: a site whose
        /// applications are "/api", "/" and "/admin" has index 1 recorded, so the walk adds "/api"
        /// and "/admin" and skips "/". Items already present by name are not added again, but the
        /// walk still descends into them while their depth is below IISModelTraversingDeepth. Each
        /// parent's children are sorted at the end.
        /// </summary>
        private void AddNodes(IISItem parent, IEnumerable<IIISSiteChild> children, bool recursion = false)
        {
            int currentChildIndex = 0;
            // Parents with no recorded index, such as nested items or sites not on IIS 7, get -1,
            // which matches no position, so nothing is skipped.
            if (!_siteNameToExcludedIndexDictionary.TryGetValue(parent.Name, out int excludedChildIndex))
            {
                excludedChildIndex = -1;
            }

            Logger.LogDebug(LoggingResources.ResourceManager,
                            "AgentConfigurationViewModel_AddNodesStarting", parent.Name);

            foreach (IIISSiteChild child in children)
            {
                // The index still advances for skipped entries so that later positions keep lining
                // up with the recorded one.
                if (child == null || currentChildIndex == excludedChildIndex)
                {
                    currentChildIndex++;
                    continue;
                }

                Logger.LogDebug(LoggingResources.ResourceManager,
                                                "AgentConfigurationViewModel_AddNodes_AddNodesAddingNode",
                                                child.Path, child.PhysicalPath, parent.Name);

               IISItem childItem = AppConfigManager.GetIISItem(parent, child, ConfigurationFile, null, false);


                if(!parent.FirstChildren.ContainsItemWithItemName(childItem.Name))
                {
                    parent.FirstChildren.Add(childItem);

                    // A tier already set on the item from the configuration is registered under
                    // its controller application and, when that matches ApplicationName, added to
                    // Tiers.
                    if (!String.IsNullOrEmpty(childItem.Tier))
                    {
                        AddTier(childItem);
                    }

                    // Only items directly below a root become findable by name for UpdateIISItem;
                    // deeper items are not registered, and for a repeated name the first item is
                    // kept.
                    if (_iisItemModel.RootNodes.Contains(parent) || _iisItemModel.RootNodes.Contains(childItem))
                    {
                        if (!_iisApplicationNameToItemDictionary.ContainsKey(childItem.Name))
                        {
                            _iisApplicationNameToItemDictionary.Add(childItem.Name, childItem);
                        }
                    }

                    // Children are copied only onto newly added items; an item that was already
                    // present keeps the children it had.
                    if (child.Children != null)
                    {
                        AssignChildrenToNode(child.Children.ToArray(), childItem);
                    }
                }
                // The recursion stops at the depth limit: items whose DepthOfNode has reached
                // IISModelTraversingDeepth are added but not expanded.
                if (childItem.DepthOfNode < IISModelTraversingDeepth && childItem.Children != null)
                {
                    AddNodes(childItem, childItem.Children, true);
                }
                currentChildIndex ++;
            }

            if(parent.FirstChildren != null)
            {
                parent.FirstChildren.Sort();
            }

            Logger.LogDebug(LoggingResources.ResourceManager, 
                                                      "AgentConfigurationViewModel_AddNodesAddNodes", parent.Name);
        }

        /// <summary>
        /// Called once, from AccountsNeedingLogDirectoryAccess. Each account source has its own try
        /// block, so a failure in one is logged and the others are still added.
        /// </summary>
        private void InitializeAccountsNeedingLogDirectoryPermission()
        {
           AddStandardSystemAccounts();

            if (IsRequiredIISInstalled)
            {
                AddApplicationPoolIdentityAccounts();
                AddIISAppPoolAccounts();
            }

            AttachLogFileDirectoryPermissionHandlerEventHandlers();
        }

        private void AddStandardSystemAccounts()
        {
            try
            {
                _logDirectoryAccessHandler.AddAccountsToPermitAccess(LogDirectoryAccessHandler.GetStandardSystemAccounts());
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }           
        }

        private void AddApplicationPoolIdentityAccounts()
        {
            try
            {
                _logDirectoryAccessHandler.AddAccount(LogDirectoryAccessHandler.GetIisAppPoolIdentityAccount(), false);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        private void AddIISAppPoolAccounts()
        {
            try
            {
                _logDirectoryAccessHandler.AddAccountsToPermitAccess(LogDirectoryAccessHandler.GetIisAppPoolAccounts());
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Rebuilds the tree from scratch. It clears the name lookup and the excluded indexes, then
        /// for each site finds its root application, registers it under a unique name, adds it as a
        /// root node and walks its children with AddNodes. Sites without a "/" application are left
        /// out. Tiers and per-application tier groups gathered earlier are kept across rebuilds.
        /// </summary>
        private void LoadIISItemModel()
        {
            _iisItemModel = new IISItemModel();
            _siteNameToExcludedIndexDictionary.Clear();
            _iisApplicationNameToItemDictionary.Clear();
            Logger.LogDebug(LoggingResources.ResourceManager, 
                                                      "AgentConfigurationViewModel_LoadIISItemModelStarting");

            foreach (IIISSite site in _iisManager.Sites)
            {
                IIISSiteChild[] childApplications = site.Applications;

                Logger.LogDebug(LoggingResources.ResourceManager, 
                                "AgentConfigurationViewModel_LoadIISItemModel_LoadIISItemModelLoadingSite", site.Name);
          
                IISItem newApplicationItem = GetRootIISItem(site, childApplications, site.Name);

                if (newApplicationItem != null)
                {
                    // Retries until the name is unique in the lookup: a duplicate key makes
                    // Dictionary.Add throw ArgumentException, and the name is extended before the
                    // next try. For an IIS 6 site whose root is named "Default" on port 80, the
                    // first retry uses "DefaultDefault:80"; on other versions it uses
                    // "DefaultDefault 1".
                    while (true)
                    {
                        int manipulator = 0;
                        string copyOfApplicationName = newApplicationItem.Name;

                        try
                        {
                            _iisApplicationNameToItemDictionary.Add(newApplicationItem.Name, newApplicationItem);
                            break;
                        }
                        catch (ArgumentException)
                        {
                            if (site is IIS6Site)
                            {
                                //For IIS6, the application name is not unique
                                newApplicationItem.Name = newApplicationItem.Name + copyOfApplicationName + ":" + ((IIS6Site)site).Port;
                            }
                            else
                            {
                                manipulator = manipulator + 1;
                                newApplicationItem.Name = newApplicationItem.Name + copyOfApplicationName + " "+manipulator.ToString();
                            }
                        }
                    }
                    
                    _iisItemModel.RootNodes.Add(newApplicationItem);
                    // On IIS 7 the site's own application list becomes the root's children, with
                    // the root entry skipped through the recorded index. On other versions the
                    // children of the first application in the list are used instead.
                    AssignChildrenToNode(_iisManager.Version == 7? childApplications :childApplications[0].Children.ToArray(), newApplicationItem);
                    AddNodes(newApplicationItem, newApplicationItem.Children);
                }
            }
            _iisItemModel.SortRootNodes();
            Logger.LogDebug(LoggingResources.ResourceManager, 
                                                      "AgentConfigurationViewModel_LoadIISItemModelCompleted");
        }

        /// <summary>
        /// Returns an item for the first application whose Path is exactly "/", or null when there
        /// is none. excludedChildIndex counts the entries passed before it, and on IIS 7 that count
        /// is stored under the site name; Dictionary.Add requires site names to be unique within
        /// one build. A tier already configured on the root is registered the same way as for child
        /// items.
        /// </summary>
        private IISItem GetRootIISItem(IItem parent, IEnumerable<IIISSiteChild> apps, string siteName)
        {
            IISItem item = null;
            int excludedChildIndex = 0;
            
            Logger.LogDebug(LoggingResources.ResourceManager, 
                                                          "AgentConfigurationViewModel_GetRootIISItemStarting", parent.Name);

            foreach(IIISSiteChild app in apps)
            {
                if (string.IsNullOrEmpty(app.Path)|| app.Path != RootPath)
                {
                    Logger.LogDebug(LoggingResources.ResourceManager, 
                        "AgentConfigurationViewModel_GetRootIISItemInvalidPath", app.Path, app.PhysicalPath);
                    excludedChildIndex = excludedChildIndex + 1;
                    continue;
                }

                if (_iisManager.Version == 7)
                {
                    _siteNameToExcludedIndexDictionary.Add(parent.Name, excludedChildIndex);
                }

                IISItem rootIISItem = AppConfigManager.GetIISItem(parent, app, ConfigurationFile, siteName, true); 
              
                if(!string.IsNullOrEmpty(rootIISItem.Tier))
                {
                    AddTier(rootIISItem);
                }
                Logger.LogDebug(LoggingResources.ResourceManager, 
                                "AgentConfigurationViewModel_GetRootIISItemRootItem", rootIISItem.Name, parent.Name);
                item = rootIISItem;
                break;
            }
           Logger.LogDebug(LoggingResources.ResourceManager, 
                                                          "AgentConfigurationViewModel_GetRootIISItem_GetRootIISItemCompleted", parent.Name);
            return item;
        }

        /// <summary>
        /// Records the item's tier under its ADApp first, then tries to add the tier to Tiers under
        /// that same controller application.
        /// </summary>
        private ExtendedOperationResult AddTier(IISItem iisItem)
        {
            AddTierToDictionary(iisItem);
            return AddTier(new Tier(iisItem.Tier, null, true), iisItem.ADApp);
        }

        /// <summary>
        /// A null tier gives an error, and a name already in Tiers gives a warning. Otherwise the
        /// tier is added only when controllerApplicationName equals ApplicationName; a mismatch
        /// returns an empty result with nothing added. Example: with ApplicationName "Shop", a tier
        /// "Web" from an item whose ADApp is "Billing" stays only in the per-application
        /// dictionary.
        /// </summary>
        private ExtendedOperationResult AddTier(Tier tier, string controllerApplicationName)
        {
            ExtendedOperationResult extendedOperationResult = new ExtendedOperationResult();
            Logger.LogDebug(LoggingResources.ResourceManager, 
                                                          "AgentConfigurationViewModel_AddTier_AddTierStarting");
            if (tier == null)
            {
                extendedOperationResult.AddError(Resources.AppConfigManager_AddTierMissingTier);
            }
            else if (_tiers.ContainsItemWithItemName(tier.Name))
            {
                extendedOperationResult.AddWarning(string.Format(Resources.AppConfigManager_AddTierAlreadyExisted, tier.Name));
            }
            else if(controllerApplicationName == _applicationName)
            {
                _tiers.Add(tier);
                OnPropertyChanged("Tiers");
            }
            Logger.LogDebug(LoggingResources.ResourceManager, 
                                                          "AgentConfigurationViewModel_AddTierCompleted", extendedOperationResult.ToString());
            return extendedOperationResult;
        }

        /// <summary>
        /// Copies the controller settings only when ConfigurationFile and its Controller section
        /// exist. The port, SSL and TLS 1.2 take file values only when their Specified flags are
        /// set; otherwise the port keeps its current value and SSL and TLS become false. The proxy
        /// address and port are copied only when the proxy is enabled, so a disabled proxy leaves
        /// the earlier address in place.
        /// </summary>
        private void InitializeControllerCommunicationConfiguration()
        {
            if (ConfigurationFile != null && ConfigurationFile.Controller != null)
            {
                AgentConfiguration.Address = ConfigurationFile.Controller.Host ?? string.Empty;
                if (ConfigurationFile.Controller.PortSpecified)
                {
                    AgentConfiguration.PortNumber = ConfigurationFile.Controller.Port.ToString();
                }
                AgentConfiguration.SslIsEnabled = (ConfigurationFile.Controller.SslSpecified && ConfigurationFile.Controller.Ssl);
                AgentConfiguration.Tls12IsEnabled = (ConfigurationFile.Controller.Enable_Tls12Specified && ConfigurationFile.Controller.Enable_Tls12);

                if (ConfigurationFile.Controller.Account != null)
                {
                    AgentConfiguration.AccountName = ConfigurationFile.Controller.Account.Name ?? string.Empty;
                    AgentConfiguration.AccessKey = ConfigurationFile.Controller.Account.Password ?? string.Empty;
                }

                if (ConfigurationFile.Controller.Proxy != null)
                {
                    AgentConfiguration.UseProxy = ConfigurationFile.Controller.Proxy.Enabled;
                    if (ConfigurationFile.Controller.Proxy.Enabled)
                    {
                        AgentConfiguration.ProxyAddress = ConfigurationFile.Controller.Proxy.Host;
                        AgentConfiguration.ProxyPortNumber = ConfigurationFile.Controller.Proxy.Port.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Skipped when no -s path was given. A write failure is logged and returned as an error
        /// naming the path rather than thrown, so UpdateApplicationConfiguration goes on to restart
        /// the services.
        /// </summary>
        private ExtendedOperationResult SaveConfigurationToSetupConfigurationFile()
        {
            ExtendedOperationResult extendedOperationResult = new ExtendedOperationResult();
            if (!string.IsNullOrEmpty(_saveSetupConfigurationFilePath))
            {
                try
                {
                    SetupConfigurationManager.WriteConfigurationToSetupFile(LogDirectoryPath, _logDirectoryAccessHandler.Accounts,_configurationLoader.LoadAgentConfigurationAsXmlNode(), _saveSetupConfigurationFilePath);
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                    extendedOperationResult.AddError(string.Format(Resources.AgentConfigurationViewModel_SaveConfigurationToSetupConfigurationFileFailed, _saveSetupConfigurationFilePath, ex.Message));
                }
            }
            return extendedOperationResult;
        }

        /// <summary>
        /// Replaces _tiers outright without raising Tiers; UpdateTierList raises it after merging.
        /// A failed request leaves an empty list with initial capacity four.
        /// </summary>
        private ExtendedOperationResult AddControllerBasedTiers()
        {            
            ExtendedOperationResult operationResult = ControllerCommunicationManager.GetTierListForAppplication(ApplicationName, AgentConfiguration, out NameSearchableItemList<Tier> nameSearchableItemList);
            _tiers = operationResult ? nameSearchableItemList : new NameSearchableItemList<Tier>((int)NameSearchableItemList<Tier>.InitialCapacities.Four);
            return operationResult;
        }

        /// <summary>
        /// Appends the tiers gathered from IIS items for ApplicationName whose names are not yet in
        /// the list. It does nothing for an empty application name or one with no gathered tiers.
        /// </summary>
        private void AddConfigurationBasedTiers()
        {
            if (!string.IsNullOrEmpty(_applicationName))
            {               
                if(_applicationNameToConfigurationBasedTiers.TryGetValue(_applicationName, out NameSearchableItemList<Tier> tiersRelatedToApplication))
                {
                    foreach (Tier tier in tiersRelatedToApplication)
                    {
                        if (!Tiers.ContainsItemWithItemName(tier.Name))
                        {
                            _tiers.Add(tier);
                        }
                    }
                }  
            }
        }

        /// <summary>
        /// Requires a non-empty ADApp and a non-null Tier. It creates the application's group on
        /// first use and stores each tier name once per application.
        /// </summary>
        private void AddTierToDictionary(IISItem iisItem)
        {
            if (iisItem != null && !string.IsNullOrEmpty(iisItem.ADApp)&&(iisItem.Tier != null))
            {
                if (!_applicationNameToConfigurationBasedTiers.TryGetValue(iisItem.ADApp, out NameSearchableItemList<Tier> applicationSpecificTiers))
                {
                    applicationSpecificTiers = new NameSearchableItemList<Tier>((int)NameSearchableItemList<Tier>.InitialCapacities.Four);
                    _applicationNameToConfigurationBasedTiers.Add(iisItem.ADApp,applicationSpecificTiers);   
                }

                if(!applicationSpecificTiers.ContainsItemWithItemName(iisItem.Tier))
                {
                    applicationSpecificTiers.Add(new  Tier(iisItem.Tier, null, true));
                }
            }
        }

        /// <summary>
        /// Written by Initialize: a spacer line, a header with the client type name, another
        /// spacer, then the executable's version details.
        /// </summary>
        private void WriteLogHeader()
        {
            WriteSeparatorToLog();
            Logger.LogInformation(LoggingResources.ResourceManager,
                                                          "AgentConfigurationViewModel_WriteLogHeaderText",
                                                          _viewModelClientTypeName);
            WriteSeparatorToLog();
            WriteGalvovoVersionInformationToLog();
        }

        private void WriteWarningsToLog()
        {
            Logger.LogInformation(LoggingResources.ResourceManager,
                                                          "General_WriteOperationSummaryWarningsHeader");
            ReadOnlyCollection<string> warningsToLog = CompletionTracker.GetAllWarnings();
            if (warningsToLog.Count == 0)
            {
                Logger.LogInformation(LoggingResources.ResourceManager, "General_WriteWarningsToLogNoWarnings");
            }
            else
            {
                foreach (string warningToLog in warningsToLog)
                {
                    Logger.LogWarning(warningToLog);
                }
            }
        }

        /// <summary>
        /// Uses the same layout as the warnings: a header, then each error, or a single no-errors
        /// line when there are none.
        /// </summary>
        private void WriteErrorsToLog()
        {
            Logger.LogInformation(LoggingResources.ResourceManager,
                                                          "General_WriteOperationSummaryErrorsHeader");
            if (CompletionTracker.GetAllErrors().Count == 0)
            {
                Logger.LogInformation(LoggingResources.ResourceManager, "General_WriteErrorsToLogNoErrors");
            }
            else
            {
                foreach (string errorToLog in CompletionTracker.GetAllErrors())
                {                    
                    Logger.LogError(errorToLog);
                }
            }
        }

        /// <summary>
        /// Guarded by the attach status so the handler is subscribed at most once, and Dispose can
        /// tell whether there is a subscription to remove.
        /// </summary>
        private void AttachLogFileDirectoryPermissionHandlerEventHandlers()
        {
            if (logFileDirectoryPermissionHandlerEventHandlersAttachStatus == EventHandlersAttachStatus.NoEventHandlersAttached)
            {
                _logDirectoryAccessHandler.PropertyChanged += LogDirectoryAccessHandlerPropertyChanged;
                logFileDirectoryPermissionHandlerEventHandlersAttachStatus = EventHandlersAttachStatus.EventHandlersAttached;
            }
        }

        private void DetachLogFileDirectoryPermissionHandlerEventHandlers()
        {
            if (logFileDirectoryPermissionHandlerEventHandlersAttachStatus == EventHandlersAttachStatus.EventHandlersAttached)
            {
                _logDirectoryAccessHandler.PropertyChanged -= LogDirectoryAccessHandlerPropertyChanged;
                logFileDirectoryPermissionHandlerEventHandlersAttachStatus = EventHandlersAttachStatus.NoEventHandlersAttached;
            }
        }

        /// <summary>
        /// Re-raises the handler's property names from this object, so listeners bound to this view
        /// model also see the handler's changes under the handler's property names.
        /// </summary>
        private void LogDirectoryAccessHandlerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }

        #endregion
    }
}
