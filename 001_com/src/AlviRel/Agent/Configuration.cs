/*
 * Builds the agent's application configuration once, in the constructor. It either reads a local
 * standalone config file or asks the agent communicator, sending details of the current process:
 * app domain, app name, site, port, app pool, command line and a node-name environment variable.
 * The result is adjusted by ValidateAndFixConfig and stored in _config, and the properties built
 * on _config fall back to defaults when it is null, so a failed load leaves a usable but disabled
 * object. When the configuration asks for periodic custom-transformation refreshes, the
 * constructor also builds an updater that shares the published mapper, and
 * SetupCustomTransformationMapUpdates must be called afterwards to schedule it.
 */
using AlviRel.Agent.Conf;
using AlviRel.Agent.Conf.Standalone;
using AlviRel.Agent.Conf.Types;
using AlviRel.Agent.Communication.IPC.Proto;
using AlviRel.Agent.Configurations;
using AlviRel.Common.Utilities;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.config;
using com.alvirel.ee.agent.util.scrub;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.system;
using com.alvirel.ee.util.xml;
using com.alvirel.org.w3c.dom;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml;

namespace AlviRel.Agent
{
    using Types = Conf.Types;
    using AgentSchedulerManager = com.alvirel.ee.agent.configuration.impl.AgentSchedulerManager;
    using ConfigurationChannelHelper = com.alvirel.ee.agent.appagent.kernel.config.xml.ConfigurationChannelHelper;
    using DotNetAgent = com.alvirel.ee.agent.appagent.kernel.DotNetAgent;
    using IAgentRunnable = com.alvirel.ee.util.csspecific.threads.IAgentRunnable;

    public class Configuration : IAgentConfiguration
    {
        /// <summary>
        /// Name of the system property that LoadStandaloneAgentConfig reads when the standalone
        /// file gives no unique host id.
        /// </summary>
        private static string UNIQUE_HOST_ID = "UNIQUE_HOST_ID"; //As we realised that Java agent is depending this java.lang.util.property value

        private readonly StandaloneAgentConfiguration _standalone;

        public StandaloneAgentConfiguration Standalone => _standalone;
        /// <summary>
        /// Assigned only when a configuration was loaded; it stays null when loading throws first
        /// or returns nothing.
        /// </summary>
        public ICustomTransformationIdResolver InstrumentationIdMapper { get; }

        private readonly AppAgentConfiguration _config;
        private ISensitiveDataScrubber _dataScrubber;
        /// <summary>
        /// Null unless the loaded configuration has a non-zero CustomTransformationsUpdateInterval;
        /// SetupCustomTransformationMapUpdates does nothing while it is null.
        /// </summary>
        private readonly CustomTransformationsUpdatePeriodicUpdater _customTransformationsUpdater;

        /// <summary>
        /// A command line longer than this many characters still appears in the startup info log,
        /// but it is sent on as an empty string.
        /// </summary>
        private const int CommandLineLimit = 65536;
        /// <summary>
        /// Log pull timeout written into every configuration built by LoadStandaloneAgentConfig.
        /// </summary>
        private const int _DefaultLogPullTimeout = 60000;

