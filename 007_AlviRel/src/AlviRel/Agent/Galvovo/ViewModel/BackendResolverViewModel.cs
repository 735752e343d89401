/*
 * Backs a screen that resolves an application's backends to a tier or a node on the controller.
 * Initialize loads the agent configuration, and most later calls depend on it. The class
 * subscribes to its own PropertyChanged in the constructor, so setting ApplicationName, TierName,
 * ApplicationNodeName, ResolveToType or the filter properties triggers reloads and list rebuilds
 * through UpdatePropertyDependingValues. Backends flow from the full list to a filtered selectable
 * list to the selected list, which is stamped with the chosen tier or node ID and sent back.
 * Results collected in CompletionTracker are summarised by WriteLogFooter.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using AlviRel.Infrastructure.Common;
using AlviRel.Infrastructure.Common.Collections;
using AlviRel.Infrastructure.Common.Logging;
using AlviRel.Infrastructure.Common.Status;
using AlviRel.Properties;
using AlviRel.Agent.Galvovo.ConfigurationFileHandling;
using AlviRel.Agent.Galvovo.Model;
using AlviRel.Agent.Galvovo.ControllerCommunication;
using System.ComponentModel;
using LoggingResources = AlviRel.Properties.LoggingResources;

namespace AlviRel.Agent.Galvovo.ViewModel
{
public class BackendResolverViewModel : IDisposable
{
    /// <summary>
    /// Command-line switch looked for by IsProvidingValidArgumentsForLoadingBackendResolver; it
    /// must match an argument exactly.
    /// </summary>
    private const string BackendResolverExecutionIdentifier = "-b";

    /// <summary>
    /// Shared by every instance and created lazily by the Logger property on first use.
    /// </summary>
    private static Logger _logger;

    private AgentConfiguration agentConfiguration;
    private IList<string> applications;
    private NameSearchableItemList<Tier> tiers;
    /// <summary>
    /// Every backend the controller reports for the current application; selectableBackends is
    /// rebuilt from it.
    /// </summary>
    private NameSearchableItemList<Backend> existingBackends;
    /// <summary>
    /// The subset of existingBackends that passes the hide-resolved flag and the name filter.
    /// </summary>
    private NameSearchableItemList<Backend> selectableBackends;
    /// <summary>
    /// Backends chosen for resolution; names are kept unique by AddBackendsToSelectedBackends.
    /// </summary>
    private NameSearchableItemList<Backend> selectedBackends;
    private NameSearchableItemList<ApplicationNode> applicationNodes;
    private FilterType selectableBackendFilterType;
    private string selectableBackendFilterText;
    private string applicationName;
    private string tierName;
    private string applicationNodeName;
    private ResolveToType resolveToType;
    private bool hideResolvedBackends;
    private EventHandlersAttachStatus eventHandlersAttachStatus;

    private static Logger Logger
    {
        get
        {
            return _logger ?? (_logger = new Logger("AlviRel.Galvovo.BackendResolver", "Backend Resolver"));
        }
    }

    /// <summary>
    /// Tiers starts as an empty list but applicationNodes stays null. The handler is attached last,
    /// so the setters only start driving reloads after the lists exist.
    /// </summary>
    public BackendResolverViewModel()
    {
        this.applications = new List<string>();
        this.tiers = new NameSearchableItemList<Tier>(4);
        this.existingBackends = new NameSearchableItemList<Backend>(4);
        this.selectableBackends = new NameSearchableItemList<Backend>(4);
        this.selectedBackends = new NameSearchableItemList<Backend>(4);
        this.CompletionTracker = new CompletionTracker();
        this.AttachEventHandlers();
    }

    /// <summary>
    /// Raised by every setter only when the value really changes; this class is also one of its own
    /// subscribers.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    public CompletionTracker CompletionTracker
    {
        get;
        private set;
    }

    public string ApplicationName
    {
        get
        {
            return this.applicationName;
        }
        set
        {
            if (this.applicationName != value)
            {
                this.applicationName = value;
                this.OnPropertyChanged("ApplicationName");
            }
        }
    }

    public IList<string> Applications
    {
        get
        {
            return this.applications;
        }
        private set
        {
            if (this.applications != value)
            {
                this.applications = value;
                this.OnPropertyChanged("Applications");
            }
        }
    }

    public NameSearchableItemList<Tier> Tiers
    {
        get
        {
            return this.tiers;
        }
        private set
        {
            if (!ReferenceEquals(this.tiers, value))
            {
                this.tiers = value;
                this.OnPropertyChanged("Tiers");
            }
        }
    }

    public string TierName
    {
        get
        {
            return this.tierName;
        }
        set
        {
            if (this.tierName != value)
            {
                this.tierName = value;
                this.OnPropertyChanged("TierName");
            }
        }
    }

    public NameSearchableItemList<ApplicationNode> ApplicationNodes
    {
        get
        {
            return this.applicationNodes;
        }
        private set
        {
            if (!ReferenceEquals(this.applicationNodes, value))
            {
                this.applicationNodes = value;
                this.OnPropertyChanged("ApplicationNodes");
            }
        }
    }

    public string ApplicationNodeName
    {
        get
        {
            return this.applicationNodeName;
        }
        set
        {
            if (this.applicationNodeName != value)
            {
                this.applicationNodeName = value;
                this.OnPropertyChanged("ApplicationNodeName");
            }
        }
    }

    public ResolveToType ResolveToType
    {
        get
        {
            return this.resolveToType;
        }
        set
        {
            if (this.resolveToType != value)
            {
                this.resolveToType = value;
                this.OnPropertyChanged("ResolveToType");
            }
        }
    }

    public AgentConfiguration AgentConfiguration
    {
        get
        {
            return this.agentConfiguration;
        }
        private set
        {
            if (!ReferenceEquals(this.agentConfiguration, value))
            {
                this.agentConfiguration = value;
                this.OnPropertyChanged("AgentConfiguration");
            }
        }
    }

    public NameSearchableItemList<Backend> SelectableBackends
    {
        get
        {
            return this.selectableBackends;
        }
        private set
        {
            if (!ReferenceEquals(this.selectableBackends, value))
            {
                this.selectableBackends = value;
                this.OnPropertyChanged("SelectableBackends");
            }
        }
    }

    public NameSearchableItemList<Backend> SelectedBackends
    {
        get
        {
            return this.selectedBackends;
        }
        private set
        {
            if (!ReferenceEquals(this.selectedBackends, value))
            {
                this.selectedBackends = value;
                this.OnPropertyChanged("SelectedBackends");
            }
        }
    }

    public bool HideResolvedBackends
    {
        get
        {
            return this.hideResolvedBackends;
        }
        set
        {
            if (this.hideResolvedBackends != value)
            {
                this.hideResolvedBackends = value;
                this.OnPropertyChanged("HideResolvedBackends");
            }
        }
    }

    public string SelectableBackendFilterText
    {
        get
        {
            return this.selectableBackendFilterText;
        }
        set
        {
            if (this.selectableBackendFilterText != value)
            {
                this.selectableBackendFilterText = value;
                this.OnPropertyChanged("SelectableBackendFilterText");
            }
        }
    }

    public FilterType SelectableBackendFilterType
    {
        get
        {
            return this.selectableBackendFilterType;
        }
        set
        {
            if (this.selectableBackendFilterType != value)
            {
                this.selectableBackendFilterType = value;
                this.OnPropertyChanged("SelectableBackendFilterType");
            }
        }
    }

    /// <summary>
    /// Returns true as soon as any argument equals "-b" with ordinal, case-sensitive comparison;
    /// null or empty arrays give false. For example {"-x", "-b"} gives true and {"-B"} gives false.
    /// </summary>
    public static bool IsProvidingValidArgumentsForLoadingBackendResolver(string[] args)
    {
        bool isBackendResolverRequested = false;
        if (args != null && args.Length != 0)
        {
            for (int index = 0; index < args.Length; index++)
            {
                if (args[index] == BackendResolverExecutionIdentifier)
                {
                    isBackendResolverRequested = true;
                    break;
                }
            }
        }

        return isBackendResolverRequested;
    }

    /// <summary>
    /// Must run before the communication, save and controller-loading members, because they read
    /// the agentConfiguration loaded here.
    /// </summary>
    public void Initialize()
    {
        WriteLogHeader();
        this.InitializeControllerCommunicationConfiguration();
    }

    /// <summary>
    /// Checks the configuration first and only contacts the controller if it is valid. Either way
    /// the combined result is recorded in CompletionTracker, so it counts toward the footer totals.
    /// </summary>
    public ExtendedOperationResult TestControllerCommunication()
    {
        Logger.LogInformation(LoggingResources.ResourceManager, "BackendResolverViewModel_TestingControllerCommunication");
        ExtendedOperationResult result = this.agentConfiguration.IsValidConfigurationForCommunication();
        // Uses the result's explicit bool conversion to decide whether the configuration check
        // passed.
        if ((bool)result)
        {
            // The live communication check is merged into the same result object, so the caller
            // sees configuration and connection messages together.
            result.AddResult(ControllerCommunicationManager.IsCommunicating(this.AgentConfiguration, true));
        }
        else
        {
            Logger.LogError(Resources.ResourceManager, "BackendResolverViewModel_TestControllerCommunicationInvalidConfiguration", result.ToString());
        }

        this.CompletionTracker.AddResult(result);
        Logger.LogInformation(LoggingResources.ResourceManager, "BackendResolverViewModel_TestedControllerCommunication");
        return result;
    }

    public ExtendedOperationResult SaveControllerCommunicationConfiguration()
    {
        return ApplicationSettingsHandler.SaveAgentConfiguration(this.agentConfiguration);
    }

    /// <summary>
    /// Applications is assigned whatever list the out parameter returns, whether or not the call
    /// succeeded. This result is not added to CompletionTracker.
    /// </summary>
    public OperationResult InitializeApplications()
    {
        IList<string> applicationList;
        OperationResult result = ControllerCommunicationManager.GetApplicationList(this.AgentConfiguration, out applicationList, false);
        this.Applications = applicationList;
        return result;
    }

    /// <summary>
    /// Skips any backend whose name is already selected, so duplicates by name never enter the
    /// list. It re-applies the tier or node destination to the whole selection even when nothing
    /// was added.
    /// </summary>
    public void AddBackendsToSelectedBackends(IEnumerable<Backend> selectedBackends)
    {
        bool hasChanged = false;
        foreach (Backend backend in selectedBackends)
        {
            if (!this.selectedBackends.ContainsItemWithItemName(backend.Name))
            {
                this.selectedBackends.Add(backend);
                hasChanged = true;
            }
        }

        this.ApplyResolverDestinationToSelectedBackends();
        if (hasChanged)
        {
            this.OnPropertyChanged("SelectedBackends");
        }
    }

    public void RemoveBackendsFromSelectedBackends(IEnumerable<Backend> selectedBackendsToRemove)
    {
        bool hasChanged = false;
        foreach (Backend backend in selectedBackendsToRemove)
        {
            // The presence check is by name, while the removal passes the backend object itself to
            // the list.
            if (this.selectedBackends.ContainsItemWithItemName(backend.Name))
            {
                this.selectedBackends.Remove(backend);
                hasChanged = true;
            }
        }

        if (hasChanged)
        {
            this.OnPropertyChanged("SelectedBackends");
        }
    }

    /// <summary>
    /// Replacing the instance raises SelectedBackends through the setter.
    /// </summary>
    public void ClearSelectedBackends()
    {
        this.SelectedBackends = new NameSearchableItemList<Backend>(4);
    }

    /// <summary>
    /// Re-applies the destination first, so the IDs sent match the current tier or node choice even
    /// if it changed after the backends were selected.
    /// </summary>
    public OperationResult SendResolvedBackendendListForApplication()
    {
        this.ApplyResolverDestinationToSelectedBackends();
        return ControllerCommunicationManager.SendResolvedBackendendListForApplication(this.ApplicationName, this.agentConfiguration, this.selectedBackends);
    }

    /// <summary>
    /// Creates the tier in the current application on the controller; on success the tier list is
    /// loaded again and the new tier becomes the chosen destination.
    /// </summary>
    public OperationResult CreateTier(string newTierName)
    {
        OperationResult result = ControllerCommunicationManager.CreateTierForApplication(this.ApplicationName, this.agentConfiguration, newTierName);
        this.CompletionTracker.AddResult(result);
        if (result)
        {
            this.LoadTierListFromController();
            this.TierName = newTierName;
        }
        return result;
    }

    /// <summary>
    /// Writes the summary in a fixed order: header, warnings, errors, then success, error and total
    /// counts from CompletionTracker, each block between summary separators.
    /// </summary>
    public void WriteLogFooter()
    {
        WriteSummarySeparatorToLog();
        Logger.LogInformation(LoggingResources.ResourceManager, "BackendResolverViewModel_WriteLogFooterText");
        WriteSummarySeparatorToLog();
        this.WriteWarningsToLog();
        WriteSummarySeparatorToLog();
        this.WriteErrorsToLog();
        WriteSummarySeparatorToLog();
        Logger.LogInformation(LoggingResources.ResourceManager, "General_WriteOperationSummaryFinalResults", new object[] { this.CompletionTracker.SuccessCounter, this.CompletionTracker.ErrorCounter, this.CompletionTracker.TotalCouner });
    }

    public void Dispose()
    {
        this.Dispose(true);
    }

    /// <summary>
    /// Only unhooks the self-subscription, after which property changes no longer trigger reloads.
    /// </summary>
    protected void Dispose(bool disposing)
    {
        if (disposing)
        {
            this.DetachEventHandlers();
        }
    }

    protected virtual void OnPropertyChanged(string propertyName)
    {
        // Copying the delegate to a local before the null check means an unsubscribe between the
        // check and the call cannot leave it invoking null.
        PropertyChangedEventHandler handler = this.PropertyChanged;
        if (handler != null)
        {
            handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Maps each message to a log level. PositiveAcknowledgement is logged as information, and an
    /// unknown type logs a generic error instead of the message text.
    /// </summary>
    private static void WriteExtendedOperationResultMessagesToLog(ExtendedOperationResult extendedOperationResult)
    {
        foreach (OperationResultMessage message in extendedOperationResult.Messages)
        {
            switch (message.Type)
            {
                case OperationResultMessageType.Error:
                    Logger.LogError(message.Text);
                    break;
                case OperationResultMessageType.Warning:
                    Logger.LogWarning(message.Text);
                    break;
                case OperationResultMessageType.Information:
                    Logger.LogInformation(message.Text);
                    break;
                case OperationResultMessageType.PositiveAcknowledgement:
                    Logger.LogInformation(message.Text);
                    break;
                default:
                    Logger.LogError(LoggingResources.ResourceManager, "General_InvalidOperationResultMessageType");
                    break;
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

    private static void WriteLogHeader()
    {
        WriteSeparatorToLog();
        Logger.LogInformation(LoggingResources.ResourceManager, "BackendResolverViewModel_WriteLogHeaderText");
        WriteSeparatorToLog();
    }

    /// <summary>
    /// Runs from the add, send, tier-name and node-name paths, so selected backends follow the
    /// current destination choice.
    /// </summary>
    private void ApplyResolverDestinationToSelectedBackends()
    {
        foreach (Backend backend in this.selectedBackends)
        {
            // Tier and node are exclusive. The unused destination's ID is set to "0". If the
            // chosen tier or node name is empty or not in the current list, the backend's IDs are
            // left as they were.
            if (this.ResolveToType == ResolveToType.Tier && !string.IsNullOrEmpty(this.TierName) && this.Tiers.ContainsItemWithItemName(this.TierName))
            {
                backend.TierID = this.Tiers.GetItemWithItemName(this.TierName).ID;
                backend.ApplicationComponentNodeId = "0";
            }
            else if (this.ResolveToType == ResolveToType.Node && !string.IsNullOrEmpty(this.ApplicationNodeName) && this.ApplicationNodes.ContainsItemWithItemName(this.ApplicationNodeName))
            {
                backend.TierID = "0";
                backend.ApplicationComponentNodeId = this.ApplicationNodes.GetItemWithItemName(this.ApplicationNodeName).ID;
            }
        }
    }

    /// <summary>
    /// Assigns the field directly, so no AgentConfiguration change notification is raised.
    /// </summary>
    private void InitializeControllerCommunicationConfiguration()
    {
        this.agentConfiguration = ApplicationSettingsHandler.LoadAgentConfiguration();
    }

    private void WriteWarningsToLog()
    {
        Logger.LogInformation(LoggingResources.ResourceManager, "General_WriteOperationSummaryWarningsHeader");
        ReadOnlyCollection<string> warnings = this.CompletionTracker.GetAllWarnings();
        // When there are no warnings, only a no-warnings line follows the header.
        if (warnings.Count == 0)
        {
            Logger.LogInformation(LoggingResources.ResourceManager, "General_WriteWarningsToLogNoWarnings");
            return;
        }

        foreach (string warning in warnings)
        {
            Logger.LogWarning(warning);
        }
    }

    private void WriteErrorsToLog()
    {
        Logger.LogInformation(LoggingResources.ResourceManager, "General_WriteOperationSummaryErrorsHeader");
        if (this.CompletionTracker.GetAllErrors().Count == 0)
        {
            Logger.LogInformation(LoggingResources.ResourceManager, "General_WriteErrorsToLogNoErrors");
            return;
        }

        foreach (string error in this.CompletionTracker.GetAllErrors())
        {
            Logger.LogError(error);
        }
    }

    /// <summary>
    /// Sizes the new list from the existing backend count, unlike ClearSelectedBackends, which uses
    /// 4. Both replace the instance and raise SelectedBackends.
    /// </summary>
    private void ClearSelectedBackendList()
    {
        this.SelectedBackends = new NameSearchableItemList<Backend>(this.existingBackends.Count);
    }

    /// <summary>
    /// The call's result is not checked. Tiers takes the list from the out parameter, and the
    /// setter raises Tiers.
    /// </summary>
    private void LoadTierListFromController()
    {
        NameSearchableItemList<Tier> tierList;
        ControllerCommunicationManager.GetTierListForAppplication(this.ApplicationName, this.AgentConfiguration, out tierList);
        this.Tiers = tierList;
    }

    /// <summary>
    /// Writes straight into the field through the out parameter, so no notification is raised. The
    /// selectable list must be rebuilt afterwards, as UpdateApplicationSpecificValues does.
    /// </summary>
    private void LoadExistingBackendListFromController()
    {
        ControllerCommunicationManager.GetBackendListForApplication(this.ApplicationName, this.AgentConfiguration, out this.existingBackends);
    }

    private void LoadApplicationNodeListFromController()
    {
        NameSearchableItemList<ApplicationNode> applicationNodeList;
        ControllerCommunicationManager.GetApplicationNodeListForApplication(this.ApplicationName, this.AgentConfiguration, out applicationNodeList);
        this.ApplicationNodes = applicationNodeList;
    }

    /// <summary>
    /// Routes each changed property name to the work it requires. Names not listed, such as Tiers,
    /// SelectedBackends or Applications, do nothing, which keeps the setters called from these
    /// paths from recursing.
    /// </summary>
    private void UpdatePropertyDependingValues(string propertyName)
    {
        switch (propertyName)
        {
            // A new application invalidates tiers or nodes, the backend lists and the selection
            // together.
            case "ApplicationName":
                this.UpdateApplicationSpecificValues();
                return;
            case "TierName":
                this.ApplyResolverDestinationToSelectedBackends();
                return;
            case "ApplicationNodeName":
                this.ApplyResolverDestinationToSelectedBackends();
                return;
            // Switching mode makes sure the matching list is loaded and a default name is picked.
            // Setting that name triggers the destination update in turn.
            case "ResolveToType":
                this.InitializeResolvedToElements();
                return;
            case "HideResolvedBackends":
                this.CreateSelectableBackendList();
                return;
            case "SelectableBackendFilterText":
                this.CreateSelectableBackendList();
                return;
            case "SelectableBackendFilterType":
                this.CreateSelectableBackendList();
                break;
        }
    }

    private void InitializeResolvedToElements()
    {
        if (this.ResolveToType == ResolveToType.Tier)
        {
            // The constructor creates an empty Tiers list, so this load only happens after a
            // controller call has assigned null or the application changed while resolving to
            // nodes. ApplicationNodes is not created in the constructor and is dropped when the
            // application changes while resolving to tiers, so the next switch to Node loads it.
            if (this.Tiers == null)
            {
                this.LoadTierListFromController();
            }

            // Only fills an empty choice with the first tier; an existing TierName is kept even if
            // it is not in the list. ApplyResolverDestinationToSelectedBackends then leaves IDs
            // unchanged for such a name.
            if (string.IsNullOrEmpty(this.TierName) && this.Tiers.Count > 0)
            {
                this.TierName = this.Tiers[0].Name;
            }
        }
        else
        {
            if (this.ApplicationNodes == null)
            {
                this.LoadApplicationNodeListFromController();
            }

            if (string.IsNullOrEmpty(this.ApplicationNodeName) && this.ApplicationNodes.Count > 0)
            {
                this.ApplicationNodeName = this.ApplicationNodes[0].Name;
            }
        }
    }

    /// <summary>
    /// Loads only the list for the current mode. The other list is dropped through its field, so no
    /// notification is raised and InitializeResolvedToElements reloads it on the next switch.
    /// </summary>
    private void UpdateApplicationSpecificValues()
    {
        if (this.ResolveToType == ResolveToType.Tier)
        {
            this.LoadTierListFromController();
            this.applicationNodes = null;
        }
        else
        {
            this.LoadApplicationNodeListFromController();
            this.tiers = null;
        }

        // Backends must be loaded before CreateSelectableBackendList because it reads
        // existingBackends. The selection is cleared last because it belongs to the previous
        // application.
        this.LoadExistingBackendListFromController();
        this.CreateSelectableBackendList();
        this.ClearSelectedBackendList();
    }

    /// <summary>
    /// Builds a new list each time and assigns it through the setter, so bindings see a fresh
    /// SelectableBackends instance.
    /// </summary>
    private void CreateSelectableBackendList()
    {
        NameSearchableItemList<Backend> backendList = new NameSearchableItemList<Backend>(this.existingBackends.Count);
        foreach (Backend backend in this.existingBackends)
        {
            // Equivalent to keeping a backend when hiding is off or it is unresolved. For example,
            // with HideResolvedBackends true a resolved backend is dropped before the name filter
            // is applied.
            if ((this.HideResolvedBackends && !backend.IsResolved) || !this.HideResolvedBackends)
            {
                if (this.SatisfiesFilterRule(backend))
                {
                    backendList.Add(backend);
                }
            }
        }

        this.SelectableBackends = backendList;
    }

    /// <summary>
    /// A null backend never passes. An empty filter text lets every backend pass, and an
    /// unrecognised FilterType also leaves it passing.
    /// </summary>
    private bool SatisfiesFilterRule(Backend backend)
    {
        bool isSatisfied = false;
        if (backend != null)
        {
            isSatisfied = true;
            if (!string.IsNullOrEmpty(this.SelectableBackendFilterText))
            {
                switch (this.SelectableBackendFilterType)
                {
                    // All four comparisons are case-sensitive. With text "db" and name "mydb01",
                    // Contains passes, StartsWith fails and EndsWith fails.
                    case FilterType.Contains:
                        isSatisfied = backend.Name.Contains(this.SelectableBackendFilterText);
                        break;
                    case FilterType.StartsWith:
                        isSatisfied = backend.Name.StartsWith(this.SelectableBackendFilterText);
                        break;
                    case FilterType.EndsWith:
                        isSatisfied = backend.Name.EndsWith(this.SelectableBackendFilterText);
                        break;
                    case FilterType.Equals:
                        isSatisfied = backend.Name.Equals(this.SelectableBackendFilterText);
                        break;
                }
            }
        }

        return isSatisfied;
    }

    /// <summary>
    /// The status flag keeps repeated calls from adding a second subscription, and Dispose uses the
    /// same flag to detach once.
    /// </summary>
    private void AttachEventHandlers()
    {
        if (this.eventHandlersAttachStatus == EventHandlersAttachStatus.NoEventHandlersAttached)
        {
            this.PropertyChanged += this.BackendResolverViewModel_PropertyChanged;
            this.eventHandlersAttachStatus = EventHandlersAttachStatus.EventHandlersAttached;
        }
    }

    private void DetachEventHandlers()
    {
        if (this.eventHandlersAttachStatus == EventHandlersAttachStatus.EventHandlersAttached)
        {
            this.PropertyChanged -= this.BackendResolverViewModel_PropertyChanged;
            this.eventHandlersAttachStatus = EventHandlersAttachStatus.NoEventHandlersAttached;
        }
    }

    /// <summary>
    /// Forwards only the property name; the sender is ignored because the view model handles only
    /// its own changes.
    /// </summary>
    private void BackendResolverViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        this.UpdatePropertyDependingValues(e.PropertyName);
    }
}
}
