/*
 * Reads config.xml once, in the constructor, in a fixed order. It validates the controller
 * section, builds the machine agent settings, sorts the app agent entries into four lists, and
 * assembles the activity and sensitive-filter XML. With auxiliary actions it also sets up the IIS
 * and instrumentor managers. The three query methods share one path: IsIisProcess picks IIS or
 * not, then FindIisEntry, FindStandaloneApplication or FindWindowsService matches the process
 * against those lists. After construction the only state that changes is _configLastUpdated, which
 * UpdateTimestamp raises atomically so concurrent callers never lower it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using AlviRel.Agent.Communication.IPC.Proto;
using AlviRel.Agent.Conf;
using AlviRel.Agent.Conf.Types;
using AlviRel.Agent.InstrumentationConfiguration;
using AlviRel.Agent.Instrumentors;
using AlviRel.Agent.Interceptors;
using AlviRel.Log;
using com.alvirel.ee.rest.controller.request;
using com.alvirel.ee.util.csspecific.collections;
using MonitoredProcessTypes = AlviRel.Coordinator.MonitoredProcessInfo.MonitoredProcessTypes;

namespace AlviRel.Coordinator.Conf
{
    /// <summary>
    /// The coordinator's view of config.xml: loads and checks it once, at construction, and answers
    /// the per-process questions of the profilers and app agents (is this process monitored, with
    /// which profiler settings, tier, node and application). An invalid file leaves
    /// ValidConfiguration false with the reason in ErrorMessage.
    /// </summary>
    internal class ConfigurationManager
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.CONFIG.ConfigurationManager");

        private const string DataDirectoryName = "Data";
        /// <summary>
        /// Used as the machine agent tier whenever config.xml gives no tier name.
        /// </summary>
        private const string MachineAgentTierName = "Machine Agent";

        /// <summary>
        /// Stays null when loading threw. It can be set while ValidConfiguration is false, when a
        /// later validation step failed, and the query methods still read it then.
        /// </summary>
        private readonly AlviRelAgentType _config;
        private readonly ControllerConfiguration _controllerConfiguration;
        private readonly MachineAgentConfiguration _machineAgentConfiguration;
        private readonly IisManager _iisManager;
        private readonly ProcessInformation _processInformation;
        private readonly ProcessMonitor _processMonitor;
        private readonly XmlDocument _activities;
        /// <summary>
        /// The sensitive filter elements as found in the raw XML, handed unchanged to every
        /// AppAgentConfiguration.
        /// </summary>
        private readonly List<XmlElement> _sensitiveFilters = new List<XmlElement>();
        /// <summary>
        /// Filled only by AddEntries, for entries it skipped.
        /// </summary>
        private readonly List<string> _warnings = new List<string>();

        /// <summary>
        /// These four lists hold only the entries AddAppAgents kept. The Find methods search them,
        /// so a skipped entry is never matched; only the automatic IIS entry is read straight from
        /// the configuration.
        /// </summary>
        private readonly List<AppAgentsTypeIISApplicationsApplication> _iisApplications = new List<AppAgentsTypeIISApplicationsApplication>();
        private readonly List<AppAgentsTypeIISApplication_PoolsApplication_Pool> _iisAppPools = new List<AppAgentsTypeIISApplication_PoolsApplication_Pool>();
        private readonly List<AppAgentsTypeStandalone_ApplicationsStandalone_Application> _standaloneApps = new List<AppAgentsTypeStandalone_ApplicationsStandalone_Application>();
        private readonly List<AppAgentsTypeWindows_ServicesWindows_Service> _windowsServices = new List<AppAgentsTypeWindows_ServicesWindows_Service>();

        /// <summary>
        /// Milliseconds since the Unix epoch. Written only by CompareExchange and read through
        /// Interlocked.Read, so a 64-bit value is never torn on a 32-bit process.
        /// </summary>
        private long _configLastUpdated;

        /// <summary>
        /// With withAuxiliaryActions false only the configuration itself is read: no IIS scan and
        /// no instrumentors, as when the controller settings are all that is needed.
        /// </summary>
        public ConfigurationManager(bool reload, bool withAuxiliaryActions, string rootStoragePath,
            Dictionary<string, IisManager.SiteInfo> siteNameToInfo, Dictionary<string, object> webGardenAppPools,
            ProcessInformation procInfo, ProcessMonitor procMonitor)
        {
            // Null collaborators are replaced with defaults, so no query has to check them for
            // null.
            _processInformation = procInfo ?? new ProcessInformation();
            _processMonitor = procMonitor ?? new ProcessMonitor();
            // The load time is the starting value; UpdateTimestamp only ever moves it forward.
            _configLastUpdated = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            ConfigurationLoader = new ConfigurationLoader(rootStoragePath);
            Log.Info($"{(reload ? "Reloading" : "Loading")} configuration file {ConfigurationLoader.ConfigurationFile}");
            try
            {
                // Taken first, so Checksum is known even when a later step makes the configuration
                // invalid.
                Checksum = ConfigurationLoader.GetAgentConfigurationChecksum();
                _config = ConfigurationLoader.LoadAgentConfiguration();
                // Turns an empty result into the same invalid-configuration path that a parse
                // error takes.
                if (_config == null)
                {
                    throw new ConfigurationException($"{ConfigurationLoader.ConfigurationFile} holds no agent configuration");
                }
                // Must run before RootDataPath is read for PersistancePath, or the data folder
                // would not follow the Azure setting.
                if (_config.App_Agents != null && _config.App_Agents.Azure_Use_Local_Data)
                {
                    ConfigurationLoader.UseAzureDataFolder();
                }
                // ValidateController runs before ControllerConfiguration is built. AddAppAgents
                // then relies on its ApplicationNames, and the machine agent settings need it too,
                // so this order cannot change.
                ValidateController(_config.Controller);
                _controllerConfiguration = new ControllerConfiguration(_config.Controller);
                ValidateControllerApplications(_config);
                _machineAgentConfiguration = CreateMachineAgentConfiguration(_controllerConfiguration, _config.Machine_Agent);
                AddAppAgents(_config.App_Agents);
                // One instance is needed for both: Build numbers the activity rules, and its
                // Definitions go to the InstrumentorManager, so the ids match.
                var customActivities = new CustomActivityConfiguration();
                _activities = customActivities.Build(CreateActivities(_config.App_Agents?.Activities));
                // Loads the file again in XML form; the three filter sections are taken from
                // there.
                _sensitiveFilters.AddRange(ReadSensitiveFilters(ConfigurationLoader.LoadAgentConfigurationAsXmlNode()));

                PersistancePath = Path.Combine(ConfigurationLoader.RootDataPath, DataDirectoryName);
                // CreateDirectory does nothing for an existing folder. A failure here, as from any
                // step above, leaves the configuration invalid.
                Directory.CreateDirectory(PersistancePath);

                if (withAuxiliaryActions)
                {
                    // The pre-collected site and web garden maps are used only when both are
                    // given; otherwise IisManager gathers its own.
                    _iisManager = siteNameToInfo != null && webGardenAppPools != null
                        ? new IisManager(siteNameToInfo, webGardenAppPools)
                        : new IisManager();
                    // Without auxiliary actions, _iisManager and InstrumentationManager stay null.
                    // Every query handles that: no web garden detection, site names taken from
                    // entries, and an empty instrumentation list.
                    InstrumentationManager = new InstrumentorManager(
                        _machineAgentConfiguration.InstrumentorStatusDictionary,
                        _machineAgentConfiguration.InstrumentorArgs,
                        customActivities.Definitions,
                        _config.App_Agents?.Profiler?.Disabled_Features?.Value);
                }
                // Reached only when every step above succeeded.
                ValidConfiguration = true;
                Log.Info("Configuration loaded");
            }
            catch (Exception e)
            {
                ValidConfiguration = false;
                // Joins both messages with a space, for example "cannot parse config.xml" and
                // "unexpected element" give "cannot parse config.xml unexpected element".
                ErrorMessage = e.InnerException != null ? $"{e.Message} {e.InnerException.Message}" : e.Message;
                Log.Debug(e, "Configuration is not valid");
                // Builds the controller settings when the file was read but the failure came
                // before they were built, so GetControllerConfiguration can still answer for an
                // invalid file.
                if (_controllerConfiguration == null && _config?.Controller != null)
                {
                    _controllerConfiguration = new ControllerConfiguration(_config.Controller);
                }
            }
        }

        public bool ValidConfiguration { get; }

        /// <summary>
        /// Checksum of config.xml when it was read; null when the file could not be hashed.
        /// </summary>
        public string Checksum { get; }

        /// <summary>
        /// Null while the configuration is valid.
        /// </summary>
        public string ErrorMessage { get; }

        /// <summary>
        /// Entries of config.xml that were skipped: duplicates and entries of applications that the
        /// controller section does not name.
        /// </summary>
        public List<string> Warnings => _warnings;

        public ConfigurationLoader ConfigurationLoader { get; }

        public InstrumentorManager InstrumentationManager { get; }

        /// <summary>
        /// Folder where configuration pulled from the controller is kept between runs.
        /// </summary>
        public string PersistancePath { get; }

        /// <summary>
        /// Null when the configuration became invalid before the machine agent settings were built.
        /// </summary>
        public MachineAgentConfiguration GetCoordinatorConfiguration()
        {
            return _machineAgentConfiguration;
        }

        /// <summary>
        /// The controller settings, also for an invalid configuration whose controller section could
        /// be read; null otherwise.
        /// </summary>
        public ControllerConfiguration GetControllerConfiguration()
        {
            return _controllerConfiguration;
        }

        /// <summary>
        /// These three methods forward to the ProcessMonitor given to, or created by, the
        /// constructor.
        /// </summary>
        public void StartProcessMonitor()
        {
            _processMonitor.Start();
        }

        public void StopProcessMonitor()
        {
            _processMonitor.Stop();
        }

        public void StartMonitoringIis()
        {
            _processMonitor.StartMonitoringIis();
        }

        /// <summary>
        /// Logs ErrorMessage as an error, then each skipped entry as a warning.
        /// </summary>
        public void LogProblemReadingConfiguration()
        {
            Log.Error($"Problem reading configuration file {ConfigurationLoader.ConfigurationFile}: {ErrorMessage}");
            foreach (string warning in _warnings)
            {
                Log.Warn(warning);
            }
        }

        /// <summary>
        /// Time, in ms since the epoch, of the newest configuration known: the load of config.xml
        /// or the newest timestamp of the application-wide configuration pulled since.
        /// </summary>
        public ConfigLastUpdated GetConfigLastUpdated()
        {
            // The atomic read pairs with the CompareExchange loop in UpdateTimestamp.
            return new ConfigLastUpdated { ConfigLastupdated = Interlocked.Read(ref _configLastUpdated) };
        }

        public void UpdateTimestamp(ADHashMap<string, AgentAppWideConfigurationRequestTimestamps> multiappTimestamps)
        {
            // A null map leaves the timestamp unchanged.
            if (multiappTimestamps == null)
            {
                return;
            }
            foreach (AgentAppWideConfigurationRequestTimestamps timestamps in multiappTimestamps.Values)
            {
                // Takes the newest of the four timestamps one application reports, for example 10,
                // 40, 25 and 0 give 40.
                long newest = Math.Max(
                    Math.Max(timestamps.getApplicationConfigurationTimestamp(), timestamps.getDataGathererConfigTimestamp()),
                    Math.Max(timestamps.getInfoPointGathererConfigTimestamp(), timestamps.getAsyncTransactionConfigChangeTimestamp()));
                long current;
                // Compare-and-swap loop that only raises the value. With current 100 and newest
                // 150, CompareExchange returns 100 and the loop ends with 150 stored. If another
                // thread stored 200 in between, the exchange fails and the re-read finds 150 > 200
                // false, so 200 stays.
                while (newest > (current = Interlocked.Read(ref _configLastUpdated))
                       && Interlocked.CompareExchange(ref _configLastUpdated, newest, current) != current)
                {
                }
            }
        }

        public ProfilerConfiguration GetProfilerConfiguration(ProfilerConfigurationArgs args)
        {
            string processName = null;
            // A process that has exited or cannot be read keeps a null name. It can then be IIS
            // only through its pool id, is never matched as a Windows service, and is matched as a
            // standalone application only by the executable file read from its id.
            try
            {
                processName = _processInformation.GetProcessName(args.ProcessId);
            }
            catch (Exception e)
            {
                Log.Debug(e, $"No process with id {args.ProcessId}");
            }
            MonitoredProcessTypes monitoredProcessType;
            // Callers of this overload have no use for the process type, so it is dropped.
            return GetProfilerConfiguration(processName, args.ProcessId, args.AppPoolId, args.CoreClr, out monitoredProcessType);
        }

        /// <summary>
        /// The profiler settings for a process, or null when no entry of config.xml monitors it. An
        /// IIS worker (a pool id given, or a known IIS process name) takes its pool's profiler, or
        /// the global one; other processes take the profiler of their standalone application or
        /// Windows service entry.
        /// </summary>
        public ProfilerConfiguration GetProfilerConfiguration(string processName, int processId, string appPoolId, bool coreClr, out MonitoredProcessTypes monitoredProcessType)
        {
            // Stays None for every null return except a disabled standalone or service entry,
            // which returns null but still reports its type.
            monitoredProcessType = MonitoredProcessTypes.None;
            AppAgentsType appAgents = _config?.App_Agents;
            if (appAgents == null || !appAgents.Enabled)
            {
                return null;
            }

            ProfilerType profiler;
            if (IsIisProcess(processName, appPoolId))
            {
                if (appAgents.IIS == null || !appAgents.IIS.Enabled)
                {
                    return null;
                }
                monitoredProcessType = MonitoredProcessTypes.Iis;
                // The first IIS profiler whose pool equals appPoolId, ignoring case, else the
                // global profiler. No IIS application or pool entry is consulted, so every IIS
                // worker gets a configuration once IIS is enabled.
                profiler = appAgents.IIS.Profilers?.FirstOrDefault(p => EqualsIgnoreCase(p.Application_Pool, appPoolId))
                           ?? appAgents.Profiler;
            }
            else
            {
                // Standalone entries are tried before Windows services, so a process matching both
                // is Standalone. With no command line, entries that set Command_Line can never
                // match.
                AppAgentWithProfilerType entry = FindStandaloneApplication(processId, processName, null, null);
                if (entry != null)
                {
                    monitoredProcessType = MonitoredProcessTypes.Standalone;
                }
                else
                {
                    entry = FindWindowsService(processName, null);
                    if (entry == null)
                    {
                        return null;
                    }
                    monitoredProcessType = MonitoredProcessTypes.WindowsService;
                }
                if (!entry.Enabled)
                {
                    return null;
                }
                // The entry's own profiler replaces the global one as a whole; the settings are
                // not merged.
                profiler = entry.Profiler ?? appAgents.Profiler;
            }

            List<Instrumentation> instrumentations = InstrumentationManager != null
                ? InstrumentationManager.CreateInstrumentations(coreClr)
                : new List<Instrumentation>();
            // The value from ShouldLogProfilerDiagnostic becomes the profiler's LogLevelsEnabled.
            return CreateProfilerConfiguration(profiler, instrumentations, InstrumentorManager.ShouldLogProfilerDiagnostic());
        }

        /// <summary>
        /// The app agent settings for one AppDomain of a process, or null when no entry of
        /// config.xml covers it.
        /// </summary>
        public AppAgentConfiguration GetAppAgentConfiguration(AppAgentConfigurationArgs args)
        {
            // appAgents.Enabled is not checked here. It reaches the result as
            // configuration.Enabled, so a disabled section still yields a configuration, switched
            // off.
            AppAgentsType appAgents = _config?.App_Agents;
            if (appAgents == null)
            {
                return null;
            }

            AppAgentBaseType entry;
            string tierName;
            bool webGarden = false;
            // A site name alone is enough to take the IIS path, even when the process name is
            // unknown.
            if (IsIisProcess(ProcessNameOf(args.ProcessId), args.AppPoolId) || !string.IsNullOrEmpty(args.SiteName))
            {
                // IIS.Enabled is not checked here; FindIisEntry falls back to the automatic entry.
                if (appAgents.IIS == null)
                {
                    return null;
                }
                entry = FindIisEntry(appAgents.IIS, args.SiteName, args.AppName, args.Port, args.AppPoolId, args.AppDomainName, out tierName);
                // Web garden handling needs both a pool id and an IisManager, so it is always off
                // without auxiliary actions.
                webGarden = !string.IsNullOrEmpty(args.AppPoolId) && _iisManager != null && _iisManager.IsWebGardenAppPool(args.AppPoolId);
            }
            else
            {
                AppAgentType app = (AppAgentType)FindStandaloneApplication(args.ProcessId, ProcessNameOf(args.ProcessId), args.CommandLine, args.AppDomainName)
                                   ?? FindWindowsService(ProcessNameOf(args.ProcessId), args.AppDomainName);
                entry = app;
                tierName = app?.Tier?.Name;
            }
            if (entry == null)
            {
                Log.Debug($"No app agent configuration for process {args.ProcessId} app domain '{args.AppDomainName}'");
                return null;
            }

            // The node name comes from the environment variable first, then the entry's node, then
            // a generated name. With tier "Web" the generated name is the unique node id followed
            // by "-Web".
            string nodeName = !string.IsNullOrEmpty(args.NodeNameEnvVar)
                ? args.NodeNameEnvVar
                : (entry as AppAgentType)?.Node?.Name;
            if (string.IsNullOrEmpty(nodeName))
            {
                nodeName = Naming.GenerateUniqueNodeId() + "-" + tierName;
            }
            if (webGarden)
            {
                // Processes of one web garden pool share every other input, so the per-process
                // index keeps their node names apart, for example "Web" with index 2 gives
                // "Web-2".
                nodeName += "-" + ApplicationPoolProcessIndexManager.GetIndex(args.ProcessId, args.AppPoolId);
            }

            // Only entries that carry a profiler can override the global one.
            ProfilerType profiler = (entry as AppAgentWithProfilerType)?.Profiler ?? appAgents.Profiler;
            // Decides the custom transformation update interval: the configured interval when
            // runtime reinstrumentation is on, 0 otherwise.
            bool rejit = profiler?.Runtime_Reinstrumentation != null && profiler.Runtime_Reinstrumentation.Enabled;
            var configuration = new AppAgentConfiguration(
                controllerConfiguration: _controllerConfiguration,
                appAgentBase: entry,
                activitiesConfig: _activities,
                computerName: Environment.MachineName,
                nodeName: nodeName,
                fullNoDependencyMode: profiler?.Full_No_Dependency_Mode != null && profiler.Full_No_Dependency_Mode.Enabled,
                features: profiler?.Disabled_Features,
                uniqueHostId: Naming.GenerateUniqueHostId(),
                markNodeHistorical: webGarden && appAgents.IIS.Mark_Webgarden_Nodes_Historical,
                logPullTimeout: appAgents.Log_Pull_Timeout,
                agentPushConfig: false,
                customTransformations: InstrumentationManager?.GetCustomTransformationIdMap(),
                customTransformationsUpdateInterval: rejit ? profiler.Runtime_Reinstrumentation.Interval : 0u,
                sensitiveFiltersAsXml: _sensitiveFilters,
                configOverridePath: _config.Config_Override_Transformation);
            // Both the whole app agents section and the matched entry must be enabled.
            configuration.Enabled = appAgents.Enabled && entry.Enabled;
            configuration.TierName = tierName ?? string.Empty;
            configuration.NodeName = nodeName;
            // Entries that name no controller application report under the controller's default
            // application.
            configuration.ControllerApplication = entry.Controller_Application ?? _controllerConfiguration.DefaultApplication;
            return configuration;
        }

        /// <summary>
        /// Whether the profiler should instrument a process at all, and under which application and
        /// tier it will report.
        /// </summary>
        public ProfilerIdentityResponse GetProfilerIdentity(ProfilerIdentityRequest request)
        {
            // Starts with instrumentation off, so every early return means "do not instrument".
            var response = new ProfilerIdentityResponse { ShouldInstrument = false };
            AppAgentsType appAgents = _config?.App_Agents;
            if (appAgents == null || !appAgents.Enabled)
            {
                return response;
            }

            AppAgentBaseType entry;
            string tierName;
            ProfilerType profiler;
            if (IsIisProcess(request.ProcessName, request.AppPoolId))
            {
                if (appAgents.IIS == null || !appAgents.IIS.Enabled)
                {
                    return response;
                }
                string siteName = null;
                string appName = null;
                // Site and application are known only through the IisManager and a pool id.
                // Without them FindIisEntry skips the application entries, and the automatic entry
                // gets no tier name.
                if (_iisManager != null && !string.IsNullOrEmpty(request.AppPoolId))
                {
                    IisManager.SiteNameAndAppName siteAndApp = _iisManager.GetSiteAndApplicationForAppPool(request.AppPoolId);
                    siteName = siteAndApp.SiteName;
                    appName = siteAndApp.AppName;
                }
                // No port or app domain is passed, so entries that set either one match only
                // through "*".
                entry = FindIisEntry(appAgents.IIS, siteName, appName, null, request.AppPoolId, null, out tierName);
                profiler = appAgents.IIS.Profilers?.FirstOrDefault(p => EqualsIgnoreCase(p.Application_Pool, request.AppPoolId))
                           ?? appAgents.Profiler;
            }
            else
            {
                AppAgentWithProfilerType app = (AppAgentWithProfilerType)FindStandaloneApplication(request.ProcessId, request.ProcessName, request.CommandLine, null)
                                               ?? FindWindowsService(request.ProcessName, null);
                entry = app;
                tierName = app?.Tier?.Name;
                // Outside IIS the profiler comes from the matched entry, else the global one.
                profiler = app?.Profiler ?? appAgents.Profiler;
            }
            if (entry == null)
            {
                return response;
            }

            string applicationName = entry.Controller_Application ?? _controllerConfiguration.DefaultApplication;
            // The account name fills both CustomerName and AccountName.
            string accountName = _config.Controller?.Account?.Name ?? string.Empty;
            // A missing profiler counts as enabled; a disabled entry or a disabled profiler turns
            // instrumentation off.
            response.ShouldInstrument = entry.Enabled && (profiler == null || profiler.Enabled);
            response.CustomerName = accountName;
            response.AccountName = accountName;
            response.ApplicationName = applicationName ?? string.Empty;
            response.TierName = tierName ?? string.Empty;
            // True only when both an application and a tier name are known.
            response.ApplicationIdentityAvailable = !string.IsNullOrEmpty(applicationName) && !string.IsNullOrEmpty(tierName);
            return response;
        }

        /// <summary>
        /// Throws ConfigurationException unless the controller section names a host and a valid
        /// port.
        /// </summary>
        public static void ValidateController(ControllerType controller)
        {
            if (controller == null)
            {
                throw new ConfigurationException("The configuration has no controller section");
            }
            if (string.IsNullOrEmpty(controller.Host))
            {
                throw new ConfigurationException("The controller host is not set");
            }
            // The port range is checked only when a port is given, so 0 or 70000 is rejected and
            // an absent port passes.
            if (controller.PortSpecified && (controller.Port < 1 || controller.Port > 65535))
            {
                throw new ConfigurationException($"The controller port {controller.Port} is out of range");
            }
        }

        /// <summary>
        /// Throws ConfigurationException unless the controller section names at least one
        /// application, every name is set and unique regardless of case, and at most one is the
        /// default.
        /// </summary>
        public static void ValidateControllerApplications(AlviRelAgentType config)
        {
            ControllerType controller = config?.Controller;
            var names = new List<string>();
            int defaults = 0;
            // A single application element takes precedence over the applications list, and
            // defaults are counted only in the list. A null config or controller leaves no names
            // and throws below.
            if (controller?.Application != null)
            {
                names.Add(controller.Application.Name);
            }
            else if (controller != null && controller.ApplicationsSpecified)
            {
                foreach (ControllerTypeApplicationsApplication application in controller.Applications)
                {
                    names.Add(application.Name);
                    if (application.Default)
                    {
                        defaults++;
                    }
                }
            }
            if (names.Count == 0)
            {
                throw new ConfigurationException("The controller section names no application");
            }
            // Checked before the duplicate test, so ToLowerInvariant never receives a null name.
            if (names.Any(string.IsNullOrEmpty))
            {
                throw new ConfigurationException("A controller application has no name");
            }
            // Groups names by lower case and reports the first name of the first group with more
            // than one member, for example "Shop" and "shop" report "Shop".
            string duplicate = names.GroupBy(n => n.ToLowerInvariant()).FirstOrDefault(g => g.Count() > 1)?.First();
            if (duplicate != null)
            {
                throw new ConfigurationException($"The controller application {duplicate} is defined more than once");
            }
            if (defaults > 1)
            {
                throw new ConfigurationException("More than one controller application is marked as the default");
            }
        }

        /// <summary>
        /// Blanks the secrets of a config.xml document (account key, proxy password) so the file can
        /// leave the machine.
        /// </summary>
        public static void FilterConfigForSensitiveInformation(XmlDocument doc)
        {
            // One XPath union selects both password attributes.
            XmlNodeList secrets = doc.SelectNodes("/alvirel-agent/controller/account/@password | /alvirel-agent/controller/proxy/authentication/@password");
            if (secrets == null)
            {
                return;
            }
            foreach (XmlAttribute secret in secrets)
            {
                // Attributes are blanked rather than removed, so the document keeps its shape.
                secret.Value = string.Empty;
            }
        }

        /// <summary>
        /// Swallows lookup failures and returns null, which the callers treat as an unknown process
        /// name.
        /// </summary>
        private string ProcessNameOf(int processId)
        {
            try
            {
                return _processInformation.GetProcessName(processId);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static bool IsIisProcess(string processName, string appPoolId)
        {
            // A pool id alone marks an IIS process. Otherwise the lower-cased name is looked up,
            // so IisProcesses must be keyed in lower case.
            return !string.IsNullOrEmpty(appPoolId)
                   || (processName != null && BuiltinProcessNamesToInstrument.IisProcesses.ContainsKey(processName.ToLowerInvariant()));
        }

        /// <summary>
        /// An IIS application entry for the site and path (the longest configured path that holds
        /// the application, unless child applications are excluded), else the entry of the pool,
        /// else the automatic entry, which names the tier after the site and path.
        /// </summary>
        private AppAgentBaseType FindIisEntry(AppAgentsTypeIIS iis, string siteName, string appName, string port, string appPoolId, string appDomainName, out string tierName)
        {
            // A null or empty application name becomes "/", the site root.
            string path = NormalizeIisPath(appName);
            AppAgentsTypeIISApplicationsApplication bestApplication = null;
            if (!string.IsNullOrEmpty(siteName))
            {
                foreach (AppAgentsTypeIISApplicationsApplication application in _iisApplications)
                {
                    // The IisManager can map an entry to several site names; without it, only the
                    // entry's Site is compared.
                    IEnumerable<string> siteNames = _iisManager != null ? _iisManager.GetSiteNames(application) : new[] { application.Site };
                    if (!siteNames.Any(s => EqualsIgnoreCase(s, siteName))
                        || !MatchesIfSet(application.Port, port)
                        || !MatchesIfSet(application.App_Domain_Name, appDomainName))
                    {
                        continue;
                    }
                    string configuredPath = NormalizeIisPath(application.Path);
                    bool holds = EqualsIgnoreCase(configuredPath, path)
                                 || (!iis.Exclude_Child_Applications && IsParentPath(configuredPath, path));
                    // Longest configured path wins, and the first of equal length wins. For
                    // application "/shop/cart", entries "/" and "/shop" both hold it and "/shop"
                    // is chosen. With Exclude_Child_Applications only an exact "/shop/cart" entry
                    // holds it.
                    if (holds && (bestApplication == null || configuredPath.Length > NormalizeIisPath(bestApplication.Path).Length))
                    {
                        bestApplication = application;
                    }
                }
            }
            if (bestApplication != null)
            {
                tierName = bestApplication.Tier?.Name;
                return bestApplication;
            }

            AppAgentsTypeIISApplication_PoolsApplication_Pool pool = _iisAppPools.FirstOrDefault(p =>
                EqualsIgnoreCase(p.Name, appPoolId) && MatchesIfSet(p.App_Domain_Name, appDomainName));
            if (pool != null)
            {
                tierName = pool.Tier?.Name;
                return pool;
            }

            // The automatic tier is the site name plus the path, for example "Site1" and "/shop"
            // give "Site1/shop", while the root path gives just "Site1". A null site gives no tier
            // name.
            tierName = siteName == null ? null : siteName + (path == "/" ? string.Empty : path);
            return iis.Automatic;
        }

        private AppAgentsTypeStandalone_ApplicationsStandalone_Application FindStandaloneApplication(int processId, string processName, string commandLine, string appDomainName)
        {
            // Returning early here skips the process file lookup when no standalone entries exist.
            if (_standaloneApps.Count == 0)
            {
                return null;
            }
            string processFile = null;
            try
            {
                processFile = _processInformation.GetProcessFileName(processId);
            }
            catch (Exception e)
            {
                Log.Debug(e, $"Could not read the executable of process {processId}");
            }
            // The first entry in configuration order wins. The executable must match the process
            // file, the process name or part of the command line. Any configured command line must
            // appear in the actual one, ignoring case. A null Executable is searched as "\0", so
            // IndexOf is never passed null.
            return _standaloneApps.FirstOrDefault(app =>
                (IsSameExecutable(app.Executable, processFile) || IsSameExecutable(app.Executable, processName)
                 || (commandLine != null && commandLine.IndexOf(app.Executable ?? "\0", StringComparison.OrdinalIgnoreCase) >= 0))
                && (string.IsNullOrEmpty(app.Command_Line) || (commandLine != null && commandLine.IndexOf(app.Command_Line, StringComparison.OrdinalIgnoreCase) >= 0))
                && MatchesIfSet(app.App_Domain_Name, appDomainName));
        }

        private AppAgentsTypeWindows_ServicesWindows_Service FindWindowsService(string processName, string appDomainName)
        {
            // Without a process name the services hosted by the process cannot be looked up.
            if (_windowsServices.Count == 0 || string.IsNullOrEmpty(processName))
            {
                return null;
            }
            IList<string> serviceNames;
            try
            {
                // A failed lookup means no service match, rather than an error for the caller.
                serviceNames = WindowsServicesInformation.Singleton.GetServiceNamesFromProcessName(processName);
            }
            catch (Exception e)
            {
                Log.Debug(e, "Windows services cannot be listed");
                return null;
            }
            // The first configured service whose name equals, ignoring case, any service the
            // process hosts, and whose app domain fits.
            return _windowsServices.FirstOrDefault(s =>
                serviceNames.Any(n => EqualsIgnoreCase(n, s.Name)) && MatchesIfSet(s.App_Domain_Name, appDomainName));
        }

        private static bool IsSameExecutable(string configured, string actual)
        {
            if (string.IsNullOrEmpty(configured) || string.IsNullOrEmpty(actual))
            {
                return false;
            }
            string c = configured.Replace('\\', '/').ToLowerInvariant();
            string a = actual.Replace('\\', '/').ToLowerInvariant();
            // Slashes and case are normalized first. Configured "bin\App.exe" matches
            // "C:\svc\bin\app.exe" through the "/bin/app.exe" suffix. Configured "app" matches
            // "C:\x\app.exe" through the shared file name "app", which also matches files of that
            // name in any folder.
            return a == c || a.EndsWith("/" + c)
                   || Path.GetFileNameWithoutExtension(a) == Path.GetFileNameWithoutExtension(c);
        }

        private static string NormalizeIisPath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return "/";
            }
            path = path.Replace('\\', '/');
            // For example "shop\cart" becomes "/shop/cart". No trailing slash is removed.
            return path.StartsWith("/") ? path : "/" + path;
        }

        private static bool IsParentPath(string parent, string child)
        {
            // The root holds every path. Otherwise the child must start with the parent plus "/",
            // so "/shop" holds "/shop/cart" but not "/shopping", and "/shop/" works like "/shop".
            return parent == "/" || child.StartsWith(parent.TrimEnd('/') + "/", StringComparison.OrdinalIgnoreCase);
        }

        private static bool MatchesIfSet(string configured, string actual)
        {
            // An unset or "*" configured value matches anything, including a null actual value;
            // any other value must equal the actual one, ignoring case.
            return string.IsNullOrEmpty(configured) || configured == "*" || EqualsIgnoreCase(configured, actual);
        }

        private static bool EqualsIgnoreCase(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Keeps the entries of applications the controller section names; the others, and later
        /// duplicates, are skipped with a warning.
        /// </summary>
        private void AddAppAgents(AppAgentsType appAgents)
        {
            if (appAgents == null)
            {
                return;
            }
            // Both sets ignore case. The keys set is shared by all four kinds, and each
            // description starts with its kind, so keys of different kinds never collide.
            var applications = new HashSet<string>(_controllerConfiguration.ApplicationNames, StringComparer.OrdinalIgnoreCase);
            var keys = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // IIS entries are kept whether or not IIS is enabled; that is checked at query time.
            // Standalone and service entries are kept only when their section is enabled.
            if (appAgents.IIS != null)
            {
                AddEntries(appAgents.IIS.Applications, _iisApplications, a => $"IIS application {a.Site}{a.Path} port {a.Port} app domain {a.App_Domain_Name}", applications, keys);
                AddEntries(appAgents.IIS.Application_Pools, _iisAppPools, p => $"IIS application pool {p.Name} app domain {p.App_Domain_Name}", applications, keys);
            }
            if (appAgents.Standalone_Applications != null && appAgents.Standalone_Applications.Enabled)
            {
                AddEntries(appAgents.Standalone_Applications.Standalone_Application, _standaloneApps, a => $"standalone application {a.Executable} {a.Command_Line} app domain {a.App_Domain_Name}", applications, keys);
            }
            if (appAgents.Windows_Services != null && appAgents.Windows_Services.Enabled)
            {
                AddEntries(appAgents.Windows_Services.Windows_Service, _windowsServices, s => $"windows service {s.Name} app domain {s.App_Domain_Name}", applications, keys);
            }
        }

        private void AddEntries<T>(IEnumerable<T> entries, List<T> target, Func<T, string> describe, HashSet<string> applications, HashSet<string> keys) where T : AppAgentBaseType
        {
            if (entries == null)
            {
                return;
            }
            foreach (T entry in entries)
            {
                string key = describe(entry);
                // The duplicate test comes first and the key is recorded before the application
                // test. A repeat of an entry that was skipped for its application is therefore
                // reported as a duplicate. The first occurrence is the one kept.
                if (!keys.Add(key))
                {
                    _warnings.Add($"Configuration {key} is defined more than once, skipping it");
                }
                else if (entry.Controller_Application != null && !applications.Contains(entry.Controller_Application))
                {
                    _warnings.Add($"Configuration {key} belongs to application {entry.Controller_Application}, which the controller section does not name; skipping it");
                }
                else
                {
                    target.Add(entry);
                }
            }
        }

        /// <summary>
        /// The custom activity rules of config.xml in one document, which CustomActivityConfiguration
        /// numbers: the agents read each instrumentation's transformation id back from it.
        /// </summary>
        private static XmlDocument CreateActivities(AppAgentsTypeActivities activities)
        {
            var document = new XmlDocument();
            XmlElement root = document.CreateElement("activities");
            // The root element is always present, so the document is never empty even with no
            // rules.
            document.AppendChild(root);
            if (activities != null && activities.AnySpecified)
            {
                foreach (XmlElement rule in activities.Any)
                {
                    // Each rule belongs to the configuration's own document and must be imported,
                    // deep, before this document can take it.
                    root.AppendChild(document.ImportNode(rule, true));
                }
            }
            return document;
        }

        private static IEnumerable<XmlElement> ReadSensitiveFilters(XmlNode root)
        {
            foreach (string name in new[] { "sensitive-data-filters", "sensitive-url-filters", "sensitive-message-filters" })
            {
                // The indexer looks only at direct children of the root, taking the first element
                // of each name; a null root yields nothing.
                if (root?[name] is XmlElement filters)
                {
                    yield return filters;
                }
            }
        }

        private static MachineAgentConfiguration CreateMachineAgentConfiguration(ControllerConfiguration controller, MachineAgentType machineAgent)
        {
            // A missing machine agent section gives all the defaults below.
            machineAgent = machineAgent ?? new MachineAgentType();
            var instrumentorStatus = new Dictionary<string, bool>();
            var instrumentorArgs = new Dictionary<string, string>();
            var configuration = new MachineAgentConfiguration
            {
                ControllerConfiguration = controller,
                TierName = machineAgent.Tier?.Name ?? MachineAgentTierName,
                NodeName = machineAgent.Node?.Name ?? string.Empty,
                PerfCountersCacheTimeout = 1,
                PerfCountersUpdateInterval = 60,
                PerfCountersEnabled = true,
                HistoricalNodeUpdaterInterval = 300,
                MaxMetrics = 200,
                SnapshotConfiguration = new MachineSnapshotConfiguration(machineAgent.Machine_Snapshot),
                ClrcrashReportingConfiguration = new ClrCrashReportingConfiguration { Enabled = machineAgent.Clrcrash_Reporting != null && machineAgent.Clrcrash_Reporting.Enabled },
                ProcessMonitorConfiguration = new ProcessMonitorConfiguration { ReportAllIisProcesses = machineAgent.Process_Monitor != null && machineAgent.Process_Monitor.Report_All_Iis_Processes },
                InstrumentorStatusDictionary = instrumentorStatus,
                InstrumentorArgs = instrumentorArgs,
                PerfMetricsConfig = new PerfMetricsConfiguration(machineAgent.Metrics)
            };
            if (machineAgent.InstrumentationSpecified)
            {
                foreach (MachineAgentTypeInstrumentationInstrumentor instrumentor in machineAgent.Instrumentation)
                {
                    // A repeated instrumentor name keeps its last status in the dictionary, while
                    // the InstrumentorStatus list keeps every occurrence.
                    instrumentorStatus[instrumentor.Name] = instrumentor.Enabled;
                    configuration.InstrumentorStatus.Add(new StringBoolPair { Key = instrumentor.Name, Value = instrumentor.Enabled });
                    if (instrumentor.Args != null)
                    {
                        instrumentorArgs[instrumentor.Name] = instrumentor.Args;
                    }
                }
            }
            MachineAgentTypePerf_Counters perfCounters = machineAgent.Perf_Counters;
            if (perfCounters != null)
            {
                // Each default is replaced only when the XML marks the value as given.
                if (perfCounters.Cache_Timeout_In_SecsSpecified)
                {
                    configuration.PerfCountersCacheTimeout = perfCounters.Cache_Timeout_In_Secs;
                }
                if (perfCounters.Update_Interval_In_SecsSpecified)
                {
                    configuration.PerfCountersUpdateInterval = perfCounters.Update_Interval_In_Secs;
                }
                if (perfCounters.EnabledSpecified)
                {
                    configuration.PerfCountersEnabled = perfCounters.Enabled;
                }
                if (perfCounters.Perf_CounterSpecified)
                {
                    foreach (MachineAgentTypePerf_CountersPerf_Counter counter in perfCounters.Perf_Counter)
                    {
                        configuration.PerfCounters.Add(new PerfCounterConfiguration
                        {
                            Category = counter.Cat ?? string.Empty,
                            Name = counter.Name ?? string.Empty,
                            Instance = counter.Instance ?? string.Empty
                        });
                    }
                }
            }
            if (machineAgent.Assembly_Black_List != null)
            {
                configuration.BlacklistAfterLoads = machineAgent.Assembly_Black_List.Blacklist_After_Loads;
            }
            if (machineAgent.Historical_Nodes != null && machineAgent.Historical_Nodes.Update_Interval_In_SecsSpecified)
            {
                configuration.HistoricalNodeUpdaterInterval = machineAgent.Historical_Nodes.Update_Interval_In_Secs;
            }
            if (machineAgent.Metrics != null && machineAgent.Metrics.Max_MetricsSpecified)
            {
                configuration.MaxMetrics = machineAgent.Metrics.Max_Metrics;
            }
            return configuration;
        }

        /// <summary>
        /// The profiler message for a &lt;profiler&gt; element; a missing element gives the
        /// defaults (hooks, watchdog, assembly references and stack-walk checks on).
        /// </summary>
        private static ProfilerConfiguration CreateProfilerConfiguration(ProfilerType profiler, List<Instrumentation> instrumentations, uint logLevelsEnabled)
        {
            var configuration = new ProfilerConfiguration
            {
                CallGraphHooks = true,
                CallGraphWatchDog = true,
                Enabled = true,
                AddAssemblyReference = true,
                VerifyStackwalk = true,
                SystemHooksEnabled = true,
                RejitInterval = 60 * 1000,
                LogLevelsEnabled = logLevelsEnabled
            };
            // Added before the null check, so the defaults also carry the instrumentations.
            configuration.Instrumentations.AddRange(instrumentations);
            if (profiler == null)
            {
                return configuration;
            }

            // When a profiler element exists, these two are taken from it, not left at the
            // defaults.
            configuration.Enabled = profiler.Enabled;
            configuration.SystemHooksEnabled = profiler.System_Hooks_Enabled;
            ProfilerTypeCallgraph callgraph = profiler.Callgraph;
            if (callgraph != null)
            {
                if (callgraph.HooksSpecified) configuration.CallGraphHooks = callgraph.Hooks;
                if (callgraph.WatchdogSpecified) configuration.CallGraphWatchDog = callgraph.Watchdog;
                if (callgraph.OverridedssSpecified) configuration.CallGraphOverrideDss = callgraph.Overridedss;
                if (callgraph.OverridehooksSpecified) configuration.CallGraphOverrideHooks = callgraph.Overridehooks;
                if (callgraph.SeeddssSpecified) configuration.SeedDss = callgraph.Seeddss;
                if (callgraph.Module_BlacklistsSpecified)
                {
                    configuration.CallGraphModuleBlacklist.AddRange(callgraph.Module_Blacklists.Where(m => !string.IsNullOrEmpty(m.Name)).Select(m => m.Name));
                }
            }
            // Only the value 1 selects the verification exception mode; anything else keeps the
            // default.
            if (profiler.Treat_Verification_Exception_Methods != null && profiler.Treat_Verification_Exception_Methods.Value == 1)
            {
                configuration.TreatVerificationExceptionMethods = TreatVerificationExceptionMethods.UseProfilerFlagCorPrfDisableTransparencyChecksUnderFullTrust;
            }
            if (profiler.Poco_Instrumentations_Limit != null)
            {
                configuration.PocoInstrumentationsLimit = profiler.Poco_Instrumentations_Limit.Value;
            }
            if (profiler.Instrument_Defaultdomain != null && profiler.Instrument_Defaultdomain.EnabledSpecified)
            {
                configuration.InstrumentDefaultdomain = profiler.Instrument_Defaultdomain.Enabled;
            }
            if (profiler.Add_Assembly_Reference != null && profiler.Add_Assembly_Reference.EnabledSpecified)
            {
                configuration.AddAssemblyReference = profiler.Add_Assembly_Reference.Enabled;
            }
            if (profiler.Verify_Stackwalk != null && profiler.Verify_Stackwalk.EnabledSpecified)
            {
                configuration.VerifyStackwalk = profiler.Verify_Stackwalk.Enabled;
            }
            if (profiler.Full_No_Dependency_Mode != null)
            {
                configuration.FullNoDependencyMode = profiler.Full_No_Dependency_Mode.Enabled;
            }
            if (profiler.Inject_Fields != null && profiler.Inject_Fields.EnabledSpecified)
            {
                configuration.InjectFields = profiler.Inject_Fields.Enabled;
            }
            if (profiler.Validate_Il != null && profiler.Validate_Il.EnabledSpecified)
            {
                configuration.ValidateIl = profiler.Validate_Il.Enabled;
            }
            if (profiler.FiltersSpecified)
            {
                foreach (ProfilerTypeFiltersFilter filter in profiler.Filters.Where(f => !string.IsNullOrEmpty(f.Text)))
                {
                    configuration.AssemblyBlackList.Add(new FilterConfiguration
                    {
                        Match = new StringMatch { Text = filter.Text, MatchType = ParseEnum(filter.Filter_Match_Type, StringMatchType.Equals) },
                        OnType = ParseEnum(filter.Filter_On_Type, FilterOnType.Function),
                        IncludeFunctionIfRuleApplies = filter.Include_Function_If_Rule_Applies,
                        Explicit = filter.Explicit
                    });
                }
            }
            if (profiler.Assembly_White_List?.Assembly != null)
            {
                foreach (ProfilerTypeAssembly_White_ListAssembly assembly in profiler.Assembly_White_List.Assembly.Where(a => !string.IsNullOrEmpty(a.Text)))
                {
                    configuration.AssemblyWhiteList.Add(new StringMatch { Text = assembly.Text, MatchType = ParseEnum(assembly.Filter_Match_Type, StringMatchType.Equals) });
                }
            }
            if (profiler.Advanced_Performance != null)
            {
                // Cast by number, so the XML value must equal the NGENOption member's numeric
                // value.
                configuration.NgenOption = (NGENOption)profiler.Advanced_Performance.Option;
                if (profiler.Advanced_Performance.Assembly != null)
                {
                    configuration.NgenAssemblies.AddRange(profiler.Advanced_Performance.Assembly.Where(a => !string.IsNullOrEmpty(a.Name)).Select(a => a.Name));
                }
            }
            // ELT settings are sent only when ELT is enabled; otherwise EltConfiguration stays
            // unset.
            if (profiler.Elt != null && profiler.Elt.Enabled)
            {
                var elt = new ELTConfiguration
                {
                    UseInstrumentorTriggers = profiler.Elt.Use_Instrumentor_Triggers,
                    LogPath = profiler.Elt.Log_Path ?? string.Empty,
                    Delay = profiler.Elt.Delay,
                    Duration = profiler.Elt.Duration
                };
                if (profiler.Elt.RulesSpecified)
                {
                    foreach (ProfilerTypeEltRulesRule rule in profiler.Elt.Rules)
                    {
                        elt.Rules.Add(new ELTRule
                        {
                            Text = rule.Text ?? string.Empty,
                            MatchType = ParseEnum(rule.Match_Type, FilterOnType.Function),
                            MatchOp = ParseEnum(rule.Match_Op, StringMatchType.Equals),
                            RuleType = ParseEnum(rule.Rule_Type, FilterAction.None)
                        });
                    }
                }
                configuration.EltConfiguration = elt;
            }
            if (profiler.Successful_Exit_Code != null)
            {
                configuration.SuccessfulExitCode = profiler.Successful_Exit_Code.Value;
            }
            if (profiler.Event_Mask != null)
            {
                configuration.EventMask = profiler.Event_Mask.Value;
                if (profiler.Event_Mask.FilterSpecified)
                {
                    configuration.EventMaskFilter = profiler.Event_Mask.Filter;
                }
            }
            if (profiler.Event_Mask_Overrides?.Inlining != null)
            {
                configuration.EventMaskOverrides = new ProfilerConfiguration.Types.EventMaskOverrides
                {
                    Inlining = (InliningMode)profiler.Event_Mask_Overrides.Inlining.Mode
                };
            }
            // A present element sets the interval and retry even when reinstrumentation is
            // disabled.
            if (profiler.Runtime_Reinstrumentation != null)
            {
                configuration.RejitEnabled = profiler.Runtime_Reinstrumentation.Enabled;
                configuration.RejitInterval = profiler.Runtime_Reinstrumentation.Interval;
                configuration.RejitConfigUpdateRetry = profiler.Runtime_Reinstrumentation.Config_Update_Retry;
            }
            if (profiler.Instrumentation_Launchcondition != null)
            {
                configuration.InstrumentationLaunchconditionEnabled = profiler.Instrumentation_Launchcondition.Enabled;
                if (profiler.Instrumentation_Launchcondition.ProcessesSpecified)
                {
                    foreach (ProfilerTypeInstrumentation_LaunchconditionProcessesProcess process in profiler.Instrumentation_Launchcondition.Processes)
                    {
                        configuration.InstrumentationLaunchconditionWhitelist.Add(new LaunchCondition
                        {
                            ProcessName = process.Name ?? string.Empty,
                            LaunchCondition_ = process.Launchcondition ?? string.Empty
                        });
                    }
                }
            }
            if (profiler.Agent_Bootstrap_InstrumentationsSpecified)
            {
                foreach (ProfilerTypeAgent_Bootstrap_InstrumentationsInstrumentation bootstrap in profiler.Agent_Bootstrap_Instrumentations)
                {
                    configuration.AgentBootstrapSupplementalList.Add(new AgentBootstrapInstrumentation
                    {
                        FullMethodSignature = bootstrap.Fullmethodsignature ?? string.Empty,
                        Enabled = bootstrap.Enabled,
                        TransformationType = bootstrap.Method_Transformation_Type == ProfilerTypeAgent_Bootstrap_InstrumentationsInstrumentationMethod_Transformation_Type.Epilogue
                            ? MethodTransformationType.BootstrapEpilogue
                            : MethodTransformationType.BootstrapPrologue
                    });
                }
            }
            return configuration;
        }

        /// <summary>
        /// Reads an XML enumeration value such as "starts-with" or "FUNCTION" into the enum member
        /// of that name; a missing or unknown value gives the fallback.
        /// </summary>
        private static T ParseEnum<T>(string value, T fallback) where T : struct
        {
            if (string.IsNullOrEmpty(value))
            {
                return fallback;
            }
            T result;
            // Hyphens and underscores are removed and case is ignored, so "starts-with" becomes
            // "startswith" and matches a member named StartsWith. Enum.TryParse also accepts a
            // numeric string and returns that number even when no member has it.
            return Enum.TryParse(value.Replace("-", string.Empty).Replace("_", string.Empty), true, out result) ? result : fallback;
        }
    }
}
