/*
 * Sends agent requests to a coordinator over a named pipe client and turns the replies into typed
 * results. Each public method gets its payload from the base-class helpers or serializes an
 * argument message inline. It then calls SendRequest with a command, a timeout and, when a reply
 * is read, a response parser. Replies are unwrapped with null-conditional access, so a missing
 * reply comes back to the caller as null. Calls without a parser send their command and ignore the
 * reply content. All calls on an instance share its single NamedPipeClient.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Google.Protobuf;
using InstanceInfo = com.alvirel.ee.agent.appagent.services.objectmonitor.memory.InstanceInfo;

using AlviRel.Agent.Conf;
using AlviRel.Agent.Communication.IPC.Proto;
using AlviRel.Log;
using AlviRel.Shared.Communication.IPC;

using com.alvirel.ee.agent.appagent.kernel;
using static com.alvirel.ee.agent.appagent.kernel.DotNetAgent;

namespace AlviRel.Agent.Communication.IPC
{
    internal class AgentCommunicator : AAgentCommunicator, IAgentCommunicator
    {
        /// <summary>
        /// The shared instance is built with the default constructor, so pipe ownership validation
        /// is on for it.
        /// </summary>
        public static IAgentCommunicator Instance = new AgentCommunicator();

        private readonly NamedPipeClient _client;

        /// <summary>
        /// validatePipeOwnership is passed unchanged to the pipe client. Pass false to build a
        /// communicator without that check.
        /// </summary>
        public AgentCommunicator(bool validatePipeOwnership = true)
        {
            _client = new NamedPipeClient(Log, validatePipeOwnership);
        }

        public ProfilerConfiguration GetProfilerConfiguration(int processId, string appPoolId, bool coreClr)
        {
            byte[] args = GetProfilerConfigurationArgs(processId, appPoolId, coreClr);
            return _client.SendRequest(ProfilerConfiguration.Parser, Command.GetProfilerConfiguration, args, DotNetAgent.Configuration.Ipc.ResponseTimeoutDefault);
        }

        public AppAgentConfiguration GetAppAgentConfiguration(AppAgentConfigurationArgs appAgentConfigurationArgs)
        {
            byte[] args = GetAppAgentConfigurationArgs(appAgentConfigurationArgs);
            // Here the timeout comes from a newly created default IPC configuration. Most other
            // calls read it from DotNetAgent.Configuration.Ipc.
            var ipcConfiguration = Conf.Ipc.CreateDefaultIpcConfig();
            return _client.SendRequest(AppAgentConfiguration.Parser, Command.GetAppAgentConfiguration, args, ipcConfiguration.ResponseTimeoutDefault);
        }

        public ProfilerIdentityResponse GetProfilerIdentity(ProfilerIdentityRequest profilerIdentityRequest)
        {
            byte[] args = GetProfilerIdentityRequest(profilerIdentityRequest);
            var ipcConfiguration = Conf.Ipc.CreateDefaultIpcConfig();
            return _client.SendRequest(ProfilerIdentityResponse.Parser, Command.GetProfilerIdentity, args, ipcConfiguration.ResponseTimeoutDefault);
        }

        public float?[] GetPerformanceCounterValues(List<PerfCounterMetricDefinition> metricDefitions)
        {
            byte[] args = GetPerformanceCounterValuesArgs(metricDefitions);
            // Performance counter reads use their own timeout setting instead of the default one.
            // With no reply, the method returns null rather than an array.
            var response = _client.SendRequest(PerfCounterValuesResponse.Parser, Command.GetPerfCounterValues, args, DotNetAgent.Configuration.Ipc.ResponseTimeoutPerformanceCounters);
            return response?.RetrieveValues();
        }
        
        public void RegisterNode(int processId, long nodeId, bool markHistorical)
        {
            byte[] args = RegisterNodeArgs(processId, nodeId, markHistorical);
            // No parser is given, so nothing from the reply is returned to the caller.
            _client.SendRequest(Command.RegisterNode, args, DotNetAgent.Configuration.Ipc.ResponseTimeoutDefault);
        }

        public void RegisterProfilerShutdown(int processId)
        {
            byte[] args = RegisterProfilerShutdownArgs(processId);
            _client.SendRequest(Command.RegisterProfilerShutdown, args, DotNetAgent.Configuration.Ipc.ResponseTimeoutDefault);
        }

        public string PrepareLogsForUpload(string nodeName, string appAgentIdentity)
        {
            byte[] args = PrepareLogsForUploadArgs(nodeName, appAgentIdentity);
            // The timeout is the log pull timeout rather than an IPC timeout. The result is the
            // reply's zip file path, or null when there is no reply.
            var response = _client.SendRequest(PrepareLogsForUploadResponse.Parser, Command.PrepareLogsForUpload, args, DotNetAgent.Configuration.LogPullTimeout);
            return response?.PathToZipFile;
        }

        public ClrPerfMetricsConfig GetClrPerfMetricsConfig()
        {
            // The request carries no arguments, so an empty byte array is sent as the payload.
            return _client.SendRequest(ClrPerfMetricsConfig.Parser, Command.GetClrPerfMetricsConfig, Array.Empty<byte>(), DotNetAgent.Configuration.Ipc.ResponseTimeoutDefault);
        }

        /// <summary>
        /// Null when the coordinator does not answer; otherwise whether counting is on afterwards.
        /// </summary>
        public bool? ControlInstanceCounting(bool enable, int processId, int clrMajorVersion, int clrMinorVersion)
        {
            // The argument message is built and serialized inline here rather than through a
            // base-class helper.
            var args = new ControlInstanceCountingArgs { Enable = enable, ProcessId = processId, ClrMajorVersion = clrMajorVersion, ClrMinorVersion = clrMinorVersion };
            // The command value comes from proto.Command and is cast to Command for the pipe
            // client.
            var response = _client.SendRequest(ControlInstanceCountingResponse.Parser, (Command)proto.Command.CONTROL_INSTANCE_COUNTING, AIpc.SerializeObject(args, Log), DotNetAgent.Configuration.Ipc.ResponseTimeoutDefault);
            return response?.Enabled;
        }

        /// <summary>
        /// Null when the coordinator does not answer.
        /// </summary>
        public IList<InstanceInfo> GetInstanceCounts(int processId, bool x64)
        {
            // True selects Architecture.X64 and false selects X86.
            var args = new GetInstanceCountsArgs { ProcessId = processId, Architecture = x64 ? Proto.Architecture.X64 : Proto.Architecture.X86 };
            var response = _client.SendRequest(GetInstanceCountsResponse.Parser, (Command)proto.Command.GET_INSTANCE_COUNTS, AIpc.SerializeObject(args, Log), DotNetAgent.Configuration.Ipc.ResponseTimeoutInstanceCounts);
            // Each reply entry becomes an InstanceInfo with a null second argument, and its count
            // and shallow size are cast to long. The result is a new list, or null when there is
            // no reply.
            return response?.Instances.Select(i => new InstanceInfo(i.ClassName, null, (long)i.Count, (long)i.ShallowSize)).ToList();
        }
    }
}
