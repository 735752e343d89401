/*
 * Runs the machine agent: it builds a catalog of performance-counter metrics, registers the agent
 * with the controller, and starts the periodic services that report events and metrics. The
 * constructor fills the catalog keyed by raw name, with hardware counters and, when IIS is
 * installed, the IIS defaults table. scheduleRegistration starts the shared global scheduler and
 * queues a one-shot registration task over a new RegistrationChannel. start builds the skew
 * handler, event service, optional metric pipeline, snapshot manager, config channel and event log
 * listener, and schedules them all on that same scheduler. stop shuts the scheduler down, which
 * ends every periodic task at once.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using com.alvirel.ee.agent.commonservices.eventgeneration;
using com.alvirel.ee.agent.commonservices.metricgeneration;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.agent.commonservices.timeskewhandling;
using com.alvirel.ee.agent.commonservices.timeskewhandling.spi;
using com.alvirel.ee.agent.configuration.impl;
using com.alvirel.ee.agent.resolver;
using com.alvirel.ee.agent.systemagent;
using com.alvirel.ee.agent.systemagent.components.monitormanager.managed;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.events;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.httpclient;
using com.alvirel.ee.util.serialize;
using com.alvirel.ee.util.spi;
using AlviRel.Agent.Communication;
using AlviRel.Agent.Conf;
using AlviRel.Common.Utilities;
using AlviRel.Coordinator.MachineAgent.Events;
using AlviRel.Coordinator.MachineAgent.Metric;
using AlviRel.Coordinator.MachineAgent.Metric.IIS;
using AlviRel.Coordinator.MachineSnapshot;
using AlviRel.Log;

namespace AlviRel.Coordinator.MachineAgent;

class MachineAgentManager : IMachineAgent
{
    /// <summary>
    /// Static logger shared by all instances; its Name is also used to create the loggers for the
    /// scheduler, the registration task and the re-registration task.
    /// </summary>
    private static readonly LazyLogger Log = new LazyLogger("com.alvirel.MachineAgentManager");

    /// <summary>
    /// Passed to AgentSchedulerManager.init on every StartScheduler call, so re-creating the
    /// scheduler after a shutdown reuses this same factory.
    /// </summary>
    private readonly AgentSchedulerThreadPoolExecutorFactory _schedulerThreadPoolExecutorFactory = new AgentSchedulerThreadPoolExecutorFactory();

    /// <summary>
    /// Read once in the constructor and sent to the controller through both the registration
    /// channel and the multi-app config channel.
    /// </summary>
    private readonly string _agentVersion;

    /// <summary>
    /// Every known metric keyed by RawName, filled once by PrepareAllMetrics; AddDefaults only
    /// selects from it. Dictionary.Add throws on a duplicate key, so every hardware and IIS path
    /// must be unique.
    /// </summary>
    private readonly Dictionary<string, AMetric> _allMetricsMap = [];

    /// <summary>
    /// Created by scheduleRegistration and cleared by stop; start hands its current value to the
    /// re-registration task, and SetDisabledStatusForServices uses it without a null check.
    /// </summary>
    private RegistrationChannel _registrationChannel;

    /// <summary>
    /// Volatile because it is written and read from different scheduler threads; start builds its
    /// services only while it is true, and the constructor already sets it to true.
    /// </summary>
    private volatile bool _registrationScheduled;

    private volatile string _accountKey;

    /// <summary>
    /// Created in start and passed as the time source to the event, metric and snapshot services;
    /// getSkewHandler does not return it.
    /// </summary>
    private SystemAgentControllerTimeSkewHandler _skewHandler;

    /// <summary>
    /// Stays null when perf counters are disabled in configuration, which is why MetricService
    /// callers and SetDisabledStatusForServices use null-conditional access.
    /// </summary>
    private MetricGenerationService _metricService;

    /// <summary>
    /// Created in start; addMachineAgentEvent and ReportConfigurationWarnings depend on it
    /// existing.
    /// </summary>
    private EventGenerationService _eventService;

    /// <summary>
    /// Only created when CLR crash reporting is enabled, so stop calls Stop through a
    /// null-conditional.
    /// </summary>
    private EventLogListener _eventLogListener;

    /// <summary>
    /// Only created when perf counters and snapshots are both enabled.
    /// </summary>
    private MachineSnapshotManager _machineSnapshotManager;

    private EventSender _eventSender;

    private MetricUpdater _metricUpdater;

    /// <summary>
    /// Set only by ConfigureAndBeginIisMetricCollection, and only when IIS is installed.
    /// </summary>
    private IISMetricManager _iisMetricManager;

    public AlviRel.Coordinator.InstrumentationConfiguration.InstrumentationConfiguration InstrumentationConfig { get; private set; }

    public bool MachineAgentDisabled { get; set; }

    /// <summary>
    /// Gets the provided-service metric generation service instance. Don't confuse this with the concrete {@code GlobalProvidedServiceMetricsService}
    /// class.
    /// </summary>
    /// <returns> the full-fledged metric generation Service (not just the metric reporter factory, but the entire metric generation service). </returns>
    public MetricGenerationService MetricService
    {
        get
        {
            return _metricService;
        }
    }

    /// <summary>
    /// Goes through the singleton Instance rather than this object, and returns null while the
    /// metric service has not been created.
    /// </summary>
    public virtual IMetricReporterFactory getMetricReporterFactory()
    {
        return Instance?.MetricService?.getMetricReporterFactory();
    }

    /// <summary>
    /// Lazily asks CoordinatorService to initialise its managers when it holds no
    /// MachineAgentManager yet, then returns whatever CoordinatorService holds.
    /// </summary>
    public static MachineAgentManager Instance
    {
        get
        {
            if (CoordinatorService.Instance.MachineAgentManager is null)
            {
                CoordinatorService.Instance.InitManagers(true, true);
            }
            return CoordinatorService.Instance.MachineAgentManager;
        }
    }

    /// <summary>
    /// IIS default metrics, one row of four strings each: category, counter, instance (null for
    /// none) and a priority parsed by int.Parse. AddDefaults keeps a row when its priority is at or
    /// below the configured level. For example, level 1 keeps only "Requests Queued" and "Requests
    /// In Application Queue", and level 2 adds rows such as "Request Wait Time" and "Errors Total".
    /// </summary>
    private readonly string[,] _iisDefaultPrioritizedMetrics = new string[,]
    {
        {"ASP.NET", "Application Restarts", null, "3"},
        {"ASP.NET", "Applications Running", null, "3"},
        {"ASP.NET", "Requests Disconnected", null, "3"},
        {"ASP.NET", "Requests Queued", null, "1"},
        {"ASP.NET", "Requests Rejected", null, "3"},
        {"ASP.NET", "Request Wait Time", null, "2"},
        {"ASP.NET", "Worker Process Restarts", null, "3"},
        {"ASP.NET Applications", "Anonymous Requests", "__Total__", "3"},
        {"ASP.NET Applications", "Anonymous Requests/sec", "__Total__", "3"},
        {"ASP.NET Applications", "Cache Total Entries", "__Total__", "3"},
        {"ASP.NET Applications", "Cache Total Hit Ratio", "__Total__", "3"},
        {"ASP.NET Applications", "Cache Total Turnover Rate", "__Total__", "3"},
        {"ASP.NET Applications", "Cache API Entries", "__Total__", "3"},
        {"ASP.NET Applications", "Cache API Hit Ratio", "__Total__", "3"},
        {"ASP.NET Applications", "Cache API Turnover Rate", "__Total__", "3"},
        {"ASP.NET Applications", "Errors During Preprocessing", "__Total__", "3"},
        {"ASP.NET Applications", "Errors During Compilation", "__Total__", "3"},
        {"ASP.NET Applications", "Errors During Execution", "__Total__", "3"},
        {"ASP.NET Applications", "Errors Unhandled During Execution", "__Total__", "3"},
        {"ASP.NET Applications", "Errors Unhandled During Execution/sec", "__Total__", "3"},
        {"ASP.NET Applications", "Errors Total", "__Total__", "2"},
        {"ASP.NET Applications", "Errors Total/sec", "__Total__", "2"},
        {"ASP.NET Applications", "Output Cache Entries", "__Total__", "3"},
        {"ASP.NET Applications", "Output Cache Hit Ratio", "__Total__", "3"},
        {"ASP.NET Applications", "Output Cache Turnover Rate", "__Total__", "3"},
        {"ASP.NET Applications", "Requests Executing", "__Total__", "3"},
        {"ASP.NET Applications", "Requests Failed", "__Total__", "3"},
        {"ASP.NET Applications", "Requests In Application Queue", "__Total__", "1"},
        {"ASP.NET Applications", "Requests Not Found", "__Total__", "3"},
        {"ASP.NET Applications", "Requests Not Authorized", "__Total__", "3"},
        {"ASP.NET Applications", "Requests Succeeded", "__Total__", "3"},
        {"ASP.NET Applications", "Requests Timed Out", "__Total__", "2"},
        {"ASP.NET Applications", "Requests Total", "__Total__", "2"},
        {"ASP.NET Applications", "Requests/sec", "__Total__", "2"},
        {"ASP.NET Applications", "Session State Server Connections Total", "__Total__", "3"},
        {"ASP.NET Applications", "Session SQL Server Connections Total", "__Total__", "3"},
        {"ASP.NET Applications", "Sessions Active", "__Total__", "3"},
        {"ASP.NET Applications", "Sessions Abandoned", "__Total__", "3"},
        {"ASP.NET Applications", "Sessions Timed Out", "__Total__", "3"},
        {"ASP.NET Applications", "Sessions Total", "__Total__", "3"},
        {"ASP.NET Applications", "Transactions Aborted", "__Total__", "3"},
        {"ASP.NET Applications", "Transactions Committed", "__Total__", "3"},
        {"ASP.NET Applications", "Transactions Pending", "__Total__", "3"},
        {"ASP.NET Applications", "Transactions Total", "__Total__", "3"},
        {"ASP.NET Applications", "Transactions/sec", "__Total__", "3"},
        {"ASP.NET Applications", "Pipeline Instance Count", "__Total__", "3"}
    };

    /// <summary>
    /// The order matters: the serializer is registered globally before any service exists, and the
    /// catalog is built last because it reads IIS installation state.
    /// </summary>
    public MachineAgentManager()
    {
        _agentVersion = GetFileVersion();

        Log.Info("####################################################################################");
        Log.Info("Machine Agent started");
        Log.Info($"Machine Agent version: {_agentVersion}");

        // Sets a process-wide serializer through a static factory, so it affects every user of
        // ObjectSerializerFactory and not only this instance.
        ObjectSerializerFactory.setSerializer(new DotNetSerializer());

        _registrationScheduled = true;

        InstrumentationConfig = new AlviRel.Coordinator.InstrumentationConfiguration.InstrumentationConfiguration();

        // The catalog is built here once; later configuration changes only reselect from it in
        // AddDefaults.
        PrepareAllMetrics();
    }

    /// <summary>
    /// Requires start to have created _eventService, because it is used here without a null check.
    /// </summary>
    public void addMachineAgentEvent(MachineEventData eventData)
    {
        _eventService.addMachineEvent(eventData);
    }

    public IAgentScheduledExecutorService getScheduler()
    {
        return AgentSchedulerManager.getAgentGlobalScheduler();
    }

    /// <summary>
    /// Intentionally empty; the bootstrap id is ignored.
    /// </summary>
    public void setBootstrapMachineInstanceID(string machineId) { }

    /// <summary>
    /// Intentionally empty; the bootstrap agent id is ignored.
    /// </summary>
    public void setBootstrapAgentID(string agentID) { }

    public void start()
    {
        Log.Info("Starting Machine Agent ....");

        try
        {
            // areServicesDisabledOnStartup always returns false, so the skew handler and metric
            // service always start enabled.
            bool disabledOnStartUp = areServicesDisabledOnStartup();
            if (_registrationScheduled)
            {
                _skewHandler = new SystemAgentControllerTimeSkewHandler(
                    LogManager.GetLogger("com.alvirel.ControllerTimeSkewHandler"),
                    Configuration.Instance.Controller.Host,
                    Configuration.Instance.Controller.Port,
                    AgentContext.MachineID,
                    disabledOnStartUp);
                // Runs once on the calling thread before the services that take the handler are
                // built, then repeats every 300000 ms (5 minutes) with a 5-minute initial delay.
                _skewHandler.run();
                AgentSchedulerManager.getAgentGlobalScheduler().scheduleWithFixedDelay(
                    _skewHandler, 300000L, 300000L, AgentTimeUnit.MILLISECONDS);

                // 60000 is the event bucket period in milliseconds; the events are flushed through
                // the global scheduler.
                _eventService = new EventGenerationService(
                    LogManager.GetLogger("MachineAgentManager Events"),
                    60000, // 60 seconds
                    AgentSchedulerManager.getAgentGlobalScheduler(),
                    _skewHandler);

                // EventSender receives this manager and becomes the sole subscriber for generated
                // events.
                _eventSender = new EventSender(this);
                _eventService.setEventSubscriber(_eventSender);

                // Report general events
                com.alvirel.ee.util.csspecific.collections.ADHashMap<string, string> props = new com.alvirel.ee.util.csspecific.collections.ADHashMap<string, string>() { { "Process ID", Convert.ToString(Process.GetCurrentProcess().Id) } };
                // Reports the current process id as the only property of a "Machine Agent Started"
                // status event.
                var appEvent = new AgentEventData(
                    ClockUtils.getCurrentTime(),
                    NotificationSeverity.INFO,
                    EventType.AGENT_STATUS,
                    props,
                    "Machine Agent Started");
                _eventService.addApplicationEvent(appEvent);

                // Report config warnings as events
                ReportConfigurationWarnings();

                MultiAppWideConfigChannel multiAppWideConfigChannel;

                if (Configuration.Instance.PerfCountersEnabled)
                {
                    // The metric aggregator caps the metric count at MaxMachineAgentMetrics and
                    // reports through _eventService, so the event service must already exist.
                    _metricService = new MetricGenerationService(
                        30,                                            // Primary schema expiration
                        5,                                             // Secondary schema expiration
                        60000,                                         // Metric bucket period
                        LogManager.GetLogger("MachineAgentManager Metrics"),
                        _skewHandler,
                        AgentType.DOT_NET_MACHINE_AGENT,
                        new AppMetricAggregatorFactory(
                            LogManager.GetLogger("MachineAgentManager Metrics"),
                            _eventService,
                            Configuration.Instance.MaxMachineAgentMetrics),
                        disabledOnStartUp);

                    // Sends the aggregated metrics to the configured controller host and port
                    // under this machine's id.
                    _metricService.setMetricSubscriber(new SystemAgentMetricSender(
                            null,
                            _metricService.getLogger(),
                            Configuration.Instance.Controller.Port,
                            Configuration.Instance.Controller.Host,
                            AgentContext.MachineID,
                            AgentType.MACHINE_AGENT,
                            null,
                            _eventService));

                    // Metrics are collected from the default catalog first and then from custom
                    // configured counters. AddDefaults also creates the IIS metric manager as a
                    // side effect.
                    var metrics = new List<AMetric>();
                    AddDefaults(metrics, Configuration.Instance.PerfMetricsConfiguration);
                    LoadFromConfiguration(metrics);
                    var poller = new MetricPoller(metrics);

                    _metricUpdater = new MetricUpdater
                    {
                        Poller = poller
                    };
                    // Fixed-rate polling starts immediately, with a period in seconds taken from
                    // PerfCountersUpdateInterval.
                    AgentSchedulerManager.getAgentGlobalScheduler().scheduleAtFixedRate(_metricUpdater, 0L,
                        Configuration.Instance.PerfCountersUpdateInterval, AgentTimeUnit.SECONDS);

                    Log.Info($"Scheduling metric polling period of {Configuration.Instance.PerfCountersUpdateInterval} with cache timeout of {Configuration.Instance.PerfCountersCacheTimeout}");

                    // Snapshots are nested in the perf-counter branch, so enabling snapshots alone
                    // never creates the manager.
                    if (Configuration.Instance.SnapshotConfiguration.Enabled)
                    {
                        _machineSnapshotManager = new MachineSnapshotManager();
                        _machineSnapshotManager.Initialize(_skewHandler);
                    }
                }
                else
                {
                    Log.Info("Perf counter related functionalities in machine agent are disabled.");
                }

                // Created even when perf counters are disabled. It covers every configured
                // application name and is polled every 60 seconds with a fixed delay and no
                // initial delay.
                multiAppWideConfigChannel = new MultiAppWideConfigChannel(
                    Configuration.Instance.Controller.Host,
                    Configuration.Instance.Controller.Port,
                    Configuration.Instance.ApplicationNames.Keys,
                    AgentContext.MachineID,
                    _agentVersion);
                AgentSchedulerManager.getAgentGlobalScheduler().scheduleWithFixedDelay(
                    new MultiAppWideConfigUpdater(multiAppWideConfigChannel),
                    0L, 60L, AgentTimeUnit.SECONDS);

                AgentSchedulerManager.getAgentGlobalScheduler().scheduleWithFixedDelay(
                    new HistoricalNodeUpdater(),
                    0L, Configuration.Instance.HistoricalNodeUpdaterInterval, AgentTimeUnit.SECONDS);

                // When enabled, the listener is also published to the static ProcessMonitor so
                // that process monitoring can use it.
                if (Configuration.Instance.ClrCrashReportingConf.Enabled)
                {
                    Log.Info("starts EventLog listener");
                    _eventLogListener = new EventLogListener();
                    _eventLogListener.Start();
                    ProcessMonitor.EventLogListener = _eventLogListener;
                }
                else
                {
                    Log.Info("disables EventLog listening based on Agent configuration file");
                }

                // Assigned whether or not crash reporting is enabled, so ProcessMonitor can always
                // raise events.
                ProcessMonitor.EventService = _eventService;

                // IIS process monitoring needs all three conditions: not an Azure Web App, IIS
                // installed, and ReportAllIisProcesses set.
                if (SystemInformation.IsAzureWebApp() is false
                    && IisInformation.IsIisInstalled
                    && Configuration.Instance.ProcessMonitorConfiguration.ReportAllIisProcesses)
                {
                    CoordinatorService.Instance.ConfManager.StartMonitoringIis();
                }

                // Captures _registrationChannel as it is now, so it only holds a channel if
                // scheduleRegistration ran before start.
                SetupAgentReregistrationTask();
            }
        }
        catch (Exception ex)
        {
            // On failure, shutdownNow discards every task this call already scheduled, and a fresh
            // scheduler is started so later scheduling calls still work. The exception is then
            // rethrown to the caller.
            Log.Warn($"Problem starting Machine Agent: {ex}");

            Log.Info("Shutting down Agent Scheduler");
            AgentSchedulerManager.shutdownNow();
            StartScheduler();

            throw;
        }

        Log.Info("Started AlviRel Machine Agent Successfully.");
    }

    /// <summary>
    /// Shuts the global scheduler down, which stops every periodic task from start and
    /// registration. Errors are logged rather than thrown, and the scheduler is not restarted here;
    /// scheduleRegistration restarts it.
    /// </summary>
    public void stop()
    {
        Log.Info("Stopping Machine Agent ....");
        try
        {
            Log.Info("Shutting down agent scheduler manager");
            AgentSchedulerManager.shutdownNow();

            Log.Info("Shutting down EventLog listening");
            _eventLogListener?.Stop();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "Error stopping agent scheduler manager");
        }

        // Cleared even when shutdown failed, so a later SetDisabledStatusForServices needs a new
        // scheduleRegistration first.
        _registrationChannel = null;

        Log.Info("Machine Agent Stopped!");
    }

    /// <summary>
    /// Sets disabled status for services in Machine Agent
    /// </summary>
    public void SetDisabledStatusForServices(bool value)
    {
        // _eventSender, _skewHandler and _registrationChannel are used without null checks, so
        // start and scheduleRegistration must both have run; the optional services are skipped
        // when absent.
        _eventSender.SetDisabledStatus(value);
        _metricUpdater?.SetDisabledStatus(value);
        _machineSnapshotManager?.SetDisabledStatus(value);
        _skewHandler.switchDisabled(value);
        _metricService?.switchMetricServiceDisabled(value);
        _iisMetricManager?.SetDisabledStatus(value);
        _registrationChannel.switchReregistrationCheckDisabled(value);
    }

    /// <summary>
    /// Schedules agent startup using the Agent Scheduler
    /// </summary>
    public void scheduleRegistration(ReregisterNodeTicket ticket)
    {
        // The scheduler is initialised before anything is scheduled, because stop or a failed
        // start may have shut it down.
        StartScheduler();

        Log.Info("Scheduling Machine Agent Registration ....");

        // The trailing null and false arguments leave those registration options unset.
        var registrationInfo = new AgentRegistrationInfo(
            Configuration.Instance.ApplicationNamesPreservedCase,
            Configuration.Instance.Tier,
            Configuration.Instance.NodeName,
            null, false, false, false, false, false, null);

        // The host id comes from Naming.GenerateUniqueHostId, and services are reported as enabled
        // because areServicesDisabledOnStartup returns false.
        _registrationChannel = new RegistrationChannel(
            Configuration.Instance.Controller.Host,
            Configuration.Instance.Controller.Port,
            Naming.GenerateUniqueHostId(),
            registrationInfo,
            AgentType.MACHINE_AGENT,
            InstallationInformation.InstallationPath,
            _agentVersion,
            null,
            areServicesDisabledOnStartup(),
            LogManager.GetLogger("com.alvirel.CONFIG.RegistrationChannel"));

        var registrationTask = new SystemAgentRegistrationTask(
            this,
            _registrationChannel,
            LogManager.GetLogger(Log.Name),
            ticket);

        // One-shot task with zero delay; the ticket is passed through to the registration task.
        AgentSchedulerManager.getAgentGlobalScheduler().schedule(registrationTask, 0L, AgentTimeUnit.MILLISECONDS);
        _registrationScheduled = true;
    }

    private void SetupAgentReregistrationTask()
    {
        var task = new SystemAgentReregistrationTask(
            this,
            _registrationChannel,
            LogManager.GetLogger(Log.Name));

        // Re-registration checks run every 60 seconds with a fixed delay, starting 60 seconds
        // after start.
        AgentSchedulerManager.getAgentGlobalScheduler().scheduleWithFixedDelay(task, 60L, 60L, AgentTimeUnit.SECONDS);
        Log.Info("Set up agent re-registration task");
    }

    private void StartScheduler()
    {
        // Initialises the global scheduler shared by every task in this manager.
        AgentSchedulerManager.init(LogManager.GetLogger(Log.Name), _schedulerThreadPoolExecutorFactory);
        Log.Info("Started Agent Scheduler");
    }

    private void PrepareAllMetrics()
    {
        // Hardware metrics; the trailing integer argument is the priority compared in AddDefaults,
        // as in the IIS rows.
        var tempMetrics = new List<AMetric>
        {
            // Processor
            new SinglePerfCounterMetric("Hardware Resources|CPU|%Busy", "Processor", "% Processor Time", "_Total"),
            new SinglePerfCounterMetric("Hardware Resources|CPU|%Idle", "Processor", "% Idle Time", "_Total", 3),

            // Memory
            new TotalMemoryMetric("Hardware Resources|Memory|Total (MB)"),
            new UsedMemoryMetric("Hardware Resources|Memory|Used (MB)", 2),
            new UsedMemoryMetricPercent("Hardware Resources|Memory|Used %"),
            new FreeMemoryMetricPercent("Hardware Resources|Memory|Free %", 3),
            new SinglePerfCounterMetric("Hardware Resources|Memory|Free (MB)", "Memory", "Available MBytes", null, 3),

            // Network
            new AllInstancesPerfCounterMetric("Hardware Resources|Network|Incoming packets/sec", "Network Interface", "Packets Received/sec", 3),
            new AllInstancesPerfCounterMetric("Hardware Resources|Network|Outgoing packets/sec", "Network Interface", "Packets Sent/sec", 3),
            new AllInstancesPerfCounterMetric("Hardware Resources|Network|Incoming KB/sec", "Network Interface", "Bytes Received/sec", 1024f, 2),
            new AllInstancesPerfCounterMetric("Hardware Resources|Network|Outgoing KB/sec", "Network Interface", "Bytes Sent/sec", 1024f, 2),

            // Disks
            new SinglePerfCounterMetric("Hardware Resources|Disks|Reads/sec", "LogicalDisk", "Disk Reads/sec", "_Total"),
            new SinglePerfCounterMetric("Hardware Resources|Disks|Writes/sec", "LogicalDisk", "Disk Writes/sec", "_Total"),
            new SinglePerfCounterMetric("Hardware Resources|Disks|KB read/sec", "LogicalDisk", "Disk Read Bytes/sec", "_Total", 1024f, 3),
            new SinglePerfCounterMetric("Hardware Resources|Disks|KB written/sec", "LogicalDisk", "Disk Write Bytes/sec", "_Total", 1024f, 3),
            new SinglePerfCounterMetric("Hardware Resources|Disks|% Free", "LogicalDisk", "% Free Space", "_Total"),
            new SinglePerfCounterMetric("Hardware Resources|Disks|MB Free", "LogicalDisk", "Free Megabytes", "_Total")
        };
        // Dictionary.Add throws on a duplicate RawName, which would fail the constructor.
        foreach (AMetric metric in tempMetrics)
        {
            _allMetricsMap.Add(metric.RawName, metric);
        }

        // IIS entries join the catalog only when IIS is installed, so IIS names in
        // EnabledPerfMetrics are otherwise not found.
        if (IisInformation.IsIisInstalled)
        {
            AddIisPerfCounters(_allMetricsMap);
        }
    }

    /// <summary>
    /// Adds default perfCounters to the list of metrics based on the priority configured or metrics gathering configuration
    /// </summary>
    /// <param name="metrics"> List where perfCounters are added </param>
    /// <param name="perfMetricsConfig"> Configuration with priority for the perfCounters </param>
    public void AddDefaults(List<AMetric> metrics, PerfMetricsConfiguration perfMetricsConfig)
    {
        // A positive priority level selects every catalog metric whose Priority is at or below it;
        // otherwise the explicit EnabledPerfMetrics name list is used. For example, level 2 with
        // IIS takes the IIS rows with priority 1 or 2 and skips every row with priority 3.
        int priority = perfMetricsConfig.PriorityLevel;
        if (priority > 0)
        {
            foreach (var metric in _allMetricsMap)
            {
                var perfCounter = metric.Value;
                if (perfCounter.Priority <= priority)
                {
                    metrics.Add(perfCounter);
                }
            }
        }
        else
        {
            var metricNames = perfMetricsConfig.EnabledPerfMetrics;
            foreach (var metricName in metricNames)
            {
                if (_allMetricsMap.TryGetValue(metricName, out var perfCounter))
                {
                    metrics.Add(perfCounter);
                }
                else if (!metricName.StartsWith(IISMetricManager.metricIIS) && !metricName.StartsWith("CLR"))
                {
                    Log.Warn($"Unknown perf metric: {metricName}");
                }
            }
        }

        // Runs in both selection modes, so IIS collection is configured whatever the priority
        // level.
        ConfigureAndBeginIisMetricCollection(perfMetricsConfig);
    }

    /// <summary>
    /// Configures and begins IIS metric collection if IIS is installed.
    /// </summary>
    public virtual void ConfigureAndBeginIisMetricCollection(PerfMetricsConfiguration perfMetricsConfig)
    {
        // Each call replaces any earlier _iisMetricManager with a new one bound to the current
        // configuration.
        if (IisInformation.IsIisInstalled)
        {
            _iisMetricManager = new IISMetricManager(this, perfMetricsConfig, AgentSchedulerManager.getAgentGlobalScheduler());
        }
    }

    private void AddIisPerfCounters(Dictionary<string, AMetric> metricsMap)
    {
        // Length on a two-dimensional array counts every element, so dividing by the 4 columns
        // gives the row count: 46 rows are 184 elements, and 184 / 4 = 46.
        for (int i = 0; i < _iisDefaultPrioritizedMetrics.Length / 4; i++)
        {
            var category = _iisDefaultPrioritizedMetrics[i, 0];
            var counter = _iisDefaultPrioritizedMetrics[i, 1];
            var instance = _iisDefaultPrioritizedMetrics[i, 2];
            int priority = int.Parse(_iisDefaultPrioritizedMetrics[i, 3]);

            // The path, such as "ASP.NET|Requests Queued", is both the catalog key and the name
            // AddDefaults looks up.
            var path = category + "|" + counter;

            metricsMap.Add(path, new SinglePerfCounterMetric(path, category, counter, instance, priority));
        }
    }

    /// <summary>
    /// Counters that LoadCounter cannot build come back as null and are skipped.
    /// </summary>
    private void LoadFromConfiguration(List<AMetric> metrics)
    {
        foreach (PerfCounterConfiguration perfCounter in Configuration.Instance.PerfCounters)
        {
            var metric = LoadCounter(perfCounter);
            if (metric is not null)
            {
                metrics.Add(metric);
            }
        }
    }

    /// <summary>
    /// Builds one of three metric kinds under "Custom Metrics|Performance
    /// Monitor|category|counter", always at priority 3. Any exception is logged and null is
    /// returned.
    /// </summary>
    internal AMetric LoadCounter(PerfCounterConfiguration perfCounter)
    {
        try
        {
            var category = perfCounter.Category;
            var counter = perfCounter.Name;
            var instance = perfCounter.Instance;

            var displayName = $"Custom Metrics|Performance Monitor|{category}|{counter}";

            //
            // Return single-instance performance counter
            //
            if (string.IsNullOrWhiteSpace(instance))
            {
                return new NoInstancePerfCounterMetric(displayName, category, counter, 3);
            }

            //
            // Return all-instances performance counter
            //
            if (instance is "*" || instance.ToLower() is "all")
            {
                displayName += "|All";
                return new AllInstancesPerfCounterMetric(displayName, category, counter, 3);
            }

            //
            // Return normal performance counter
            //
            displayName = displayName + "|" + instance;
            return new SinglePerfCounterMetric(displayName, category, counter, instance, 3);
        }
        catch (Exception ex)
        {
            Log.Warn($"Problem loading perfmon counter: {ex}");
        }
        return null;
    }

    private void ReportConfigurationWarnings()
    {
        // Nothing is created when there are no warnings.
        if (CoordinatorService.Instance.ConfManager.Warnings.Count == 0)
        {
            return;
        }

        // The machine id is converted to a number once for all warning events.
        var numericId = Convert.ToInt64(AgentContext.MachineID);

        com.alvirel.ee.util.csspecific.collections.ADHashMap<string, string> props = new com.alvirel.ee.util.csspecific.collections.ADHashMap<string, string>();
        // One property map is reused for every warning, and its "Message" entry is overwritten on
        // each pass.
        foreach (string message in CoordinatorService.Instance.ConfManager.Warnings)
        {
            props.put("Message", message);
            var appEvent = new MachineEventData(
                ClockUtils.getCurrentTime(),
                NotificationSeverity.WARN,
                EventType.AGENT_CONFIGURATION_ERROR,
                props,
                "Configuration warning.",
                numericId);
            // Goes through addMachineAgentEvent, so it relies on _eventService already having been
            // created in start.
            addMachineAgentEvent(appEvent);
        }
    }

    public void setAccountKey(string accountKey)
    {
        _accountKey = accountKey;
    }

    public string getAccountKey()
    {
        return _accountKey;
    }

    public string getName()
    {
        // A fixed placeholder name.
        return "Not Used";
    }

    public AgentType? getAgentType()
    {
        return AgentType.MACHINE_AGENT;
    }

    public RegistrationChannel getRegistrationChannel()
    {
        return _registrationChannel;
    }

    public bool areServicesDisabledOnStartup()
    {
        // Always false, so every service starts enabled.
        return false;
    }

    public SimpleHttpClientWrapper getHttpClientWrapper()
    {
        // Returns a new wrapper on each call.
        return new SimpleHttpClientWrapper();
    }

    public string getResolvedHostInfo()
    {
        return null;
    }

    public AControllerTimeSkewHandler getSkewHandler()
    {
        // Returns null, not _skewHandler.
        return null;
    }

    public IDBCollectorAgentMetricManager getCollectorInternalMetricManager()
    {
        return null;
    }

    /// <summary>
    /// The version string includes compatibility information.
    /// </summary>
    public static string GetFileVersion()
        => Shared.Version.GetVersionWithCompatibilityInfo();
}
