/*
 * Answers the coordinator's IPC requests: each protected handler takes a raw request payload,
 * deserializes it with AIpc.DeserializeObject and the matching protobuf parser, and either returns
 * a protobuf reply or updates process and node tracking. The handlers that read configuration
 * first call CoordinatorService.Instance.ConfManagerValid() and return a fallback, mostly null,
 * while the configuration manager is not ready. The node, shutdown, log-upload and
 * instance-counting handlers skip that check. All handlers share the static logger and the static
 * instance counter, so every subclass instance uses the same counter.
 */
using System.Management;
using AlviRel.Agent.Communication.IPC.Proto;
using AlviRel.Agent.Conf;
using AlviRel.Coordinator.CLRPerfCounters;
using AlviRel.Coordinator.MachineAgent;
using AlviRel.Log;
using AlviRel.Shared.Communication.IPC;
using AlviRel.Utils.Communication;
using System.Collections.Generic;

namespace AlviRel.Coordinator.Communication.IPC
{
    /// <summary>
    /// Holds no instance fields; a subclass such as CoordinatorCommunicator maps incoming commands
    /// to these handlers.
    /// </summary>
    internal abstract class ACoordinatorCommunicator
    {
        protected static readonly LazyLogger Log =
            new LazyLogger("AlviRel.Agent.Communication.IPC.CoordinatorCommunicator");

        /// <summary>
        /// Static, so one HeapshotInstanceCounter serves every communicator instance and every
        /// process asked about through GetInstanceCounts.
        /// </summary>
        private static readonly IInstanceCounter InstanceCounter = new HeapshotInstanceCounter();

        protected ProfilerConfiguration GetProfilerConfiguration(byte[] msg)
        {
            // A null return tells the caller that no configuration is available yet, and the
            // payload is left unread in that case.
            if (!CoordinatorService.Instance.ConfManagerValid())
            {
                Log.Debug("GetProfilerConfiguration() exiting because Config Manager is not yet initialized.");
                return null;
            }
            ProfilerConfigurationArgs args = AIpc.DeserializeObject<ProfilerConfigurationArgs>(ProfilerConfigurationArgs.Parser,
                msg, Log);
            // Guarded so that the argument strings, including the full message dump, are only
            // formatted when trace logging is on.
            if (Log.IsTraceEnabled)
            {
                Log.Trace($"ARGS: {args}");
                Log.Trace(
                    $"GetProfilerConfiguration processId = {args.ProcessId} appPoolId = {args.AppPoolId}"
                    );
            }
            return CoordinatorService.Instance.ConfManager.GetProfilerConfiguration(args);
        }

        protected AppAgentConfiguration GetAppAgentConfiguration(byte[] msg)
        {
            if (!CoordinatorService.Instance.ConfManagerValid())
            {
                Log.Debug("GetAppAgentConfiguration() exiting because Config Manager is not yet initialized.");
                return null;
            }
            AppAgentConfigurationArgs args = AIpc.DeserializeObject<AppAgentConfigurationArgs>(AppAgentConfigurationArgs.Parser,
                msg, Log);
            if (Log.IsTraceEnabled)
            {
                Log.Trace($"ARGS: {args}");
                Log.Trace(
                    $"GetProfilerConfiguration processId = {args.ProcessId} appPoolId = {args.AppPoolId} appDomainId = {args.AppDomainId} appDomainName = {args.AppDomainName} siteName = {args.SiteName} port = {args.Port} commandLine = {args.CommandLine}"
                    );
            }
            return CoordinatorService.Instance.ConfManager.GetAppAgentConfiguration(args);
        }