        /// <summary>
        /// Changes the configuration in place before it is stored. On Core CLR it forces full
        /// no-dependency mode. When an Ipc section exists, it lets environment variables override
        /// that section. When both a certificate file and a certificate directory are set, it
        /// clears the directory so that only the file is used.
        /// </summary>
        private void ValidateAndFixConfig(AppAgentConfiguration appAgentConfiguration)
        {
            if (SystemInformation.IsCoreClr && !appAgentConfiguration.FullNoDependencyMode)
            {
                Log.Info("Enforcing Full No Dependency Mode, as we are running a Core CLR application");
                appAgentConfiguration.FullNoDependencyMode = true;
            }

            // The null-conditional call skips the override when the configuration has no Ipc
            // section.
            appAgentConfiguration.Ipc?.OverrideWithEnvironmentVariable();

            if (!string.IsNullOrEmpty(appAgentConfiguration.ControllerConfiguration.SslCertificateFile) &&
                !string.IsNullOrEmpty(appAgentConfiguration.ControllerConfiguration.SslCertificateDirectory))
            {
                Log.Warn(
                    "Cannot setup both Trusted Certificate File and Trusted Certificate Directory for Custom Server Certificate validation. " +
                    "Only Trusted Certificate File will be used while Trusted Certificate Directory will be ignored! " +
                    "To avoid this warning please update the configuration and leave only one option.");
                appAgentConfiguration.ControllerConfiguration.SslCertificateDirectory = string.Empty;
            }
        }

        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.CONFIG.Configuration");
        /// <summary>
        /// Loading runs inside one try, so any exception is logged as a warning and ends the
        /// constructor early. Fields assigned before the failure keep their values, and the final
        /// AppAgentXML debug line is skipped.
        /// </summary>
        public Configuration(StandaloneAgentConfiguration standaloneAgentConfig, ISensitiveDataScrubber dataScrubber)
        {
            try
            {
                _standalone = standaloneAgentConfig;
                _dataScrubber = dataScrubber;

                var appDomainName = SystemInformation.AppDomainName;
                var appDomainId = SystemInformation.AppDomainId;
                // The first match wins: the standalone name, then WEBJOBS_NAME for an Azure
                // WebJob, then the IIS virtual path on Windows, otherwise null. On Linux, without
                // standalone mode or a WebJob, this gives null, which is later sent as an empty
                // string.
                var appName = Standalone.IsStandalone
                    ? Standalone.AppName
                    : SystemInformation.IsAzureWebJob()
                        ? Environment.GetEnvironmentVariable("WEBJOBS_NAME")
                        : OsPlatformUtils.IsWindows
                            ? IisInformation.HostingEnvironmentApplicationVirtualPath
                            : null;
                var siteName = SystemInformation.IsAzureWebJob()
                    ? Environment.GetEnvironmentVariable("WEBSITE_SITE_NAME")
                    : OsPlatformUtils.IsWindows
                        ? IisInformation.SiteName
                        : null;
                var port = SystemInformation.IsAzureWebJob()
                    ? Environment.GetEnvironmentVariable("WEBJOBS_PORT")
                    : OsPlatformUtils.IsWindows
                        ? IisInformation.PortNumber
                        : null;
                string appPoolId = SystemInformation.AppPoolName;
                string commandLine = null;

                // The failure is kept rather than logged here, so that it is reported after the
                // summary line, inside the guarded logging block below.
                Exception commandLineException = null;
                try
                {
                    commandLine = Environment.CommandLine;
                }
                catch (Exception e)
                {
                    commandLineException = e;
                }

                // If logging itself throws, the error goes to DotNetAgent.CreateWindowsEvent and
                // configuration loading still continues.
                try
                {
                    var log = Log;

                    log.Info($"appDomainName={appDomainName ?? "null"} " +
                        $"appDomainId={appDomainId} " +
                        $"iis-app={appName ?? "null"} site={siteName ?? "null"} " +
                        $"port={port ?? "null"} " +
                        $"appPoolId={appPoolId ?? "null"} " +
                        $"commandLine={commandLine ?? "null"}");

                    if (commandLineException != null)
                    {
                        Log.Warn(commandLineException, "Failure getting process command line");
                    }

                    // Only the value passed on is dropped; the full line was already written by
                    // the info log above.
                    if (commandLine != null && commandLine.Length > CommandLineLimit)
                    {
                        log.Warn($"commandLine length exceeded limit of {CommandLineLimit}. commandLine will be dropped.");
                        commandLine = null;
                    }
                }
                catch (Exception e)
                {
                    DotNetAgent.CreateWindowsEvent(e);
                }


                // This is used only on the communicator path and by the updater. The standalone
                // path always sets the update interval to 0, so no updater is ever built there.
                string nodeNameEnvVar = SystemUtils.getenv("ALVIREL_AGENT_NODE_NAME");
                AppAgentConfiguration appAgentConfiguration = null;
                if (Standalone.IsStandalone)
                {
                    appAgentConfiguration = LoadStandaloneAgentConfig(appName);
                }
                else
                {
                    // Every null process detail is sent as an empty string.
                    var args = new AppAgentConfigurationArgs
                    {
                        ProcessId = Process.GetCurrentProcess().Id,
                        AppDomainName = appDomainName ?? string.Empty,
                        AppDomainId = appDomainId,
                        AppName = appName ?? string.Empty,
                        SiteName = siteName ?? string.Empty,
                        Port = port ?? string.Empty,
                        AppPoolId = appPoolId ?? string.Empty,
                        CommandLine = commandLine ?? string.Empty,
                        NodeNameEnvVar = nodeNameEnvVar ?? string.Empty,
                        CoreClr = SystemInformation.IsCoreClr
                    };

                    // This may return null, which falls through to the "No agent configuration"
                    // branch below.
                    appAgentConfiguration = DotNetAgent.Communicator.GetAppAgentConfiguration(args);
                }

                if (appAgentConfiguration != null)
                {
                    // Adjustments are applied before the configuration becomes visible through
                    // _config.
                    ValidateAndFixConfig(appAgentConfiguration);
                    _config = appAgentConfiguration;

                    // A non-zero interval picks the updatable AgentTransformationContextIdMapper.
                    // The updater later calls Update on that same instance, so the mapper
                    // published through InstrumentationIdMapper sees refreshed transformations. A
                    // zero interval gives a mapper built once from the initial transformations.
                    if (_config.CustomTransformationsUpdateInterval != 0)
                    {
                        var mapper = new AgentTransformationContextIdMapper(_config.CustomTransformations);
                        InstrumentationIdMapper = mapper;

                        // The updater repeats the initial request with the same process identity.
                        // A command line over the limit is already null here, so it travels as an
                        // empty string.
                        _customTransformationsUpdater = new CustomTransformationsUpdatePeriodicUpdater(
                            mapper, 
                            Process.GetCurrentProcess().Id,
                            appDomainName ?? string.Empty,
                            appDomainId,
                            appName ?? string.Empty,
                            siteName ?? string.Empty,
                            port ?? string.Empty,
                            appPoolId ?? string.Empty,
                            commandLine ?? string.Empty,
                            nodeNameEnvVar ?? string.Empty);
                    }
                    else
                    {
                        InstrumentationIdMapper = new CustomTransformationContextIdMapper(_config.CustomTransformations);
                    }

                    // AppAgentXml reads _config, so this step has to come after _config is
                    // assigned.
                    if (dataScrubber != null)
                    {
                        var element = XMLParseUtility.getXmlDocumentFromString(AppAgentXml).getDocumentElement();
                        dataScrubber.parseAndSetFiltersFromXml(element);
                    }
                    else
                    {
                        Log.Warn($"Sensitive data scrubber was null!");
                    }
                }
            }
            catch (Exception e)
            {
                // The method returns here, and the object keeps whatever fields were already set.
                Log.Warn("Problem loading the configuration: " + e);
                return;
            }

            // This covers a null result from either the standalone path or the communicator.
            if (_config == null)
            {
                Log.Info($"No agent configuration");
                return;
            }


            Log.Debug($"AppAgentXML: {_config.AppAgentXml}");
            Log.Info("Running Pro Agent");
        }

