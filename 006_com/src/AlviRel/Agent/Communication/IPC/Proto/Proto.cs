#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
using lang = System.Diagnostics.Eventing.Reader;
using lang2 = System.Text.RegularExpressions;

namespace AlviRel.Agent.Communication.IPC.Proto {

  #region Messages

  #region Enums
  /// <summary>
  /// Enumeration describing possible command types an agent can send to the controller
  /// </summary>
  internal enum Command {
    /// <summary>
    /// Sentinel value
    /// </summary>
    [pbr::OriginalName("UNKNOWN")] Unknown = 0,
    /// <summary>
    /// Values are protobuf wire numbers, so renumbering breaks decoding on the other side. 4–6, 10
    /// and 11 are absent and decode as unnamed values. OriginalName keeps the proto names used by
    /// JSON formatting.
    /// </summary>
    [pbr::OriginalName("GET_PROFILER_CONFIGURATION")] GetProfilerConfiguration = 1,
    [pbr::OriginalName("GET_APP_AGENT_CONFIGURATION")] GetAppAgentConfiguration = 2,
    [pbr::OriginalName("GET_PERF_COUNTER_VALUES")] GetPerfCounterValues = 3,
    [pbr::OriginalName("REGISTER_NODE")] RegisterNode = 7,
    [pbr::OriginalName("REGISTER_PROFILER_SHUTDOWN")] RegisterProfilerShutdown = 8,
    [pbr::OriginalName("PREPARE_LOGS_FOR_UPLOAD")] PrepareLogsForUpload = 9,
    /// <summary>
    /// Command was added to refactor the retrieval of profiler configuration data without doing it more frequently than is needed.
    /// </summary>
    [pbr::OriginalName("GET_PROFILER_CONFIG_LASTUPDATE")] GetProfilerConfigLastupdate = 12,
    /// <summary>
    /// Gets the CLR perf metrics configuration used by .Net App Agents
    /// </summary>
    [pbr::OriginalName("GET_CLR_PERF_METRICS_CONFIG")] GetClrPerfMetricsConfig = 13,
    [pbr::OriginalName("GET_PROFILER_IDENTITY")] GetProfilerIdentity = 14,
  }

  /// <summary>
  /// Enumeration describing possible response types to a command from the agent
  /// </summary>
  internal enum CommandStatus {
    /// <summary>
    /// Command failed, no further information is available
    /// </summary>
    [pbr::OriginalName("RESPONSE_FAIL")] ResponseFail = 0,
    /// <summary>
    /// A response for a command was successful, the response data can be accessed through corresponding CommandData
    /// </summary>
    [pbr::OriginalName("OK")] Ok = 1,
    /// <summary>
    /// The request could not be fulfilled. The CommandData will be a string with the error   explanation
    /// </summary>
    [pbr::OriginalName("ERR")] Err = 2,
  }
  #endregion

  #endregion

}

#endregion Designer generated code
