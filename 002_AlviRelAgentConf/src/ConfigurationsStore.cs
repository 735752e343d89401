/*
 * Holds agent configuration entries for IIS applications, IIS application pools, standalone
 * applications and Windows services, each in a dictionary keyed by a nested key class, plus
 * separate profiler settings keyed by app pool id, executable name or service name. Entries come
 * in through the AddConfig overloads. These drop duplicate keys and entries whose controller
 * application is not among the names taken from the controller configuration at construction, and
 * record a warning for each. Lookups go through GetConfigInternal, which retries a miss with the
 * app domain replaced by the '*' wildcard. IIS lookups also retry with port '*', and standalone
 * lookups walk path suffixes of the executable name, trying command-line suffix matches first. The
 * key classes normalise their fields (lower case, wildcard defaults, a 'dotnet' suffix on
 * executables) so that stored and looked-up keys compare equal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlviRel.Agent.Conf.Types;
using NLog;

using IO = System.IO;

namespace AlviRel.Agent.Conf
{
    /// <summary>
    /// The configuration entity that we use to load/save and manage our XML configuration
    /// files.
    /// </summary>
    public class ConfigurationsStore
    {
        // controller
        private readonly ControllerConfiguration _controller;

        // machine agent
        private readonly MachineAgentConfiguration _machineAgent;

        // APP_AGENTS
        private readonly Dictionary<IisAppConfigKey, AppAgentsTypeIISApplication>
            _iisApps = new Dictionary<IisAppConfigKey, AppAgentsTypeIISApplication>();

        /// <summary>
        /// Keyed by app domain plus app pool id; the id part of the key compares
        /// case-insensitively.
        /// </summary>
        private readonly Dictionary<IisAppPoolConfigKey, AppAgentsTypeIISApplicationpool>
            _iisAppPools = new Dictionary<IisAppPoolConfigKey, AppAgentsTypeIISApplicationpool>();

        /// <summary>
        /// Standalone entries keyed by app domain, normalised executable name and command line;
        /// lookups by key always use the placeholder command line, so only entries added without
        /// one are reached this way.
        /// </summary>
        private readonly
            Dictionary<StandaloneAppConfigKey, AppAgentsTypeStandaloneapplicationsStandaloneapplication>
            _standaloneApps =
                new Dictionary<StandaloneAppConfigKey, AppAgentsTypeStandaloneapplicationsStandaloneapplication>();

        /// <summary>
        /// Windows service entries keyed by app domain and a case-sensitive service name.
        /// </summary>
        private readonly Dictionary<WindowsServiceAppConfigKey, AppAgentsTypeWindowsservicesWindowsservice>
            _windowsServices =
                new Dictionary<WindowsServiceAppConfigKey, AppAgentsTypeWindowsservicesWindowsservice>();

        // PROFILER
        private readonly Dictionary<string, ProfilerType> _iisAppPoolsProfilerConfig =
            new Dictionary<string, ProfilerType>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Profiler settings per normalised executable name (lower case, 'dotnet' suffix), filled
        /// only by the standalone AddConfig and read by walking path suffixes.
        /// </summary>
        private readonly Dictionary<string, ProfilerType> _standaloneAppsProfilerConfig =
            new Dictionary<string, ProfilerType>();

        /// <summary>
        /// Profiler settings per service name, compared case-sensitively by the default comparer.
        /// </summary>
        private readonly Dictionary<string, ProfilerType> _windowsServicesProfilerConfig =
            new Dictionary<string, ProfilerType>();

        /// <summary>
        /// Command-line index: for each normalised executable name, the configs that carry a
        /// non-empty command line, in the order they were added; GetConfig returns the first one
        /// whose command line is a suffix of the requested one.
        /// </summary>
        private readonly Dictionary<string, ICollection<AppAgentsTypeStandaloneapplicationsStandaloneapplication>>
            _standaloneAppsByExecutable =
                new Dictionary<string, ICollection<AppAgentsTypeStandaloneapplicationsStandaloneapplication>>();

        /// <summary>
        /// Used as a set of allowed controller application names; the values are always null and
        /// only ContainsKey is consulted.
        /// </summary>
        private readonly Dictionary<string, object> _loadableApplications = new Dictionary<string, object>();

        /// <summary>
        /// Collects one message for each config skipped as a duplicate or as belonging to an
        /// application that is not loaded; Warnings exposes this list directly.
        /// </summary>
        private readonly List<string> _warnings = new List<string>();

        private readonly Logger _logger;

        /// <summary>
        /// When controller is null the allowed-name set stays empty, so every later config that
        /// names a controller application is rejected; configs with a null controller application
        /// are accepted either way.
        /// </summary>
        public ConfigurationsStore(Logger logger, ControllerConfiguration controller)
        {
            _logger = logger;
            _controller = controller;

            // We need to make sure we're going to run this with only the set of app_names
            // contained in the *global-agent-cfg.xml* in <application name="..." />.
            // Populating a dictionary using this list will let us verify that and skip any
            // entry outside of the list.
            if (_controller != null)
            {
                foreach (string applicationName in _controller.application_names)
                {
                    // Dictionary.Add throws ArgumentException if application_names contains the
                    // same name twice.
                    _loadableApplications.Add(applicationName, null);
                }
            }
        }

        /// <summary>
        /// Always builds a non-null ControllerConfiguration, and this is the only constructor that
        /// sets MachineAgent; with the other constructor MachineAgent stays null.
        /// </summary>
        public ConfigurationsStore(
            Logger logger,
            ControllerType controller,
            MachineAgentType machineAgent)
            : this(logger, new ControllerConfiguration(controller))
        {
            _machineAgent = new MachineAgentConfiguration(_controller, machineAgent);
        }

        public ControllerConfiguration Controller
        {
            get { return _controller; }
        }

        public MachineAgentConfiguration MachineAgent
        {
            get { return _machineAgent; }
        }

        public List<string> Warnings
        {
            get { return _warnings; }
        }

        public ProfilerType GetProfilerForAppPool(string appPoolId)
        {
            ProfilerType profilerForAppPool;
            // The app pool profiler map uses a case-insensitive comparer, so 'Pool1' and 'pool1'
            // find the same entry; on a miss the out value keeps its default, and that default is
            // returned.
            _iisAppPoolsProfilerConfig.TryGetValue(appPoolId, out profilerForAppPool);
            return profilerForAppPool;
        }

        public Dictionary<string, ProfilerType> GetProfilersForAppPools()
        {
            // Returns the live dictionary, not a copy, so changes made by the caller alter the
            // store.
            return _iisAppPoolsProfilerConfig;
        }

        public void AddConfig(ProfilerType profilerConfiguration, string appPoolId)
        {
            // Overwrites any earlier profiler for the same id, unlike the app-level AddConfig
            // overloads, which keep the first entry.
            _iisAppPoolsProfilerConfig[appPoolId] = profilerConfiguration;
        }

        public ProfilerType GetProfilerForStandaloneApplication(string processFileName)
        {
            // Segments run from the full normalised path down to the bare file name, so the most
            // specific configured match wins; e.g. 'C:\Apps\Foo.exe' on Windows tries
            // 'c:\apps\foo.exedotnet', then 'apps\foo.exedotnet', then 'foo.exedotnet'.
            IEnumerable<string> executableNameSegments = GetExecutableNameSegments(processFileName);
            foreach (string eachExecutableNameSegment in executableNameSegments)
            {
                ProfilerType profilerForStandaloneApp;
                if (_standaloneAppsProfilerConfig.TryGetValue(eachExecutableNameSegment, out profilerForStandaloneApp))
                    return profilerForStandaloneApp;
            }
            return null;
        }

        public Dictionary<string, ProfilerType> GetProfilersForStandaloneApplications()
        {
            return _standaloneAppsProfilerConfig;
        }

        public ProfilerType GetProfilerForWindowsService(string serviceName)
        {
            ProfilerType profilerForWindowsService;
            _windowsServicesProfilerConfig.TryGetValue(serviceName, out profilerForWindowsService);
            return profilerForWindowsService;
        }

        public Dictionary<string, ProfilerType> GetProfilersForWindowsService()
        {
            return _windowsServicesProfilerConfig;
        }

        public void AddConfigForWindowsService(ProfilerType profilerConfiguration, string serviceName)
        {
            _windowsServicesProfilerConfig[serviceName] = profilerConfiguration;
        }

        // IIS Apps
        public int IisAppCount
        {
            get { return _iisApps.Count; }
        }

        public IEnumerable<AppAgentsTypeIISApplication> GetIisAppConfigs()
        {
            // Returns the store's live value collection.
            return _iisApps.Values;
        }

        public AppAgentsTypeIISApplication GetConfig(IisAppConfigKey key)
        {
            // First try the exact key, which GetConfigInternal also retries with app domain '*'.
            AppAgentsTypeIISApplication appAgentsTypeIisApplication = GetConfigInternal(_iisApps, key);
            if (appAgentsTypeIisApplication != null)
                return appAgentsTypeIisApplication;

            // Then retry with port '*', again with and without the wildcard app domain. This gives
            // up to four lookups in order: (domain, port), ('*', port), (domain, '*'), ('*', '*').
            // Site and path are already lower case from the key's constructor.
            var anyPortKey = new IisAppConfigKey(key.AppDomainName, key.Site, key.Path, "*");
            return GetConfigInternal(_iisApps, anyPortKey);
        }

        public void AddConfig(IisAppConfigKey key, AppAgentsTypeIISApplication config)
        {
            this.SafeAddConfigInternal<IisAppConfigKey, AppAgentsTypeIISApplication>(this._iisApps, key, config);
        }

        // IIS App Pools
        public int IisAppPoolCount
        {
            get { return _iisAppPools.Count; }
        }

        public AppAgentsTypeIISApplicationpool GetConfig(IisAppPoolConfigKey key)
        {
            // No port fallback here; only the app-domain wildcard retry applies.
            return GetConfigInternal(_iisAppPools, key);
        }

        public void AddConfig(IisAppPoolConfigKey key, AppAgentsTypeIISApplicationpool config)
        {
            this.SafeAddConfigInternal<IisAppPoolConfigKey, AppAgentsTypeIISApplicationpool>(this._iisAppPools, key, config);
        }

        // Windows Services
        public int WindowsServiceCount
        {
            get { return _windowsServices.Keys.Count; }
        }

        public IEnumerable<AppAgentsTypeWindowsservicesWindowsservice> GetWindowsServiceConfigs()
        {
            return _windowsServices.Values;
        }

        public AppAgentsTypeWindowsservicesWindowsservice GetConfig(WindowsServiceAppConfigKey key)
        {
            return GetConfigInternal(_windowsServices, key);
        }

        public void AddConfig(
            WindowsServiceAppConfigKey key,
            AppAgentsTypeWindowsservicesWindowsservice config, ProfilerType profilerConfig)
        {
            // The config may be skipped here, but the profiler step below runs either way.
            this.SafeAddConfigInternal<WindowsServiceAppConfigKey, AppAgentsTypeWindowsservicesWindowsservice>(this._windowsServices, key, config);
            // The profiler map is keyed by service name only, so the first profiler for a service
            // is kept unless a later key's app domain ends with '*'. Example: ('a', svc, P1)
            // stores P1; ('b', svc, P2) leaves P1; ('*', svc, P3) replaces it with P3.
            // AppDomainName is never null because the base key substitutes '*'.
            if (!_windowsServicesProfilerConfig.ContainsKey(key.ServiceName) || key.AppDomainName.EndsWith("*"))
            {
                _windowsServicesProfilerConfig[key.ServiceName] = profilerConfig;
            }
        }

        // Standalone Apps
        public IEnumerable<AppAgentsTypeStandaloneapplicationsStandaloneapplication>
            GetStandaloneApplicationConfigs()
        {
            return _standaloneApps.Values;
        }

        public AppAgentsTypeStandaloneapplicationsStandaloneapplication GetConfig(
            StandaloneAppConfigKey key)
        {
            // key.ExecutableName is already normalised; normalising it again changes nothing,
            // because lower-casing repeats cleanly and the 'dotnet' suffix is not added twice.
            IEnumerable<string> executableNameSegments = GetExecutableNameSegments(key.ExecutableName);
            foreach (string eachExecutableNameSegment in executableNameSegments)
            {
                if (_logger.IsDebugEnabled)
                {
                    _logger.Debug(string.Format("Trying to get config for {0} process", eachExecutableNameSegment));
                }

                ICollection<AppAgentsTypeStandaloneapplicationsStandaloneapplication> configList;
                // For each segment, command-line matches are checked before the keyed fallback, so
                // a command-line config beats a keyed entry for the same segment, while any match
                // on a longer segment beats both for a shorter one.
                if (_standaloneAppsByExecutable.TryGetValue(eachExecutableNameSegment, out configList))
                {
                    foreach (AppAgentsTypeStandaloneapplicationsStandaloneapplication eachconfig in configList)
                    {
                        // Suffix match: a stored command line 'run --x' matches a request whose
                        // command line is 'app.exe run --x'. A request without a command line
                        // carries the placeholder text, which is compared in the same way.
                        if (key.CmdLine.EndsWith(eachconfig.commandline))
                        {
                            if (_logger.IsDebugEnabled)
                            {
                                _logger.Debug(string.Format("Returning config for {0}", eachconfig.commandline));
                            }
                            return eachconfig;
                        }
                    }
                }

                // Falls back to the keyed store with a null command line, which the key turns into
                // the placeholder, so only entries added without a command line match here;
                // GetConfigInternal also retries with app domain '*'.
                var standaloneAppConfigKey = new StandaloneAppConfigKey(key.AppDomainName, eachExecutableNameSegment, null);
                AppAgentsTypeStandaloneapplicationsStandaloneapplication standaloneAppConfig =
                    GetConfigInternal(_standaloneApps, standaloneAppConfigKey);
                if (standaloneAppConfig != null)
                {
                    if (_logger.IsDebugEnabled)
                    {
                        _logger.Debug("Config Key is WildCard");
                    }
                    return standaloneAppConfig;
                }
            }

            // Null when no segment matched.
            return null;
        }

        public void AddConfig(
            StandaloneAppConfigKey key,
            AppAgentsTypeStandaloneapplicationsStandaloneapplication config, ProfilerType profilerConfig)
        {
            this.SafeAddConfigInternal<StandaloneAppConfigKey, AppAgentsTypeStandaloneapplicationsStandaloneapplication>(this._standaloneApps, key, config);
            // Same first-wins rule as for Windows services, keyed by the normalised executable
            // name, so GetProfilerForStandaloneApplication finds the entry through the same
            // segment walk.
            if (!this._standaloneAppsProfilerConfig.ContainsKey(key.ExecutableName) || key.AppDomainName.EndsWith("*"))
            {
                this._standaloneAppsProfilerConfig[key.ExecutableName] = profilerConfig;
            }
            // Configs without a command line are reachable only through the keyed store.
            if (string.IsNullOrEmpty(config.commandline))
            {
                return;
            }
            // Creates the list on first use; later configs for the same executable are appended,
            // so the list keeps the order in which they were added.
            if (!this._standaloneAppsByExecutable.ContainsKey(key.ExecutableName))
            {
                this._standaloneAppsByExecutable[key.ExecutableName] = new List<AppAgentsTypeStandaloneapplicationsStandaloneapplication>();
            }
            this._standaloneAppsByExecutable[key.ExecutableName].Add(config);
        }

        // Configs cached
        private V GetConfigInternal<K, V>(Dictionary<K, V> configsCache, K key) where K : BaseConfigKey where V : AppAgentBaseType
        {
            V configInternal;
            // Exact match first.
            if (configsCache.TryGetValue(key, out configInternal))
            {
                return configInternal;
            }
            // A key that already uses the wildcard has nothing further to try; configInternal
            // holds null here, since V is a reference type and TryGetValue failed.
            if (string.Equals(key.AppDomainName, "*"))
            {
                return configInternal;
            }
            // Builds a copy of the key with app domain '*' through the (string, same key type)
            // constructor that each key class here defines, copying the other fields unchanged; a
            // miss leaves the result null.
            K anyAppDomainKey = (K)Activator.CreateInstance(typeof(K), new object[] { "*", key });
            configsCache.TryGetValue(anyAppDomainKey, out configInternal);
            return configInternal;
        }

        private void SafeAddConfigInternal<K, V>(
          Dictionary<K, V> configsCache, K key, V config)
          where V : AppAgentBaseType
        {
            string message;
            // The first definition wins: a repeated key is logged at debug level, recorded in
            // Warnings and dropped.
            if (configsCache.ContainsKey(key))
            {
                message = string.Format("Configuration {0} is defined more than once, skipping it", key);
                _logger.Debug(message);
                _warnings.Add(message);
                return;
            }

            // A config tied to a controller application outside the allowed set is dropped the
            // same way; a null controllerapplication skips this check.
            if (config.controllerapplication != null && !_loadableApplications.ContainsKey(config.controllerapplication))
            {
                message = string.Format("Configuration {0} belongs to an application that is not loaded, skipping it", key);
                _logger.Debug(message);
                _warnings.Add(message);
                return;
            }

            configsCache.Add(key, config);
        }

        private static IEnumerable<string> GetExecutableNameSegments(string processName)
        {
            int startLocation;
            string eachSegmentName = ConfigurationsStore.GetSegmentName(processName);
            var strList = new List<string>();
            strList.Add(eachSegmentName);
            // Starting the search at index 1 means a separator at position 0 never splits the
            // name. Each pass drops everything up to and including the next separator, and the
            // loop ends when no separator remains.
            while ((startLocation = eachSegmentName.IndexOf(IO.Path.DirectorySeparatorChar, 1)) > 0)
            {
                eachSegmentName = eachSegmentName.Substring(startLocation + 1);
                strList.Add(eachSegmentName);
            }
            return strList;
        }

        private static string GetSegmentName(string processName)
        {
            // Lower-cases the name, appends 'dotnet' unless it is already there, and turns the
            // alternate separator into the primary one: 'Tools/App.EXE' becomes
            // 'tools\app.exedotnet' on Windows, while 'mydotnet' is left as it is.
            processName = processName.ToLower();
            if (!processName.EndsWith("dotnet"))
            {
                processName = string.Concat(processName, "dotnet");
            }
            return processName.Replace(IO.Path.AltDirectorySeparatorChar, IO.Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// Base config key including at least an AppDomain name
        /// </summary>
        public abstract class BaseConfigKey
        {
            public const string WildCard = "*";
            private readonly string _appDomainName;

            protected BaseConfigKey(string appDomainName)
            {
                // A null app domain becomes the wildcard, so AppDomainName is never null and the
                // EndsWith and hash calls on it never receive null.
                this._appDomainName = appDomainName ?? "*";
            }

            internal protected string AppDomainName
            {
                get { return this._appDomainName; }
            }

            public override bool Equals(object obj)
            {
                if (obj == null)
                    return false;
                BaseConfigKey other = obj as BaseConfigKey;
                if (other == null)
                    return false;
                // Compares only the app domain, ordinally and case-sensitively; subclasses call
                // this first and then check their own type and fields.
                return string.Equals(this._appDomainName, other._appDomainName);
            }

            public override int GetHashCode()
            {
                // Hash seed that subclasses extend as num * 29 + field hash; in an unchecked
                // context the multiplication wraps on overflow.
                return 493 + this._appDomainName.GetHashCode();
            }

            public override string ToString()
            {
                return AppDomainName;
            }
        }

        /// <summary>
        /// Configuration key for an IIS app
        /// </summary>
        public class IisAppConfigKey : BaseConfigKey
        {
            private readonly string _site;
            private readonly string _path;
            private readonly string _port;

            public IisAppConfigKey(string appDomainName, string site, string path, string port)
              : base(appDomainName)
            {
                // Site and path are lower-cased so that lookups ignore their case, and a null site
                // or path throws here. The port is kept as given and compared case-sensitively,
                // with null meaning '*'.
                this._site = site.ToLower();
                this._path = path.ToLower();
                this._port = port ?? "*";
            }

            /// <summary>
            /// Copy with a different app domain, used by GetConfigInternal's wildcard retry; the
            /// copied fields are already normalised.
            /// </summary>
            public IisAppConfigKey(string appDomainName, IisAppConfigKey other)
              : base(appDomainName)
            {
                this._site = other._site;
                this._path = other._path;
                this._port = other._port;
            }

            internal protected string Site
            {
                get { return this._site; }
            }

            internal protected string Path
            {
                get { return this._path; }
            }

            internal protected string Port
            {
                get { return this._port; }
            }

            public override bool Equals(object obj)
            {
                if (!base.Equals(obj))
                    return false;
                IisAppConfigKey other = obj as IisAppConfigKey;
                if (other == null)
                    return false;
                return string.Equals(this._site, other._site)
                    && string.Equals(this._path, other._path)
                    && this._port.Equals(other._port);
            }

            public override int GetHashCode()
            {
                int num = base.GetHashCode();
                num = num * 29 + this._site.GetHashCode();
                num = num * 29 + this._path.GetHashCode();
                num = num * 29 + this._port.GetHashCode();
                return num;
            }

            public override string ToString()
            {
                // Used in the skip warnings; the app domain is not included.
                return string.Format("IISSite - {0} {1} {2}", Site, Path, Port);
            }
        }

        /// <summary>
        /// Configuration for an IIS application pool
        /// </summary>
        public class IisAppPoolConfigKey : BaseConfigKey
        {
            private readonly string _appPoolId;

            public IisAppPoolConfigKey(string appDomainName, string appPoolId)
              : base(appDomainName)
            {
                this._appPoolId = appPoolId;
            }

            public IisAppPoolConfigKey(string appDomainName, IisAppPoolConfigKey other)
              : base(appDomainName)
            {
                this._appPoolId = other._appPoolId;
            }

            internal protected string AppPoolId
            {
                get { return this._appPoolId; }
            }

            public override bool Equals(object obj)
            {
                if (!base.Equals(obj))
                    return false;
                IisAppPoolConfigKey other = obj as IisAppPoolConfigKey;
                if (other == null)
                    return false;
                // Case-insensitive id comparison, matching the app pool profiler map; GetHashCode
                // uses the same comparer, so equal keys hash equally.
                return StringComparer.OrdinalIgnoreCase.Equals(this._appPoolId, other._appPoolId);
            }

            public override int GetHashCode()
            {
                int num = base.GetHashCode();
                num = num * 29 + StringComparer.OrdinalIgnoreCase.GetHashCode(this._appPoolId);
                return num;
            }

            public override string ToString()
            {
                return string.Format("AppPool - {0}", AppPoolId);
            }
        }

        /// <summary>
        /// Configuration for a Standalone application
        /// </summary>
        public class StandaloneAppConfigKey : BaseConfigKey
        {
            private readonly string _executableName;
            private readonly string _cmdLine;

            public StandaloneAppConfigKey(string appDomainName, string executableName, string cmdLine)
              : base(appDomainName)
            {
                // Normalised the same way as lookup segments, so a key for 'Foo.exe' matches the
                // lookup segment 'foo.exedotnet'.
                this._executableName = ConfigurationsStore.GetSegmentName(executableName);
                // A missing command line becomes a fixed placeholder, so such keys compare equal
                // to each other and hashing never meets null.
                this._cmdLine = cmdLine ?? "nonsegmentedcommandline";
            }

            public StandaloneAppConfigKey(string appDomainName, StandaloneAppConfigKey other)
              : base(appDomainName)
            {
                this._executableName = other._executableName;
                this._cmdLine = other._cmdLine;
            }

            internal protected string ExecutableName
            {
                get { return this._executableName; }
            }

            internal protected string CmdLine
            {
                get { return this._cmdLine; }
            }

            public override bool Equals(object obj)
            {
                if (!base.Equals(obj))
                    return false;
                StandaloneAppConfigKey other = obj as StandaloneAppConfigKey;
                if (other == null)
                    return false;
                return string.Equals(this._executableName, other._executableName)
                    && this._cmdLine.Equals(other._cmdLine);
            }

            public override int GetHashCode()
            {
                int num = base.GetHashCode();
                num = num * 29 + this._executableName.GetHashCode();
                num = num * 29 + this._cmdLine.GetHashCode();
                return num;
            }

            public override string ToString()
            {
                // Leaves out the app domain and command line, so warnings for keys that differ
                // only in those read the same.
                return string.Format("StandaloneApp - {0}", ExecutableName);
            }
        }

        /// <summary>
        /// Configuration for a Windows Service
        /// </summary>
        public class WindowsServiceAppConfigKey : BaseConfigKey
        {
            private readonly string _serviceName;

            public WindowsServiceAppConfigKey(string appDomainName, string serviceName)
              : base(appDomainName)
            {
                this._serviceName = serviceName;
            }

            public WindowsServiceAppConfigKey(string appDomainName, WindowsServiceAppConfigKey other)
              : base(appDomainName)
            {
                this._serviceName = other._serviceName;
            }

            internal protected string ServiceName
            {
                get { return this._serviceName; }
            }

            public override bool Equals(object obj)
            {
                if (!base.Equals(obj))
                    return false;
                WindowsServiceAppConfigKey other = obj as WindowsServiceAppConfigKey;
                if (other == null)
                    return false;
                // Service names compare case-sensitively, as does the profiler map keyed by them.
                return string.Equals(this._serviceName, other._serviceName);
            }

            public override int GetHashCode()
            {
                int num = base.GetHashCode();
                num = num * 29 + this._serviceName.GetHashCode();
                return num;
            }

            public override string ToString()
            {
                return string.Format("WinService - {0}", ServiceName);
            }
        }
    }
}
