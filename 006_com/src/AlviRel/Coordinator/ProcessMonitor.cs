/*
 * Tracks .NET processes on the machine by process id and reports each exit to the controller as a
 * machine event. Start registers matching processes that are already running, and
 * StartMonitoringIis adds IIS worker processes as WMI reports them starting. Both paths, and
 * outside callers through the static RegisterProcess, feed one static map and subscribe the same
 * Exited handler. On exit the entry is removed, and an event is sent through the static
 * EventService. If the exit code differs from the registered success code, an EventLogEntrySender
 * is also scheduled to send related EventLog entries. Stop disposes the watcher, unsubscribes the
 * processes and empties the map.
 */
using AlviRel.Agent.Conf;
using AlviRel.Coordinator.MachineAgent;
using AlviRel.Log;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Management;
using com.alvirel.ee.agent.commonservices.eventgeneration;
using com.alvirel.ee.agent.configuration.impl;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.events;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.util.spi;
using MonitoredProcessInfo = AlviRel.Coordinator.MonitoredProcessInfo;

namespace AlviRel.Coordinator
{
    #region ProcessMonitor

    /// <summary>
    /// Monitors the status of iis processes.
    /// </summary>
    public class ProcessMonitor
    {
        /// <summary>
        /// Gives the EventLog time to hold the crash entries before EventLogEntrySender reads them.
        /// </summary>
        private const int DELAY_BEFORE_GET_EVENT_LOG_ENTRY_MS = 500;
        /// <summary>
        /// Compared against Process.ProcessName, which has no extension; the WMI query appends
        /// ".exe" itself.
        /// </summary>
        public const string IIS_WORKING_PROCESS_NAME = "w3wp";

        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.ProcessMonitor");

        /// <summary>
        /// Static, so every instance and the static RegisterProcess share it. Entries are added on
        /// registration, removed one by one in Exited, and all dropped in Stop.
        /// </summary>
        private static readonly ADConcurrentHashMap<int, MonitoredProcessInfo> Procs = new ADConcurrentHashMap<int, MonitoredProcessInfo>();

        /// <summary>
        /// The same delegate instance is used for both += and -=, so unsubscribing in Stop matches
        /// the subscription.
        /// </summary>
        private static readonly EventHandler Eh = Exited;

        private ManagementEventWatcher _managementEventWatcher;

        /// <summary>
        /// Serialises creation and disposal of _managementEventWatcher between StartMonitoringIis
        /// and Stop.
        /// </summary>
        private object syncRoot = new object();

        /// <summary>
        /// When null, an unexpected exit still sends its restart event, but no EventLog entries
        /// follow it.
        /// </summary>
        internal static EventLogListener EventLogListener { get; set; }

        /// <summary>
        /// Read by Exited and by EventLogEntrySender; while it is null, their events are only
        /// logged as warnings and dropped.
        /// </summary>
        internal static EventGenerationService EventService { get; set; }

        public void Start()
        {
            // With no configuration loaded this is false, so the mode without the agent-DLL bypass
            // is used.
            var reportAll = Configuration.Instance != null && Configuration.Instance.ProcessMonitorConfiguration.ReportAllIisProcesses;
            var mode = reportAll ? "starts process monitoring for all running and future IIS processes and running executables (standalones and windows services) instrumented by the Agent" :
                "starts process monitoring for all running IIS processes and executables (standalones and windows services) instrumented by the Agent";
            Log.Info(mode);

            // A snapshot taken at call time; processes that start later are covered only by
            // StartMonitoringIis or by outside calls to RegisterProcess.
            Process[] processes = Process.GetProcesses();
            foreach (Process process in processes)
            {
                // Without admin rights IsClrProcess returns true for every process, so the
                // agent-DLL check below does the filtering.
                if (IsClrProcess(process))
                {
                    // In report-all mode IIS workers are registered even if the agent DLL is not
                    // loaded in them.
                    if (reportAll && process.ProcessName.Equals(IIS_WORKING_PROCESS_NAME))
                    {
                        // IIS workers are registered with no application pool and success exit
                        // code -2, the same values every IIS path here uses.
                        ProcessStarted(process.Id, null, MonitoredProcessInfo.MonitoredProcessTypes.Iis, -2);
                        continue;
                    }

                    // Every process that is not an IIS worker in report-all mode must have
                    // AlviRel.Agent.dll in its module list.
                    if (!IsAgentLoadedForProcess(process))
                        continue;

                    if (process.ProcessName.Equals(IIS_WORKING_PROCESS_NAME))
                    {
                        ProcessStarted(process.Id, null, MonitoredProcessInfo.MonitoredProcessTypes.Iis, -2);
                    }
                    else
                    {
                        // Replaced through the out parameter by GetProfilerConfiguration, which
                        // also decides the process type.
                        var monitoredProcessType = MonitoredProcessInfo.MonitoredProcessTypes.None;
                        ProfilerConfiguration profilerConfiguration = null;
                        if (Configuration.Instance != null)
                        {
                            try
                            {
                                profilerConfiguration = CoordinatorService.Instance.ConfManager.GetProfilerConfiguration(process.ProcessName, process.Id, null, false, out monitoredProcessType);
                            }
                            catch (Exception e)
                            {
                                Log.Warn(e, $"failed to get profiler configuration for process '{process.ProcessName}'");
                                // A failure skips only this process; the loop goes on with the
                                // rest.
                                continue;
                            }
                        }
                        else
                        {
                            // profilerConfiguration stays null here, so this process is not
                            // registered.
                            Log.Error("Invalid configuration, skipped loading Profiler Configuration.");
                        }

                        if (profilerConfiguration != null)
                        {
                            // The exit code that counts as graceful comes from the profiler
                            // configuration, not a fixed value.
                            ProcessStarted(process.Id, null, monitoredProcessType, profilerConfiguration.SuccessfulExitCode);
                        }
                    }
                }
            }
        }

