/*
 * Runs the coordinator either under the service control manager, when started with no arguments,
 * or as a console process that first registers the process IDs passed as arguments with the
 * process monitor. Starting builds a configuration manager and, when its configuration is valid,
 * the configuration, controller HTTP communicator and machine agent manager from it. It then
 * starts the process monitor and the named-pipe communicator and schedules a deployer
 * configuration registration task. While the configuration is invalid, a 60-second timer pulls the
 * deployer configuration from the controller, reinitializes when the configuration checksum
 * differs, and reports configuration errors to the controller as machine events. Static flags
 * shared by these calls make the first failure log as a warning and later ones only at trace
 * level.
 */
using System;
using System.ServiceProcess;
using System.IO;
using System.Threading;
using System.Timers;
using System.Diagnostics;
using System.Globalization;
using AlviRel.Coordinator.CLRPerfCounters;
using AlviRel.Coordinator.Communication.IPC;
using AlviRel.Coordinator.MachineAgent;
using AlviRel.Controller_api.Communication.Http;
using AlviRel.Log;
using System.Text;
using com.alvirel.ee.rest.controller.request;
using com.alvirel.ee.events;
using com.alvirel.ee.controller.api.constants;
using System.Linq;
using com.alvirel.ee.agent.systemagent;
using com.alvirel.ee.agent.resolver;
using com.alvirel.ee.agent.configuration.impl;
using com.alvirel.ee.agent.configuration.spi;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.csspecific.collections;
using System.Collections.Generic;