        /// <summary>
        /// Reads the file at Standalone.ConfigPath and maps it onto an AppAgentConfiguration:
        /// controller connection, optional proxy and mutual TLS, instrumentor switches, unique host
        /// id, tier and node names, and sensitive-data filters. It returns null when the file
        /// cannot be loaded, when no tier name can be resolved, or when no node name is found and
        /// node-name reuse is off.
        /// </summary>
        internal AppAgentConfiguration LoadStandaloneAgentConfig(string appName)
        {
            var standaloneAgentConfig = StandaloneConfigLoader.Load(Standalone.ConfigPath);
            if (standaloneAgentConfig == null)
            {
                Log.Warn($"Not able to load standalone agent config from {Standalone.ConfigPath}");
                return null;
            }

            // Each *Specified flag is set to true, so the matching port, SSL and TLS 1.2 values
            // count as given even when they hold default values.
            ControllerType controller = new ControllerType
            {
                Application = new ControllerTypeApplication
                {
                    Name = standaloneAgentConfig.application.name
                },
                Account = new ControllerTypeAccount
                {
                    Name = standaloneAgentConfig.controller.account,
                    Password = standaloneAgentConfig.controller.password
                },
                Host = standaloneAgentConfig.controller.host,
                Port = standaloneAgentConfig.controller.port,
                PortSpecified = true,
                Ssl = standaloneAgentConfig.controller.ssl,
                SslSpecified = true,
                Enable_Tls12 = standaloneAgentConfig.controller.enable_tls12,
                Enable_Tls12Specified = true,
                Ssl_Certificate_File = standaloneAgentConfig.controller.SslCertificateFile,
                Ssl_Certificate_Directory = standaloneAgentConfig.controller.SslCertificateDirectory
        };

            // A proxy section in the file turns the proxy on. The same holds for its
            // authentication block, since the file carries no separate enabled flag for either.
            if (standaloneAgentConfig.controller.proxy != null)
            {
                controller.Proxy = new ControllerTypeProxy();
                controller.Proxy.Enabled = true;
                controller.Proxy.Host = standaloneAgentConfig.controller.proxy.host;
                controller.Proxy.Port = standaloneAgentConfig.controller.proxy.port;
                if (standaloneAgentConfig.controller.proxy.authentication != null)
                {
                    controller.Proxy.Authentication = new ControllerTypeProxyAuthentication();
                    controller.Proxy.Authentication.Enabled = true;
                    controller.Proxy.Authentication.User_Name = standaloneAgentConfig.controller.proxy.authentication.username;
                    controller.Proxy.Authentication.Password = standaloneAgentConfig.controller.proxy.authentication.password;
                    controller.Proxy.Authentication.Domain = standaloneAgentConfig.controller.proxy.authentication.domain;
                }
            }
            // Unlike the proxy, mutual authentication copies its enabled flag from the file.
            if (standaloneAgentConfig.controller.ssl_mutual_auth != null)
            {
                controller.Ssl_Mutual_Auth = new ControllerTypeSsl_Mutual_Auth();
                controller.Ssl_Mutual_Auth.Enabled = standaloneAgentConfig.controller.ssl_mutual_auth.enabled;
                controller.Ssl_Mutual_Auth.Certificate = standaloneAgentConfig.controller.ssl_mutual_auth.certificate;
            }

            string configOverridePath = null;
            if (standaloneAgentConfig.ConfigOverridePath != null)
            {
                configOverridePath = standaloneAgentConfig.ConfigOverridePath;
            }

            XmlDocument customActivityConfigOverride = null;
            // Outside standalone mode, activitiesConfig stays null.
            if (Standalone.IsStandalone)
            {
                customActivityConfigOverride = Standalone.LoadCustomActivityConfiguration(standaloneAgentConfig.instrumentors.customCorrelationConfig);
            }

            // The capacity is the sum of both lists. The disable loop runs second, so a name
            // listed in both ends up false; for example, A enabled and A disabled gives A=false.
            var instrumentorStatus = new Dictionary<string, bool>(standaloneAgentConfig.instrumentors.enable.Count + standaloneAgentConfig.instrumentors.disable.Count);
            foreach (var instrumentor in standaloneAgentConfig.instrumentors.enable)
            {
                instrumentorStatus[instrumentor] = true;
            }

            foreach (var instrumentor in standaloneAgentConfig.instrumentors.disable)
            {
                instrumentorStatus[instrumentor] = false;
            }

            // This is stored as a side effect, even when the method later returns null because of
            // a missing tier or node name.
            Standalone.InstrumentorStatus = instrumentorStatus;

            // An empty value counts as missing. The fallback order is the system property, then
            // Naming.GenerateUniqueHostId when the configuration is built.
            string uniqueHostId = 
                !string.IsNullOrEmpty(standaloneAgentConfig.application.uniquehostid) 
                ? standaloneAgentConfig.application.uniquehostid 
                : null;
            if (uniqueHostId == null)
            {
                uniqueHostId = SystemUtils.getProperty(UNIQUE_HOST_ID);
            }

            string tierName = standaloneAgentConfig.application.tier;
            string nodeName = standaloneAgentConfig.application.node;

            // Azure Web App specific
            if (SystemInformation.IsAzureWebApp())
            {
                tierName = !string.IsNullOrEmpty(tierName) 
                    ? tierName 
                    : Naming.GenerateAzureTierName();
                nodeName = !string.IsNullOrEmpty(nodeName) 
                    ? nodeName 
                    : Naming.GenerateAzureNodeName();
            }

            // Service Fabric specific
            if(SystemInformation.IsServiceFabricHostedApp())
            {
                tierName = !string.IsNullOrEmpty(tierName) 
                    ? tierName 
                    : Naming.GenerateServiceFabricTierName();
                nodeName = !string.IsNullOrEmpty(nodeName) 
                    ? nodeName 
                    : Naming.GenerateServiceFabricNodeName();
            }

            if (string.IsNullOrEmpty(tierName))
            {
                Log.Warn("Not able to resolve tier name.");
                return null;
            }
            // A missing node name is allowed only when node-name reuse is enabled, which is
            // queried here with null arguments.
            if (string.IsNullOrEmpty(nodeName) && !ConfigurationChannelHelper.isNodeNameReuseEnabled(null, null))
            {
                Log.Warn("Not able to resolve node name.");
                return null;
            }            

            var sensitiveFiltersXml = extractSensitiveFiltersAsXml(standaloneAgentConfig);

            // The tier name is also used as the computer name. Full no-dependency mode starts
            // false, but ValidateAndFixConfig still forces it on Core CLR. No custom
            // transformations are set and the interval is 0, so no updater is built.
            return new AppAgentConfiguration(
                controllerConfiguration: new ControllerConfiguration(controller),
                appAgentBase: new AppAgentsTypeStandalone_ApplicationsStandalone_Application
                {
                    Executable = appName,
                    Tier = new AppAgentTypeTier
                    {
                        Name = tierName
                    }
                },
                activitiesConfig: customActivityConfigOverride,
                computerName: tierName,
                nodeName: nodeName,
                fullNoDependencyMode: false,
                features: null,
                uniqueHostId: uniqueHostId ?? Naming.GenerateUniqueHostId(),
                markNodeHistorical: true,
                logPullTimeout: _DefaultLogPullTimeout,
                agentPushConfig: true,
                customTransformations: null,
                customTransformationsUpdateInterval: 0,
                sensitiveFiltersAsXml: sensitiveFiltersXml,
                configOverridePath: configOverridePath);
        }

