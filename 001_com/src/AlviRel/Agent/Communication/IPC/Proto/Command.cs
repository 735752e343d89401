/*
 * Defines the command codes of the inter-process protobuf protocol; the OriginalName attributes
 * keep the upper-case wire names that Google.Protobuf reflection maps onto these C# members.
 */
using Google.Protobuf.Reflection;

namespace AlviRel.Agent.Communication.IPC.Proto
{
    internal enum Command
    {
        /// <summary>
        /// Zero is the protobuf enum default, so an unset command field reads as Unknown.
        /// </summary>
        [OriginalName("UNKNOWN")] Unknown = 0,
        [OriginalName("GET_PROFILER_CONFIGURATION")] GetProfilerConfiguration = 1,
        [OriginalName("GET_APP_AGENT_CONFIGURATION")] GetAppAgentConfiguration = 2,
        [OriginalName("GET_PERF_COUNTER_VALUES")] GetPerfCounterValues = 3,

        /// <summary>
        /// Numbering skips 4 to 6, 10 and 11; the integer values are what protobuf encodes, so
        /// existing numbers must stay fixed.
        /// </summary>
        [OriginalName("REGISTER_NODE")] RegisterNode = 7,
        [OriginalName("REGISTER_PROFILER_SHUTDOWN")] RegisterProfilerShutdown = 8,
        [OriginalName("PREPARE_LOGS_FOR_UPLOAD")] PrepareLogsForUpload = 9,
        [OriginalName("GET_PROFILER_CONFIG_LASTUPDATE")] GetProfilerConfigLastupdate = 12,
        [OriginalName("GET_CLR_PERF_METRICS_CONFIG")] GetClrPerfMetricsConfig = 13,
        [OriginalName("GET_PROFILER_IDENTITY")] GetProfilerIdentity = 14,
    }
}
