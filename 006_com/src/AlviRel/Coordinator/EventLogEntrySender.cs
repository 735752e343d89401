using AlviRel.Coordinator.MachineAgent;
using AlviRel.Log;
using System;
using System.Diagnostics;
using System.Globalization;
using com.alvirel.ee.agent.configuration.impl;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.events;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.csspecific.collections;

namespace AlviRel.Coordinator
{
    /// <summary>
    /// An IRunnable implementation class to run the retrieval of a machine's EventLog entries and sends them to the controller as application events
    /// </summary>
    class EventLogEntrySender : IAgentRunnable
    {
        /// <summary>
        /// Runs once per crashed process on the agent scheduler, about
        /// DELAY_BEFORE_GET_EVENT_LOG_ENTRY_MS after the exit.
        /// </summary>
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.EventLogEntrySender");

        private EventLogListener _eventLogListener;
        private MonitoredProcessInfo _monitoredProcessInfo;

        public EventLogEntrySender(EventLogListener eventLogListener, MonitoredProcessInfo monitoredProcessInfo)
        {
            _eventLogListener = eventLogListener;
            // The info is a snapshot detached from the monitor's map, so node ids added later are
            // not seen.
            _monitoredProcessInfo = monitoredProcessInfo;
        }

        /// <summary>
        /// This method is invoked by IAgentScheduledExecutorService after a short delay.
        /// The pid for the monitored process is used to retrieve EventLog entries
        /// </summary>
        void IAgentRunnable.run()
        {
            try
            {
                // Exceptions are caught here so a failed lookup does not propagate into the shared
                // scheduler thread.
                FindAndSendEventLogEntries(_monitoredProcessInfo);
            }
            catch (Exception ex)
            {
                // The message says IIS, but non-IIS processes also reach this path.
                Log.Warn(ex, $"failed to retrieve eventLog entries related to the crashed IIS Working process {_monitoredProcessInfo.ProcessId}");
            }
        }

        private void FindAndSendEventLogEntries(MonitoredProcessInfo monitoredProcessInfo)
        {
            // One CLR_CRASH event is sent per matching entry; with no entries, nothing is sent.
            foreach (var element in _eventLogListener.GetEventLogEntriesForPid(monitoredProcessInfo.ProcessId))
            {
                // we'll treat this as a WARN all the time?? since CLR crash is a warning all the time?
                // not sure but we can change this when logic changes in the future
                NotificationSeverity notificationSeverity = NotificationSeverity.WARN;
                var customEventProperties = new ADHashMap<string, string>
                {
                    {"Computer", element.MachineName.ToString(CultureInfo.InvariantCulture)},
                    {"Event ID", element.EventId.ToString(CultureInfo.InvariantCulture)},
                    {"Event Level", element.Level.ToString(CultureInfo.InvariantCulture)},
                    {"Event Logged Time", element.TimeGenerated.ToString(CultureInfo.InvariantCulture)},
                    {"Event Log Name", element.LogName.ToString(CultureInfo.InvariantCulture)},
                    {"Event Message", element.Message.ToString(CultureInfo.InvariantCulture)},
                    {"Event Source", element.Source.ToString(CultureInfo.InvariantCulture)},
                    {"Process ID", monitoredProcessInfo.ProcessId.ToString(CultureInfo.InvariantCulture)},
                    {"Process Name", monitoredProcessInfo.ProcessName.ToString(CultureInfo.InvariantCulture)}
                };
                // The application pool is added only when set, which in practice means IIS
                // processes registered with a pool.
                if (!string.IsNullOrEmpty(monitoredProcessInfo.ApplicationPool))
                {
                    customEventProperties.Add("Application Pool", monitoredProcessInfo.ApplicationPool.ToString(CultureInfo.InvariantCulture));
                }

                // Build event summary.
                string customEventSummary = $"{(monitoredProcessInfo.MonitoredProcessType == MonitoredProcessInfo.MonitoredProcessTypes.Iis ? $"IIS Working Process" : $"Process {monitoredProcessInfo.ProcessName.ToString(CultureInfo.InvariantCulture)}.exe")} with id {monitoredProcessInfo.ProcessId.ToString(CultureInfo.InvariantCulture)}{(!string.IsNullOrEmpty(monitoredProcessInfo.ApplicationPool) ? $" on application pool {monitoredProcessInfo.ApplicationPool.ToString(CultureInfo.InvariantCulture)}" : "")} crashed";
                // The listener can return a placeholder entry whose EventId equals
                // NOT_FOUND_DATA_MESSAGE; in that case the summary omits the event id.
                if (!element.EventId.Equals(EventLogEntryWrapper.NOT_FOUND_DATA_MESSAGE))
                {
                    customEventSummary += $" with the event id {element.EventId.ToString(CultureInfo.InvariantCulture)} in EventLog";
                }

                // Every entry is sent at WARN severity.
                MachineEventData customEvent = new MachineEventData(ClockUtils.getCurrentTime(),
                    notificationSeverity,
                    EventType.CLR_CRASH,
                    customEventProperties, customEventSummary,
                    Convert.ToInt32(AlviRel.Agent.Communication.AgentContext.MachineID));

                // the event shold only affect the tier and nodes of the process which exited:
                var triggerEntities = monitoredProcessInfo.GetNodesAsEntityDefinitions();

                // Use nodes from config if this is requested
                if (triggerEntities.Count > 0)
                {
                    customEvent.setTriggeredEntities(triggerEntities);
                }

                // Ensure that the event service is instantiated before sending the event.
                if (ProcessMonitor.EventService != null)
                {
                    // Send the event to the controller.
                    ProcessMonitor.EventService.addApplicationEvent(customEvent);
                    Log.Trace($"sent a new EventLog entry to the controller for the crashed process {monitoredProcessInfo.ProcessName} [{monitoredProcessInfo.ProcessId}]: {customEventSummary}");
                }
                else
                {
                    Log.Warn("unable to send a clr crash event because the event service is not initialized");
                }
            }
        }
    }
}