        /// <summary>
        /// Always returns three container elements in the order data, URL, message, each holding
        /// one child per configured filter with that filter's fields copied into attributes. A
        /// container with no filters is returned empty. The elements belong to doc but are never
        /// appended to it.
        /// </summary>
        private IList<XmlElement> extractSensitiveFiltersAsXml(StandaloneAgentConfig config) {
            // A null XmlResolver stops the document from resolving external resources.
            var doc = new XmlDocument {XmlResolver = null};

            var sdfXmlElement = doc.CreateElement("sensitive-data-filters");
            foreach (var dataFilter in config.SensitiveDataFilters) {
                var filterXmlElement = doc.CreateElement("sensitive-data-filter");
                filterXmlElement.SetAttribute("applies-to", dataFilter.AppliesTo);
                filterXmlElement.SetAttribute("match-type", dataFilter.MatchType);
                filterXmlElement.SetAttribute("match-pattern", dataFilter.MatchPattern);
                sdfXmlElement.AppendChild(filterXmlElement);
            }

            var sufXmlElement = doc.CreateElement("sensitive-url-filters");
            foreach (var urlFilter in config.SensitiveUrlFilters) {
                var urlFilterXmlElement = doc.CreateElement("sensitive-url-filter");
                urlFilterXmlElement.SetAttribute("delimiter", urlFilter.Delimiter);
                urlFilterXmlElement.SetAttribute("segment", urlFilter.Segment);
                urlFilterXmlElement.SetAttribute("match-filter", urlFilter.MatchFilter);
                urlFilterXmlElement.SetAttribute("match-pattern", urlFilter.MatchPattern);
                urlFilterXmlElement.SetAttribute("param-pattern", urlFilter.ParamPattern);
                sufXmlElement.AppendChild(urlFilterXmlElement);
            }

            var smfXmlElement = doc.CreateElement("sensitive-message-filters");
            foreach (var messageFilter in config.SensitiveMessageFilters) {
                var msgFilterXmlElement = doc.CreateElement("sensitive-message-filter");
                msgFilterXmlElement.SetAttribute("message-type", messageFilter.MessageType);
                msgFilterXmlElement.SetAttribute("match-type", messageFilter.MatchType);
                msgFilterXmlElement.SetAttribute("match-pattern", messageFilter.MatchPattern);
                msgFilterXmlElement.SetAttribute("redaction-regex", messageFilter.RedactionRegex);
                smfXmlElement.AppendChild(msgFilterXmlElement);
            }

            return new List<XmlElement> {sdfXmlElement, sufXmlElement, smfXmlElement};
        }


