namespace AlviRel.Agent
{
    using System;
    using System.IO;
    using System.Threading;
    using AlviRel.Agent.Communication.IPC;
    using AlviRel.Agent.ManagedAPI;
    using AlviRel.Common.Utilities;
    using AlviRel.Controller_api.Communication.Http;
    using AlviRel.Log.Boost;
    using AlviRel.Utils.Extensions;
    using AlviRel.Utils.Wrappers;
    using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
    using com.alvirel.ee.agent.appagent.kernel;
    using com.alvirel.ee.agent.appagent.kernel.bootimpl;
    using com.alvirel.ee.agent.appagent.kernel.config;
    using com.alvirel.ee.agent.util.scrub;
    using Log;
    using LogManager = AlviRel.Log.LogManager;
    using NLogLogger = AlviRel.Log.NLogLogger;

    /// <summary>
    /// Starts the agent once per AppDomain when the profiler calls in: the profiler's function
    /// table, logging, the configuration (from the coordinator, or the standalone file), the
    /// DotNetAgent facade, the kernel with its services and the registration with the controller.
    /// </summary>
    internal static class LifetimeManager
    {
        private const string AgentLogConfigFile = "AlviRelAgentLog.config";
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.LifetimeManager");
        private static readonly object SyncRoot = new object();
        private static bool _triggered;

        /// <summary>
        /// Later calls do nothing. In the background the start does not hold up the profiled
        /// application; until it is done, instrumented calls run without interceptors.
        /// </summary>
        public static void StartTrigger(IntPtr api, uint clrId, bool startInBackground)
        {
            lock (SyncRoot)
            {
                if (_triggered)
                {
                    return;
                }
                _triggered = true;
            }

            LoggerNativeAPI.Init(api, clrId);
            LoggingConfigurationExtension.InitAPI(api, clrId);
            SetUpLogging();
            ManagedAgentApi.Init(api, clrId);

            ManagedAgentApi.Instance.GetStandaloneAgentInfo(out string configPath, out string agentDirectory, out string appName, out bool isStandalone);
            var standalone = new StandaloneAgentConfiguration
            {
                IsStandalone = isStandalone,
                ConfigPath = configPath,
                AgentDirectory = agentDirectory,
                AppName = appName
            };
            if (startInBackground)
            {
                new Thread(() => Start(standalone)) { IsBackground = true, Name = "AlviRel Agent Start" }.Start();
            }
            else
            {
                Start(standalone);
            }
        }

        /// <summary>
        /// The profiler's own log when it hands a logging configuration, else the agent's NLog
        /// configuration file in the standalone agent's or the installation's directory. Resolved at
        /// the first log line, which may come from the managed API's own initialisation.
        /// </summary>
        private static void SetUpLogging()
        {
            try
            {
                LogManager.SetLogManagerResolver(() => LoggerNativeAPI.GetLoggingConfiguration(out byte[] _)
                    ? new BoostLogManager()
                    : NLogLogger.CreateNLogManager(Path.Combine(AgentDirectory() ?? string.Empty, AgentLogConfigFile)));
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("AlviRel agent logging was set up already: " + e.Message);
            }
        }

        /// <summary>
        /// The installation's directory, or, in standalone mode or where no installation is recorded
        /// (an xcopy deployment, or off Windows), the agent directory the profiler names.
        /// </summary>
        private static string AgentDirectory()
        {
            ManagedAgentApi.Instance.GetStandaloneAgentInfo(out string _, out string agentDirectory, out string _, out bool isStandalone);
            return isStandalone || string.IsNullOrEmpty(InstallationInformation.InstallationPath) ? agentDirectory : InstallationInformation.InstallationPath;
        }

        private static void Start(StandaloneAgentConfiguration standalone)
        {
            try
            {
                DotNetAgent.Communicator = AgentCommunicator.Instance;
                AlviRel.Utils.XML.XMLParseUtilityHelper.setXMLDocumentFileProvider(new com.alvirel.ee.agent.util.xml.XmlDocumentFromFileProvier());
                var dataScrubber = new SensitiveDataScrubber();
                var configuration = new Configuration(standalone, dataScrubber);
                DotNetAgent.Configuration = configuration;
                DotNetAgent.Services = new AgentServiceManager(configuration);
                if (!configuration.Enabled)
                {
                    Log.Info("The agent is not enabled for this process");
                    return;
                }

                DotNetAgent.ControllerCommunicator = configuration.Controller.CreateHttpCommunicator();
                DotNetAgent.InterceptorFactory = new InterceptorFactory(configuration.ProfilerOnFullNoDependencyMode);

                string version = typeof(LifetimeManager).Assembly.GetName().Version.ToString();
                string installDir = AgentDirectory();
                var installManager = new AgentInstallManager(version, installDir ?? string.Empty, AgentInstallManagerHelper.getAppAgentType(), null,
                    new AgentDirectoryResolver(), installDir ?? string.Empty);
                AgentProperties agentProperties = AgentProperties.getInstance();
                agentProperties.setInstallManager(installManager);
                var kernel = new AgentKernel(installManager, dataScrubber, agentProperties, version, null,
                    Path.Combine(installDir ?? string.Empty, "logs"), new Instrumentation());
                DotNetAgent.Kernel = kernel;
                kernel.start();
                configuration.SetupCustomTransformationMapUpdates();

                BaseMethodInterceptorDelegatorBoot.register(new BaseMethodInterceptorDelegatorImpl());
                MethodExecutionEnv.AgentStarted = true;
                ManagedAgentApi.PostInit();
                Log.Info("AlviRel agent started");
            }
            catch (Exception e)
            {
                Log.Error(e, "The agent could not start");
                DotNetAgent.CreateWindowsEvent(e);
            }
        }
    }
}