        public void StartMonitoringIis()
        {
            lock (syncRoot)
            {
                try
                {
                    // Win32_ProcessStartTrace reports ProcessName with the extension. Events
                    // arrive on a WMI thread and go to IisProcessStarted.
                    _managementEventWatcher = new ManagementEventWatcher(
                        new WqlEventQuery(
                            $"SELECT * FROM Win32_ProcessStartTrace where ProcessName = '{IIS_WORKING_PROCESS_NAME}.exe'"));
                    _managementEventWatcher.EventArrived += IisProcessStarted;
                    _managementEventWatcher.Start();
                }
                catch (Exception ex)
                {
                    // If construction succeeded but Start threw, the field still holds the
                    // watcher, and Stop disposes it later.
                    Log.Warn($"Unexpected exception {ex} when creating new ManagementEventWatcher instance. Falling back to only monitor currently running IIS processeses");
                }
            }
        }

        /// <summary>
        /// non-static so that unit tests can override
        /// </summary>
        /// <param name="processId"></param>
        /// <param name="applicationPool"></param>
        /// <param name="monitoredProcessType"></param>
        /// <param name="successExitCode"></param>
        public virtual void ProcessStarted(int processId, string applicationPool, MonitoredProcessInfo.MonitoredProcessTypes monitoredProcessType, int successExitCode)
        {
            // Forwards to the static RegisterProcess, so overriding this changes only the calls
            // that go through an instance.
            RegisterProcess(processId, applicationPool, monitoredProcessType, successExitCode);
        }

        //static so MachineAgent can call
        public static void RegisterProcess(int processId, string applicationPool, MonitoredProcessInfo.MonitoredProcessTypes monitoredProcessType, int successExitCode)
        {
            // Add the process monitor on existing processes.
            var existing = Procs.get(processId);
            // If the process has already been registered edit the application pool if the existing one is null
            // Normally this will happen only for iis
            if (existing != null)
            {
                // A repeat registration of an IIS pid only fills in an application pool that is
                // still missing; every other field keeps its first value.
                if (existing.MonitoredProcessType == MonitoredProcessInfo.MonitoredProcessTypes.Iis &&
                    string.IsNullOrEmpty(existing.ApplicationPool))
                {
                    existing.ApplicationPool = applicationPool;
                }
                return;
            }
            // Returns null when the pid is no longer running, so an exit before registration
            // produces no entry and no event.
            var process = GetProcessById(processId);

            // The process is null if has died.
            if (process == null)
            {
                return;
            }

            // The Process object is kept so HasAllProcessExited can read HasExited without looking
            // the pid up again.
            var info = new MonitoredProcessInfo(process.ProcessName, processId, applicationPool, monitoredProcessType, successExitCode, process);

            try
            {
                // Exited is raised only after EnableRaisingEvents is set; this can throw for
                // processes the agent may not open.
                process.EnableRaisingEvents = true;
                process.Exited += Eh;
            }
            catch (Exception e)
            {
                // may not be able to enable events if this is a restricted process
                // as non-admin
                Log.Trace(e, "Insufficient privilege to track process exits.");
                // Restricted entries get no exit notification, so HasAllProcessExited polls them
                // by pid instead.
                info.RestrictedMode = true;
            }
            finally
            {
                // Runs even when subscription failed, so restricted processes are still tracked;
                // putIfAbsent keeps the first entry if two threads register the same pid.
                Procs.putIfAbsent(processId, info);
            }
            Log.Trace($"The following process was added to monitoring:" +
                      $"\nProcess type: {monitoredProcessType}" +
                      $"\nProcess id: {processId}" +
                      $"\nApplication pool: {applicationPool}" +
                      $"\nSuccessful exit code: {successExitCode}");
        }

