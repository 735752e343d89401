/*
 * Builds the byte payloads for the agent's IPC requests. Each protected helper fills one argument
 * message and passes it with the shared logger to AIpc.SerializeObject, returning the resulting
 * bytes. Where a helper builds the message itself, null strings become empty strings. Helpers that
 * take a ready-made message serialize it unchanged. The helpers keep no state, and the derived
 * communicator pairs each payload with its command when sending.
 */
using System.Collections.Generic;
using AlviRel.Agent.Communication.IPC.Proto;
using AlviRel.Log;
using AlviRel.Shared.Communication.IPC;

namespace AlviRel.Agent.Communication.IPC
{
    internal abstract class AAgentCommunicator
    {
        /// <summary>
        /// The logger is named after the derived AgentCommunicator type, so output from these
        /// helpers is logged under that class name.
        /// </summary>
        protected static readonly LazyLogger Log = new LazyLogger(typeof(AgentCommunicator).FullName);


        protected byte[] GetProfilerConfigurationArgs(int processId, string appPoolId, bool coreClr)
        {
            // A null appPoolId is stored as an empty string, so the message never carries a null
            // string field.
            var profilerConfigurationArgs = new ProfilerConfigurationArgs
            {
                ProcessId = processId,
                AppPoolId = appPoolId ?? string.Empty,
                CoreClr = coreClr
            };

            return AIpc.SerializeObject(profilerConfigurationArgs, Log);
        }

        /// <summary>
        /// The caller's message is serialized as given, with no null-to-empty mapping of its
        /// strings.
        /// </summary>
        protected byte[] GetAppAgentConfigurationArgs(AppAgentConfigurationArgs appAgentConfigurationArgs)
        {
            return AIpc.SerializeObject(appAgentConfigurationArgs, Log);
        }

        protected byte[] GetProfilerIdentityRequest(ProfilerIdentityRequest profilerIdentityRequest)
        {
            return AIpc.SerializeObject(profilerIdentityRequest, Log);
        }

        /// <summary>
        /// This overload builds the same message type from separate values. Each of its eight
        /// string inputs is replaced with an empty string when null.
        /// </summary>
        protected byte[] GetAppAgentConfigurationArgs(int processId, string appDomainName, int appDomainId, string appName,
            string siteName, string port, string appPoolId, string commandLine,
            string nodeNameEnvVar)
        {
            var configurationArgs = new AppAgentConfigurationArgs
            {
                ProcessId = processId,
                AppDomainName = appDomainName ?? string.Empty,
                AppDomainId = appDomainId,
                AppName = appName ?? string.Empty,
                SiteName = siteName ?? string.Empty,
                Port = port ?? string.Empty,
                AppPoolId = appPoolId ?? string.Empty,
                CommandLine = commandLine ?? string.Empty,
                NodeNameEnvVar = nodeNameEnvVar ?? string.Empty
            };

            return AIpc.SerializeObject(configurationArgs, Log);
        }

        protected byte[] GetPerformanceCounterValuesArgs(List<PerfCounterMetricDefinition> metricDefitions)
        {
            var args = new PerfCounterValuesArgs();
            // Copies every definition into the message's Definitions collection in list order. An
            // empty list yields a request with no definitions.
            args.Definitions.AddRange(metricDefitions);

            return AIpc.SerializeObject(args, Log);
        }

        /// <summary>
        /// markHistorical is carried through unchanged next to the process and node IDs.
        /// </summary>
        protected byte[] RegisterNodeArgs(int processId, long nodeId, bool markHistorical)
        {
            var registerNodeArgs = new RegisterNodeArgs
            {
                ProcessId = processId,
                NodeId = nodeId,
                MarkHistorical = markHistorical
            };

            return AIpc.SerializeObject(registerNodeArgs, Log);
        }

        protected byte[] RegisterProfilerShutdownArgs(int processId)
        {
            var registerProfilerShutdown = new RegisterProfilerShutdownArgs
            {
                ProcessId = processId
            };

            return AIpc.SerializeObject(registerProfilerShutdown, Log);
        }

        /// <summary>
        /// Both strings are mapped from null to empty string, the same as in the other builders.
        /// </summary>
        protected byte[] PrepareLogsForUploadArgs(string nodeName, string appAgentIdentity)
        {
            var prepareLogsForUploadArgs = new PrepareLogsForUploadArgs()
            {
                NodeName = nodeName ?? string.Empty,
                AppAgentIdentity = appAgentIdentity ?? string.Empty,
            };

            return AIpc.SerializeObject(prepareLogsForUploadArgs, Log);
        }
    }
}