namespace AlviRel.Coordinator
{
    /// <summary>
    /// One object is reached through Instance: Main hands it to ServiceBase.Run, and console mode
    /// calls StartService and OnStop on it directly.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    public class CoordinatorService : ServiceBase
    {
        /// <summary>
        /// Its value is logged once in the constructor, next to the CLR and CoreCLR profiler
        /// variables below.
        /// </summary>
        private static readonly string ProfilerCompatibilityEnvVar = "COMPLUS_ProfAPI_ProfilerCompatibilitySetting";
        /// <summary>
        /// These .NET Framework profiler variables are only read and logged, so the log shows how
        /// profiling was set up for this process.
        /// </summary>
        private static readonly string[] ClrEnvVars =
        {
            "COR_ENABLE_PROFILING",
            "COR_PROFILER",
            "COR_PROFILER_PATH",
            "COR_PROFILER_PATH_32",
            "COR_PROFILER_PATH_64",
        };

        /// <summary>
        /// The same variables under the CoreCLR prefix, logged on a separate line by a second
        /// LogRuntimeEnvVars call.
        /// </summary>
        private static readonly string[] CoreClrEnvVars =
        {
            "CORECLR_ENABLE_PROFILING",
            "CORECLR_PROFILER",
            "CORECLR_PROFILER_PATH",
            "CORECLR_PROFILER_PATH_32",
            "CORECLR_PROFILER_PATH_64",
        };

        /// <summary>
        /// Initialized in StartService with the executor factory below, used there to schedule the
        /// registration task, and stopped with shutdownNow in StopService.
        /// </summary>
        private readonly IAgentSchedulerManager _coordinatorServiceScheduler = new AgentSchedulerManagerInstance();
        private readonly AgentSchedulerThreadPoolExecutorFactory _schedulerThreadPoolExecutorFactory = new AgentSchedulerThreadPoolExecutorFactory();

        /// <summary>
        /// Created in StartService and used by StopService. If the service was never started,
        /// StopService skips it and still shuts down the scheduler and the machine agent.
        /// </summary>
        private static System.Timers.Timer _updateConfigTimer;
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.CoordinatorService");
        /// <summary>
        /// Once set, later failures log only at trace level, and PullDeployerConfigFromController
        /// no longer calls PrintAndReportError.
        /// </summary>
        private static bool _lastConfigUpdateFailed = false;
        /// <summary>
        /// Checksum of the configuration that InitManagers last built, recorded even when that
        /// configuration was invalid; null makes the next pull reinitialize regardless of the
        /// loader's checksum.
        /// </summary>
        private static string _lastConfigInitHash = null;
        /// <summary>
        /// Static so that a MachineAgentManager created later by InitManagers starts with the
        /// current value; while true, configuration pulls and invalid-configuration reports are
        /// skipped.
        /// </summary>
        private static bool _machineAgentDisabled = false;
        /// <summary>
        /// Keeps the configuration manager's detailed problem report to one occurrence per process.
        /// </summary>
        private static bool _printedConfManagerErrorAtStartup = false;
        private static CoordinatorService _instance;

        /// <summary>
        /// Created in StartService; WaitForNamedPipeReady dereferences it, so StartService must run
        /// first.
        /// </summary>
        private Communication.IPC.CoordinatorCommunicator _communicator;

        /// <summary>
        /// With PollInterval this lets console mode wait up to about 30 seconds (30 × 1000 ms) for
        /// a valid configuration.
        /// </summary>
        private const int MaxRetry = 30;
        private const int PollInterval = 1000;
        /// <summary>
        /// Milliseconds the communicator gets to bring up its named pipe server before console mode
        /// gives up.
        /// </summary>
        private const int NamePipeCreateTimeout = 30000;

        private static void Main(string[] args)
        {
            // Set before Instance is first read, because the constructor already writes to the
            // log.
            LogManager.SetLogManagerResolver(() => NLogLogger.CreateNLogManager(Path.Combine(AlviRel.Common.Utilities.InstallationInformation.InstallationPath, "AlviRelAgentLog.config")));
            // Any argument, numeric or not, selects console mode.
            if (args.Length == 0)
            {
                ServiceBase.Run(new ServiceBase[]
                {
                    Instance
                });
            }
            else
            {
                RunConsole(args);
            }
        }
        private static void RunConsole(string[] args)
        {
            // Register any running monitor processes
            int coordinatorPid = Process.GetCurrentProcess().Id;
            // Each argument that parses as an integer and is not this process's own ID is
            // registered as an IIS process with this process's APP_POOL_ID value. For example,
            // "1234 abc" registers only 1234.
            for (int i = 0; i < args.Length; i++)
            {
                int pid;
                if (int.TryParse(args[i], out pid) && pid != coordinatorPid)
                {
                    ProcessMonitor.RegisterProcess(pid, Environment.GetEnvironmentVariable("APP_POOL_ID"), MonitoredProcessInfo.MonitoredProcessTypes.Iis, 0);
                }
            }

            // Start the coordinator service
            bool started = false;
            // If starting throws, started stays false, both waits are skipped and control goes
            // straight to OnStop.
            try
            {
                Instance.StartService(true);
                started = true;
            }
            catch (Exception e)
            {
                Log.Error(e, "Coordinator Service failed to start");
            }
            // Polls once per second and ends at whichever comes first: a valid configuration, 30
            // attempts, or every monitored process having exited.
            for (int i = 0; started && !Instance.ConfManagerValid() && i < MaxRetry && !ProcessMonitor.HasAllProcessExited; i++)
            {
                Thread.Sleep(PollInterval);
            }
            if (started && Instance.ConfManagerValid())
            {
                // The ready message appears only after the pipe is up; the console then blocks
                // until every registered process has exited.
                if (Instance.WaitForNamedPipeReady())
                {
                    Console.WriteLine("Coordinator Service ready on computer {0}.", Agent.Conf.Naming.GenerateUniqueNodeId());
                    Log.Info($"Coordinator Service ready on computer {Agent.Conf.Naming.GenerateUniqueNodeId()}.");
                    while (!ProcessMonitor.HasAllProcessExited)
                    {
                        Thread.Sleep(PollInterval);
                    }
                }
                else
                {
                    Log.Error("CoordinatorService did not launch named pipe server in a timely fashion.");
                }
            }
            else if (started)
            {
                Log.Error("ConfManager isn't valid, possibly encountered an error in deployed config.xml");
            }
            Console.WriteLine("Coordinator Service stopping ...");
            Log.Info("Coordinator Service stopping ...");
            // Reached on every console path, including a failed start or a timeout, so shutdown
            // always runs before the process ends.
            Instance.OnStop();
            Console.WriteLine("Coordinator Service stopped.");
            Log.Info("Coordinator stopped.");
        }

        /// <summary>
        /// CanShutdown makes the service control manager call OnShutdown at system shutdown. The
        /// event log source and environment variable logging run once, on the first read of
        /// Instance.
        /// </summary>
        public CoordinatorService()
        {
            CanShutdown = true;
            InitializeComponent();
            CreateAgentEventLogSource();
            Log.Info("Running Coordinator");
            Log.Info($"Env variable {ProfilerCompatibilityEnvVar}={Environment.GetEnvironmentVariable(ProfilerCompatibilityEnvVar)}");
            LogRuntimeEnvVars("CLR", ClrEnvVars);
            LogRuntimeEnvVars("CoreCLR", CoreClrEnvVars);
        }

        private void LogRuntimeEnvVars(string runtimeName, string[] runtimeEnvVars)
        {
            // Skips building the string when info logging is off. Each variable is appended as "
            // NAME=value", and an unset variable shows nothing after the equals sign.
            if (Log.IsInfoEnabled)
            {
                StringBuilder sb = new StringBuilder(runtimeName + " Env variables:");
                foreach (string agentEnvVar in runtimeEnvVars)
                {
                    sb.Append(" " + agentEnvVar + "=" + Environment.GetEnvironmentVariable(agentEnvVar));
                }
                string logValue = sb.ToString();
                Log.Info(logValue);
            }
        }

        /// <summary>
        /// Created on first access; Main, the static methods and the instance methods all go
        /// through it and share this one object.
        /// </summary>
        internal static CoordinatorService Instance => _instance ?? (_instance = new CoordinatorService());

        internal Configuration Configuration { get; private set; }
        internal Conf.ConfigurationManager ConfManager { get; private set; }
        internal HttpCommunicator ContollerCommunicator { get; private set; }
        internal CLRPerfCountersManager ClrPerfCountersManager { get; private set; }
        internal MachineAgentManager MachineAgentManager { get; set; }

        /// <summary>
        /// False both before InitManagers has run and when the loaded configuration failed
        /// validation.
        /// </summary>
        public bool ConfManagerValid()
        {
            return ConfManager != null && ConfManager.ValidConfiguration;
        }

        public bool WaitForNamedPipeReady()
        {
            return _communicator.WaitForNamedPipeReady(NamePipeCreateTimeout);
        }

        /// <summary>
        /// Each call replaces ConfManager and records its checksum before validating it. On an
        /// invalid configuration it returns early, leaving Configuration, the communicator and the
        /// machine agent manager from any earlier call untouched.
        /// </summary>
        public void InitManagers(bool withAuxiliaryActions, bool startUp, string rootStoragePath = null,
            Dictionary<string, Conf.IisManager.SiteInfo> siteNameToInfo = null,
            Dictionary<string, object> webGardenAppPools = null, Agent.Conf.ProcessInformation procInfo = null, ProcessMonitor procMonitor = null)
        {
            Log.Info($"{(startUp ? "Initializing" : "Re-initializing")} coordinator service.");
            Instance.ConfManager = new Conf.ConfigurationManager(!startUp, true, rootStoragePath, siteNameToInfo, webGardenAppPools, procInfo, procMonitor);
            _lastConfigInitHash = Instance.ConfManager.Checksum;
            if (!Instance.ConfManager.ValidConfiguration)
            {
                return;
            }

            Instance.Configuration = new Configuration(Instance.ConfManager);
            Instance.ContollerCommunicator = Instance.Configuration.Controller.CreateHttpCommunicator(); 
            // The new manager takes the static disabled flag, so a change made through
            // SetMachineAgentDisabledStatus survives reinitialization.
            Instance.MachineAgentManager = new MachineAgentManager
            {
                MachineAgentDisabled = _machineAgentDisabled
            };
            // Machine agent registration and the optional CLR performance counter manager are set
            // up only when auxiliary actions are requested.
            if (withAuxiliaryActions)
            {
                Instance.MachineAgentManager.scheduleRegistration(null);
                if (Configuration.Instance.PerfCountersEnabled)
                {
                    Instance.ClrPerfCountersManager = new CLRPerfCountersManager();
                }
                Log.Info($"coordinator service {(startUp ? "initialized" : "re-initialized")} successfully");
            }
        }

        /// <summary>
        /// Acts only on a change. The static flag is updated even when no manager exists yet, so
        /// InitManagers applies it later.
        /// </summary>
        public static void SetMachineAgentDisabledStatus(bool value)
        {
            if (_machineAgentDisabled != value)
            {
                _machineAgentDisabled = value;
                if (Instance.MachineAgentManager != null)
                {
                    Instance.MachineAgentManager.MachineAgentDisabled = value;
                    Instance.MachineAgentManager.SetDisabledStatusForServices(value);
                    Log.Info($"{(value ? "Stopped" : "Started")} Machine Agent.");
                }
            }
        }

        /// <summary>
        /// Ignored while the configuration is invalid, because ConfManager may be null or unusable.
        /// </summary>
        public static void UpdateConfigTimestamp(ADHashMap<string, AgentAppWideConfigurationRequestTimestamps> multiappTimestamps)
        {
            if (Instance.ConfManagerValid())
            {
                Instance.ConfManager.UpdateTimestamp(multiappTimestamps);   
            }
        }

        /// <summary>
        /// The timer is stopped during the pull, so a slow pull cannot overlap the next Elapsed
        /// event on another thread pool thread. It restarts only while the configuration stays
        /// invalid, so a successful pull ends periodic pulling.
        /// </summary>
        private void OnUpdateCoordinatorService(object source = null, ElapsedEventArgs e = null)
        {
            _updateConfigTimer.Stop();
            PullDeployerConfigFromController();
            if (!ConfManagerValid())
            {
                _updateConfigTimer.Start();
            }
        }

        protected override void OnStart(string[] args)
        {
            StartService(false);
        }

        public void StartService(bool isConsole)
        {
            Log.Info("Starting Coordinator service");
            _coordinatorServiceScheduler.init(Log, _schedulerThreadPoolExecutorFactory);
            InitManagers(true, true);
            Log.Info("Starting Process monitor");
            // InitManagers assigns ConfManager before checking validity, so the process monitor
            // starts even with an invalid configuration.
            Instance.ConfManager.StartProcessMonitor();
            Log.Info("Starting communicator...");
            _communicator = new Communication.IPC.CoordinatorCommunicator(isConsole);
            // Registration task scheduled with a 10,000 ms delay after start.
            _coordinatorServiceScheduler.getAgentGlobalScheduler().schedule(new DeployerConfigRegistrationTask(), 10000, AgentTimeUnit.MILLISECONDS);
            _updateConfigTimer = new System.Timers.Timer(60000);
            _updateConfigTimer.Elapsed += OnUpdateCoordinatorService;
            // With a valid configuration at start, the timer is created but never started, so
            // periodic pulls do not run.
            if (!ConfManagerValid())
            {
                _updateConfigTimer.Start();
            }
        }

        protected override void OnShutdown()
        {
            Log.Info("Shutting down Coordinator service");
            StopService();
            // The coordinator is stopped before the base shutdown handling runs.
            base.OnShutdown();
        }

        protected override void OnStop()
        {
            StopService();
        }

        /// <summary>
        /// The timer, process monitor and scheduler share one try, so an exception from the first
        /// two skips shutdownNow. StopMachineAgent sits outside it and runs in every case.
        /// </summary>
        private void StopService()
        {
            Log.Info("Stopping Coordinator service");
            try
            {
                // After a failed start the timer and the configuration manager may not exist.
                if(_updateConfigTimer != null && _updateConfigTimer.Enabled) {
                    _updateConfigTimer.Stop();
                }
                _updateConfigTimer?.Dispose();
                Log.Info("Shutting down Process monitor");
                Instance.ConfManager?.StopProcessMonitor();
                _coordinatorServiceScheduler.shutdownNow();
            }
            catch (Exception e)
            {
                Log.Warn(e, "Error while stopping and disposing update config timer.");
            }
            StopMachineAgent();
        }

        /// <summary>
        /// Also called before each reinitialization, so a failure to stop is logged and never
        /// blocks the new configuration.
        /// </summary>
        private static void StopMachineAgent()
        {
            try
            {
                Instance.MachineAgentManager?.stop();
            }
            catch (Exception e)
            {
                Log.Warn(e, "Error while stopping machine agent");
            }
        }

        /// <summary>
        /// Does nothing while the machine agent is disabled. Without a ConfManager it builds a
        /// temporary manager only to read the controller settings. After a successful machine
        /// registration it sends one ERROR event of type AGENT_CONFIGURATION_ERROR, with msg as the
        /// summary and propertiesMsg under "Message".
        /// </summary>
        private void ReportInvalidConfiguration(string msg, string propertiesMsg)
        {
            if (_machineAgentDisabled)
                return;
            Agent.Conf.ControllerConfiguration controllerConfiguration;
            HttpCommunicator communicator;
            if (ConfManager == null)
            {
                controllerConfiguration = new Conf.ConfigurationManager(false, false, null, null, null, null, null).GetControllerConfiguration();
                communicator = controllerConfiguration.CreateHttpCommunicator();
            }
            else
            {
                // Without a valid configuration at the first start no communicator was created yet.
                controllerConfiguration = ConfManager.GetControllerConfiguration();
                communicator = ContollerCommunicator ?? controllerConfiguration?.CreateHttpCommunicator();
            }

            // No controller settings means nowhere to send the event.
            if (controllerConfiguration == null)
            {
                return;
            }

            try
            {
                // Registration comes first because the machine ID and account key read below come
                // from the agent context.
                if (!RegisterMachineAgent(controllerConfiguration))
                {
                    return;
                }
                // The machine ID is parsed with Convert.ToInt64, so a non-numeric ID throws and
                // ends up in the debug log below.
                long machineId = Convert.ToInt64(Agent.Communication.AgentContext.MachineID);
                EventDataRequest eventDataRequest = new EventDataRequest(LogManager.GetLogger("com.alvirel.CoordinatorService"), communicator, machineId.ToString(CultureInfo.InvariantCulture), Agent.Communication.AgentContext.AccountKey);
                eventDataRequest.setTimestamp(System.DateTime.Now);
                ADHashMap<string, string> adHashMap = new ADHashMap<string, string>
                {
                    { "Message", propertiesMsg },
                };
                MachineEventData machineEventData = new MachineEventData(com.alvirel.ee.util.clock.ClockUtils.getCurrentTime(), NotificationSeverity.ERROR, EventType.AGENT_CONFIGURATION_ERROR, adHashMap, msg, machineId);
                eventDataRequest.addEvents(new List<MachineEventData>()
                {
                    machineEventData,
                });
                eventDataRequest.sendRequest();
            }
            catch (Exception e)
            {
                Log.Debug(e, "Could not send invalid configuration event to controller");
                return;
            }
        }

        /// <summary>
        /// Registers as a machine agent for every application name in the controller configuration
        /// and reports whether the controller accepted it.
        /// </summary>
        private bool RegisterMachineAgent(Agent.Conf.ControllerConfiguration controllerConfiguration)
        {
            ADHashSet<string> applicationNames = new ADHashSet<string>();
            applicationNames.addAll(controllerConfiguration.ApplicationNames);
            AgentRegistrationInfo agentRegistrationInfo = new AgentRegistrationInfo(applicationNames, "Machine Agent", null, null, false, false, false, false, false, null);
            RegistrationChannel registrationChannel = new RegistrationChannel(controllerConfiguration.Host, controllerConfiguration.Port, Agent.Conf.SystemInformation.MachineId, agentRegistrationInfo, AgentType.MACHINE_AGENT, AlviRel.Common.Utilities.InstallationInformation.InstallationPath, MachineAgentManager.GetFileVersion(), null, Instance.MachineAgentManager?.areServicesDisabledOnStartup() ?? false, LogManager.GetLogger("com.alvirel.CONFIG.RegistrationChannel"));
            registrationChannel.registerMachine(null);
            return registrationChannel.isRegistered();
        }

        /// <summary>
        /// A failed pull is reported but does not stop the method. The checksum comparison still
        /// runs, and any result other than a matching non-null checksum stops the machine agent and
        /// rebuilds the managers.
        /// </summary>
        public void PullDeployerConfigFromController()
        {
            try
            {
                if (_machineAgentDisabled)
                {
                    return;
                }
                if (!ConfigurationDeploymentManager.PullDeployerConfigFromController())
                {
                    ReportInvalidConfiguration("Unable to update configuration from assigned template in controller", ConfigurationDeploymentManager.LastErrorMsg);
                }

                //Only update if new configuration are detected
                if (_lastConfigInitHash != null && _lastConfigInitHash == ConfManager.ConfigurationLoader.GetAgentConfigurationChecksum())
                {
                    Log.Trace("No new configuration detected.");
                }
                else
                {
                    Log.Info($"New configuration detected. Reinitializing with new config");
                    StopMachineAgent();
                    InitManagers(true, false, null);
                }
                // Reported only on the first failure, because PrintAndReportError sets
                // _lastConfigUpdateFailed.
                if (!ConfManagerValid() && !_lastConfigUpdateFailed)
                {
                    PrintAndReportError(true);
                }
            }
            catch (Exception e)
            {
                // Everything thrown while logging or reporting is discarded, so the method itself
                // does not throw to the timer or the scheduler. The report here is sent on every
                // failure, though only the first one is logged as a warning.
                try
                {
                    if (!_lastConfigUpdateFailed)
                    {
                        Log.Warn(e, "Error while configuring coordinator");
                    }
                    else
                    {//Log only the first time there is an error
                        Log.Trace(e, "Error while configuring coordinator");
                    }
                    _lastConfigUpdateFailed = true;
                    ReportInvalidConfiguration("Configuration error. Monitoring of all apps on this machine has been disabled", ConfManager.ErrorMessage);
                }
                catch
                {
                    // ignored
                }
            }
        }

        private const string EventLogSource = "AlviRel Agent";
        /// <summary>
        /// Creates the source in the Application log only when running as administrator and only if
        /// it is missing. A failure is logged as a warning and does not stop construction.
        /// </summary>
        private void CreateAgentEventLogSource()
        {
            try
            {
                bool userIsAdmin = Agent.Conf.ConfigurationLoader.IsAdmin();
                if (userIsAdmin && !EventLog.SourceExists(EventLogSource))
                {
                    EventLog.CreateEventSource(EventLogSource, "Application");
                    Log.Info("Created AlviRel Agent event log source.");
                }
            }
            catch (Exception e)
            {
                Log.Warn("Could not create AlviRel Agent event log source: " + e);
            }
            return;
        }

        /// <summary>
        /// Two independent one-time flags: one limits the detailed configuration problem log, the
        /// other limits the warning, while the controller report runs whenever auxiliary actions
        /// are requested.
        /// </summary>
        private void PrintAndReportError(bool withAuxilliaryActions)
        {
            if (!_printedConfManagerErrorAtStartup)
            {
                _printedConfManagerErrorAtStartup = true;
                ConfManager.LogProblemReadingConfiguration();
            }
            if (!_lastConfigUpdateFailed)
            {
                _lastConfigUpdateFailed = true;
                Log.Warn($"Failed to initialize coordinator service. Monitoring of all apps on this machine is disabled. ");
            }
            else
            {//Log only the first time there is an error
                Log.Trace($"Failed to initialize coordinator service. Monitoring of all apps on this machine is disabled. ");
            }
            if (withAuxilliaryActions)
            {
                ReportInvalidConfiguration("Configuration error. Monitoring of all apps on this machine has been disabled", ConfManager.ErrorMessage);
            }
        }

        /// <summary>
        /// Frees the designer container before the base ServiceBase cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.ServiceName = "CoordinatorService";
        }

        #endregion
    }
}
