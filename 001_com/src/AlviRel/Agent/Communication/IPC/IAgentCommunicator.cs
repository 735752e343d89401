/*
 * Declares the agent's calls to the local coordinator: fetching agent and CLR metrics
 * configuration, reading performance counter values, registering a node, preparing logs for
 * upload, and controlling or reading instance counts for a process.
 */
using System.Collections.Generic;
using AlviRel.Agent.Conf;
using AlviRel.Agent.Communication.IPC.Proto;

namespace AlviRel.Agent.Communication.IPC
{
    /// <summary>
    /// The agent's requests to the local coordinator over the named pipe.
    /// </summary>
    internal interface IAgentCommunicator
    {
        AppAgentConfiguration GetAppAgentConfiguration(AppAgentConfigurationArgs appAgentConfigurationArgs);

        /// <summary>
        /// Entries are nullable, so callers must handle a null entry.
        /// </summary>
        float?[] GetPerformanceCounterValues(List<PerfCounterMetricDefinition> metricDefitions);

        void RegisterNode(int processId, long nodeId, bool markHistorical);

        string PrepareLogsForUpload(string nodeName, string appAgentIdentity);

        ClrPerfMetricsConfig GetClrPerfMetricsConfig();

        bool? ControlInstanceCounting(bool enable, int processId, int clrMajorVersion, int clrMinorVersion);

        IList<com.alvirel.ee.agent.appagent.services.objectmonitor.memory.InstanceInfo> GetInstanceCounts(int processId, bool x64);
    }
}