        protected ProfilerIdentityResponse GetProfilerIdentity(byte[] msg)
        {
            // Same readiness check as the other configuration handlers, but the fallback differs.
            if (!CoordinatorService.Instance.ConfManagerValid())
            {
                Log.Debug("GetProfilerIdentity() exiting because Config Manager is not yet initialized.");
                // Answers with an explicit ShouldInstrument = false instead of null, so the
                // profiler still gets a definite decision before configuration is loaded.
                return new ProfilerIdentityResponse {ShouldInstrument = false};
            }
            ProfilerIdentityRequest request = AIpc.DeserializeObject<ProfilerIdentityRequest>(
                ProfilerIdentityRequest.Parser, msg, Log);
            if (Log.IsTraceEnabled)
            {
                Log.Trace(
                    $"GetProfilerIdentity processId = {request.ProcessId} processName = {request.ProcessName} appPoolId = {request.AppPoolId} commandLine = {request.CommandLine}"
                    );
            }
            return CoordinatorService.Instance.ConfManager.GetProfilerIdentity(request);
        }

        /// <summary>
        /// Returns null while the configuration manager is not ready. When perf counters are
        /// disabled, it replies with an empty value array rather than null.
        /// </summary>
        protected PerfCounterValuesResponse GetPerformanceCounterValues(byte[] msg)
        {
            if (!CoordinatorService.Instance.ConfManagerValid())
            {
                Log.Debug("GetPerformanceCounterValues() exiting because Config Manager is not yet initialized.");
                return null;
            }
            // Unlike the handlers above, this trace line is not guarded by IsTraceEnabled.
            PerfCounterValuesArgs args = AIpc.DeserializeObject<PerfCounterValuesArgs>(PerfCounterValuesArgs.Parser, msg, Log);
            Log.Trace($"ARGS: {args}");
            // The repeated Definitions field is copied into a new List before being passed to the
            // counter manager. When counters are disabled, that manager is not called at all.
            return new PerfCounterValuesResponse(
                Configuration.Instance.PerfCountersEnabled
                    ? CLRPerfCountersManager.Instance.GetPerformanceCounterOfProcessInstance(
                        new List<PerfCounterMetricDefinition>(args.Definitions))
                    : new float?[] {});
        }

        protected void RegisterProfilerShutdown(byte[] msg)
        {
            RegisterProfilerShutdownArgs args = AIpc.DeserializeObject<RegisterProfilerShutdownArgs>(RegisterProfilerShutdownArgs.Parser,
                msg, Log);
            Log.Trace($"ARGS: {args}");
            // Only marks the process dead; there is no reply message, so the dispatcher serializes
            // a status-only response.
            HistoricalNodeUpdater.MarkProcessDead(args.ProcessId);
        }

        protected void RegisterNode(byte[] msg)
        {
            RegisterNodeArgs args = AIpc.DeserializeObject<RegisterNodeArgs>(RegisterNodeArgs.Parser, msg, Log);
            Log.Trace($"ARGS: {args}");
            // The node id is always attached to the process. Only nodes flagged MarkHistorical are
            // also queued for purging, keyed by the same process and node id.
            ProcessMonitor.AddNodeIdToProcess(args.ProcessId, args.NodeId);
            if (args.MarkHistorical)
            {
                HistoricalNodeUpdater.RegisterNodeForPurging(args.ProcessId, args.NodeId);
            }
        }

        protected PrepareLogsForUploadResponse PrepareLogsForUpload(byte[] msg)
        {
            // Deserialization sits outside the try, so a bad payload throws to the caller instead
            // of being logged here.
            PrepareLogsForUploadArgs args = AIpc.DeserializeObject<PrepareLogsForUploadArgs>(
                PrepareLogsForUploadArgs.Parser, msg, Log);
            Log.Trace($"ARGS: {args}");

            // Stays null unless a non-empty zip path comes back, so an empty path and any
            // exception inside the try both give the client a null response.
            PrepareLogsForUploadResponse rspns = null;
            try
            {
                LogFilePreparer linfo = new LogFilePreparer(CoordinatorService.Instance.ConfManager.ConfigurationLoader);
                string path = null;
                // The zip file path comes back through the out parameter, not the return value.
                linfo.PrepareLogFiles(args.AppAgentIdentity, out path);
                if (!string.IsNullOrEmpty(path))
                {
                    Log.Info($"Prepare log to upload for node id: {args.NodeName} running under identity: {args.AppAgentIdentity}, file path: {path}");
                    rspns = new PrepareLogsForUploadResponse() {PathToZipFile = path};
                }
                else
                {
                    Log.Warn($"file name is empty, but no exception is thrown");
                }
            }
            catch (System.Exception ex)
            {
                Log.Warn($"Failed to prepare log to upload for node id: {args.NodeName} running under identity: {args.AppAgentIdentity}, exception: {ex}");
            }

            return rspns;
        }