        /// <summary>
        /// True when no tracked process is still running, including when the map is empty. An
        /// exception also ends in true, after a warning.
        /// </summary>
        public static bool HasAllProcessExited
        {
            get
            {
                try
                {
                    foreach (var info in Procs.getAllValues())
                    {
                        if (info.RestrictedMode)
                        {
                            // processes for which we have insufficient privilege may be restarted
                            // due to their hung state
                            // Even if we can't be notified of exits, we can still check if they're alive
                            if (GetProcessById(info.ProcessId) != null)
                            {
                                return false;
                            }
                        }
                        else
                        {
                            // A null Process counts as exited; otherwise HasExited on the stored
                            // object decides.
                            var process = info.Process;
                            if (process != null && !process.HasExited)
                            {
                                return false;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.Warn($"Unexpected exception {e} from ProcessMonitor.HasAllProcessExited.");
                }


                return true;
            }
        }

        /// <summary>
        /// Turns any lookup failure, most often a pid that is no longer running, into null plus an
        /// info log.
        /// </summary>
        private static Process GetProcessById(int processId)
        {
            try
            {
                return Process.GetProcessById(processId);
            }
            catch (Exception)
            {
                Log.Info($"Process {processId} died before monitoring was started. This is usually caused by the process crashing at startup");
                return null;
            }
        }

        private static bool IsClrProcess(Process process)
        {
            /*
             * The check below is to address cases where we don't have the required privileges to check
             * for the loaded libraries in a process.
             */
            if (!ConfigurationLoader.IsAdmin())
            {
                // Without admin rights the module list may be unreadable, so every process is
                // treated as managed rather than all being missed.
                return true;
            }
            // Either the plain mscorlib or its native image marks the process as managed.
            return IsProcessContainsModule(process, "mscorlib.dll")
                   || IsProcessContainsModule(process, "mscorlib.ni.dll");
        }

        private static bool IsAgentLoadedForProcess(Process process)
        {
            return IsProcessContainsModule(process, "AlviRel.Agent.dll");
        }

        /// <summary>
        /// Matches module names exactly and case-sensitively; any exception while listing modules
        /// yields false.
        /// </summary>
        private static bool IsProcessContainsModule(Process process, string moduleName)
        {
            try
            {
                // Modules property works only in 32 bit applications running on 32 bit operating system or 64 bit
                // applications running on 64 bit operating system.
                foreach (ProcessModule processModule in process.Modules)
                {
                    if (processModule.ModuleName.Equals(moduleName))
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Trace(ex, $"cannot find module {moduleName} in the process. Either the module does not exist or Modules are not supported for the process");
            }
            return false;
        }

        private void IisProcessStarted(object sender, EventArrivedEventArgs e)
        {
            // The pid comes from the ProcessID property of the WMI start-trace event.
            int processId = Convert.ToInt32(e.NewEvent.Properties["ProcessID"].Value);
            ProcessStarted(processId, null, MonitoredProcessInfo.MonitoredProcessTypes.Iis, -2);
        }

        /// <summary>
        /// Handle a process exited event.
        /// Send a notification to the controller and unregister the process from monitoring.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void Exited(object sender, EventArgs e)
        {
            // The handler is static and gets the exiting Process as sender; any other sender is
            // ignored.
            var process = sender as Process;
            if (process == null)
            {
                return;
            }

            try
            {
                // A missing entry means this pid was already handled or never registered, so
                // nothing is sent twice.
                MonitoredProcessInfo info = Procs.get(process.Id);

                // The Process.Exited event is published twice???
                if (info == null)
                {
                    return;
                }

                // Remove this process from monitoring.
                Procs.remove(process.Id);

                // Create the custom event to send to the controller.
                ADHashMap<string, string> customEventProperties = new ADHashMap<string, string>
                {
                    {"Process ID", info.ProcessId.ToString(CultureInfo.InvariantCulture)},
                    {"Process Name", info.ProcessName.ToString(CultureInfo.InvariantCulture)},
                    {"Machine Name", Environment.MachineName},
                    {"Exit Code", process.ExitCode.ToString(CultureInfo.InvariantCulture)},
                    {"Exit Time", process.ExitTime.ToString(CultureInfo.InvariantCulture)}
                };

                // The application pool is added only for IIS entries that have one.
                if (info.MonitoredProcessType == MonitoredProcessInfo.MonitoredProcessTypes.Iis && info.ApplicationPool != null)
                {
                    customEventProperties.Add("Application Pool", info.ApplicationPool);
                }

                // Build event summary.
                string customEventSummary = String.Format("Machine Name: {0} ", Environment.MachineName);
                customEventSummary += info.MonitoredProcessType == MonitoredProcessInfo.MonitoredProcessTypes.Iis ? $"IIS Working Process" : $"Process {info.ProcessName.ToString(CultureInfo.InvariantCulture)}.exe";

                // Example: an IIS worker registered with -2 that exits with code 0 does not match,
                // so it is reported as terminated unexpectedly and its EventLog entries are
                // fetched.
                if (process.ExitCode == info.SuccessExitCode)
                {
                    customEventSummary += $" with id {info.ProcessId} was gracefully terminated";
                }
                else
                {
                    customEventSummary += $" with id {info.ProcessId} terminated unexpectedly";
                    // The sender runs later on the global agent scheduler. It sends one CLR crash
                    // event for each EventLog entry found for this pid.
                    if (EventLogListener != null)
                    {
                        // Delay the retrieval of the event log entries so we could have time to get those
                        AgentSchedulerManager.getAgentGlobalScheduler()
                            .schedule(new EventLogEntrySender(EventLogListener, info),
                                DELAY_BEFORE_GET_EVENT_LOG_ENTRY_MS,
                                AgentTimeUnit.MILLISECONDS);
                    }
                }

                // Graceful and unexpected exits both go out as INFO APP_SERVER_RESTART events;
                // only the summary text differs.
                MachineEventData customEvent = new MachineEventData(ClockUtils.getCurrentTime(),
                    NotificationSeverity.INFO,
                    EventType.APP_SERVER_RESTART,
                    customEventProperties, customEventSummary,
                    Convert.ToInt32(AlviRel.Agent.Communication.AgentContext.MachineID));

                // the event shold only affect the tier and nodes of the process which exited:
                List<EntityDefinition> triggerEntities = info.GetNodesAsEntityDefinitions();

                // Use nodes from config if this is requested
                if (triggerEntities.Count > 0)
                {
                    // Node ids come from AddNodeIdToProcess; with none, no trigger entities are
                    // set on the event.
                    customEvent.setTriggeredEntities(triggerEntities);
                }

                // Ensure that the event service is instantiated before sending the event.
                if (EventService != null)
                {
                    // Send the event to the controller.
                    EventService.addMachineEvent(customEvent);
                    // Logged only at trace level; the event itself goes through addMachineEvent,
                    // not the application-event path that EventLogEntrySender uses.
                    Log.Trace($"sent a new process shutdown event to the controller for the process {info.ProcessName} [{info.ProcessId}]: {customEventSummary}");
                }
                else
                {
                    Log.Warn("unable to send an application server restart event because the event service is not initialized");
                }
            }
            catch (Exception ex)
            {
                // Process.Id and ProcessName may themselves throw here once the process is gone,
                // so they are read inside their own guard.
                string processDescription;
                // Falls back to a generic description so the warning below is still written.
                try
                {
                    processDescription = $"'{process.ProcessName}' with pid '{process.Id}'";
                }
                catch (Exception)
                {
                    processDescription = "that has exited";
                }
                Log.Warn(ex, $"Unable to send process shutdown event to controller for process {processDescription}");
            }
        }

        public void Stop()
        {
            // The watcher is stopped first, so WMI no longer registers IIS processes while the map
            // is being emptied.
            lock (syncRoot)
            {
                try
                {
                    if (_managementEventWatcher != null)
                    {
                        // Detaching the handler before Stop means no more start events reach
                        // ProcessStarted.
                        _managementEventWatcher.EventArrived -= IisProcessStarted;
                        _managementEventWatcher.Stop();
                    }
                }
                catch (Exception ex)
                {
                    Log.Warn($"Unexpected exception {ex} when stopping current ManagementEventWatcher instance.");
                }
                finally
                {
                    if (_managementEventWatcher != null)
                    {
                        _managementEventWatcher.Dispose();
                        // Cleared so a second Stop does nothing and StartMonitoringIis can create
                        // a new watcher.
                        _managementEventWatcher = null;
                    }
                }
            }

            // Stop monitoring the processes.
            foreach (var info in Procs.getAllValues())
            {
                // Processes that have already gone are skipped, since GetProcessById returns null
                // for them.
                var process = GetProcessById(info.ProcessId);
                if (process != null)
                {
                    process.EnableRaisingEvents = false;
                    process.Exited -= Eh;
                }
            }
            // Empties the map whether or not each unsubscription succeeded; later exits find no
            // entry and send nothing.
            Procs.clear();
        }

        public static void AddNodeIdToProcess(int processId, long nodeId)
        {
            MonitoredProcessInfo info = Procs.get(processId);
            // Unknown pids are ignored; stored node ids become trigger entities on this process's
            // exit and crash events.
            info?.AddNodeId(nodeId);
        }
    }

    #endregion
}