        /// <summary>
        /// Without a loaded configuration this is false.
        /// </summary>
        public bool Enabled => _config != null && _config.Enabled;
        public bool IisApplicationNameEnabled => _config != null && _config.IisApplicationNameEnabled;
        public ControllerConfiguration Controller => _config?.ControllerConfiguration;
        public string ApplicationName => _config?.ControllerApplication;

        /// <summary>
        /// Gets and sets node name that is used to name DotNet node in AlviRel.
        /// Config takes precedence over environment variables.
        /// </summary>
        public string NodeName
        {
            get
            {
                if (!string.IsNullOrEmpty(_nodeName))
                {
                    return _nodeName;
                }

                // Assigning through the setter, not the field, writes the system property too. If
                // the configured name is empty, this step runs again on every read.
                NodeName = _config?.NodeName;
                return _nodeName;
            }
            set
            {
                _nodeName = value;
                // Java agent uses this properties to get node name in case of SIM.
                // Ugly workaround to make node name between .NET and Java uniform.
                SystemUtils.SetSystemProperty("alvirel.agent.nodeName.from.javaagent", _nodeName);
            }
        }
        private string _nodeName;

        public string ComputerName => _config?.ComputerName;
        public string TierName => _config?.TierName;
        /// <summary>
        /// Unlike most flags here, this defaults to true when no configuration is loaded.
        /// </summary>
        public bool SecureGetterChains => _config == null || _config.SecureGetterChains;
        /// <summary>
        /// This needs both the configuration flag and the global EUM configuration to be enabled.
        /// </summary>
        public bool EumEnabled => _config != null && _config.EumEnabled && AgentEUMConfiguration.getInstance().isEnabled();
        public string AppAgentXml => _config?.AppAgentXml;
        public string ActivitiesXml => _config?.ActivitiesXml;
        public string ControllerXml => _config?.ControllerXml;
        public bool MarkNodeHistorical => _config != null && _config.MarkNodeHistorical;
        public Ipc Ipc => _config?.Ipc;
        public bool ProfilerOnFullNoDependencyMode => _config?.FullNoDependencyMode ?? false;
        public int LogPullTimeout => _config?.LogPullTimeout ?? 0;
        public bool AgentPushConfig => _config != null && _config.AgentPushConfig;
        public string ConfigOverridePath => _config?.ConfigOverridePath;