        protected ConfigLastUpdated GetConfigLastUpdated(byte[] msg)
        {
            if (!CoordinatorService.Instance.ConfManagerValid())
            {
                Log.Debug("GetConfigLastUpdate() exiting because Config Manager is not yet initialized.");
                return null;
            }
            return CoordinatorService.Instance.ConfManager.GetConfigLastUpdated();
        }

        protected ClrPerfMetricsConfig GetClrPerfMetricsConfig()
        {
            if(!CoordinatorService.Instance.ConfManagerValid())
            {
                Log.Debug("GetClrPerfMetricsConfig() exiting because Config Manager is not yet initialized.");
                return null;
            }
            PerfMetricsConfiguration perfMetricsConfiguration = CoordinatorService.Instance.Configuration.PerfMetricsConfiguration;
            int priorityLevel = perfMetricsConfiguration.PriorityLevel;
            ClrPerfMetricsConfig config = new ClrPerfMetricsConfig
            {
                Priority = perfMetricsConfiguration.PriorityLevel
            };
            // CLR metric names are copied only at priority level 0. At any other level, the reply
            // carries just the priority and no names. For example, level 0 with the enabled
            // metrics CLRGcHeap and CpuTime yields only CLRGcHeap.
            if (priorityLevel == 0)
            {
                foreach (string metricName in perfMetricsConfiguration.EnabledPerfMetrics)
                {
                    // The prefix match is case-sensitive, so a name such as clrGc is not included.
                    if (metricName.StartsWith("CLR"))
                    {
                        config.ClrPerfMetricNames.Add(metricName);
                    }
                }
            }
         
            return config;
        }
    
        /// <summary>
        /// Counting is on afterwards only when it was asked for and the process can be counted.
        /// </summary>
        protected ControlInstanceCountingResponse ControlInstanceCounting(byte[] msg)
        {
            ControlInstanceCountingArgs args = AIpc.DeserializeObject<ControlInstanceCountingArgs>(ControlInstanceCountingArgs.Parser, msg, Log);
            Log.Trace($"ARGS: {args}");
            // Short-circuits: ProfilerOptions is only queried when Enable is true, so a disable
            // request never touches it and always reports disabled.
            bool enabled = args.Enable && HeapshotInstanceCounter.ProfilerOptions(args.ProcessId) != null;
            Log.Info($"Instance counting for process {args.ProcessId}: {(enabled ? "enabled" : "disabled")}");
            return new ControlInstanceCountingResponse { Enabled = enabled };
        }

        protected GetInstanceCountsResponse GetInstanceCounts(byte[] msg)
        {
            GetInstanceCountsArgs args = AIpc.DeserializeObject<GetInstanceCountsArgs>(GetInstanceCountsArgs.Parser, msg, Log);
            Log.Trace($"ARGS: {args}");
            // Uses the shared static counter. The log line reports how many classes were counted,
            // taken from the size of Instances.
            GetInstanceCountsResponse counts = InstanceCounter.GetInstanceCounts(args.ProcessId);
            Log.Info($"Counted instances of {counts.Instances.Count} classes in process {args.ProcessId}");
            return counts;
        }
    }
}