        /// <summary>
        /// Call this after construction. The first run comes after one interval, and later runs
        /// repeat at that interval, in milliseconds; for example, 30000 gives the first refresh
        /// after 30 seconds.
        /// </summary>
        public void SetupCustomTransformationMapUpdates()
        {
            if (_customTransformationsUpdater != null)
            {
                AgentSchedulerManager
                    .getAgentGlobalScheduler()
                    .scheduleWithFixedDelay(_customTransformationsUpdater, _config.CustomTransformationsUpdateInterval,
                        _config.CustomTransformationsUpdateInterval, AgentTimeUnit.MILLISECONDS);
            }
        }

        /// <summary>
        /// Keeps a snapshot of the process details. Each run requests the whole configuration again
        /// but only pushes its custom transformations into the shared mapper, and a null result
        /// leaves the mapper unchanged.
        /// </summary>
        private class CustomTransformationsUpdatePeriodicUpdater : IAgentRunnable
        {
            private readonly AgentTransformationContextIdMapper _mapper;
            private readonly int _processId;
            private readonly string _appDomainName;
            private readonly int _appDomainId;
            private readonly string _appName;
            private readonly string _siteName;
            private readonly string _port;
            private readonly string _appPoolId;
            private readonly string _commandLine;
            private readonly string _nodeNameEnvVar;

            public CustomTransformationsUpdatePeriodicUpdater(
                AgentTransformationContextIdMapper mapper,
                int processId,
                string appDomainName,
                int appDomainId,
                string appName,
                string siteName,
                string port,
                string appPoolId,
                string commandLine,
                string nodeNameEnvVar
                )
            {
                _mapper = mapper;
                _processId = processId;
                _appDomainName = appDomainName ?? string.Empty;
                _appDomainId = appDomainId;
                _appName = appName ?? string.Empty;
                _siteName = siteName ?? string.Empty;
                _port = port ?? string.Empty;
                _appPoolId = appPoolId ?? string.Empty;
                _commandLine = commandLine ?? string.Empty;
                _nodeNameEnvVar = nodeNameEnvVar ?? string.Empty;
            }

            public void run()
            {
                var args = new AppAgentConfigurationArgs
                {
                    ProcessId = _processId,
                    AppDomainName = _appDomainName,
                    AppDomainId = _appDomainId,
                    AppName = _appName,
                    SiteName = _siteName,
                    Port = _port,
                    AppPoolId = _appPoolId,
                    CommandLine = _commandLine,
                    NodeNameEnvVar = _nodeNameEnvVar,
                    CoreClr = SystemInformation.IsCoreClr
                };

                var appAgentConfiguration = DotNetAgent.Communicator.GetAppAgentConfiguration(args);

                if (appAgentConfiguration != null)
                {
                    _mapper.Update(appAgentConfiguration.CustomTransformations);
                }
            }
        }
    }
}
