/*
 * Declares the integer codes for the operations the managed agent invokes. Each member carries a
 * pbr OriginalName attribute, which lets protobuf reflection map it to its upper snake case wire
 * name. The numbers run without gaps from 0 to 17, and renumbering or reordering members would
 * change what existing serialized messages decode to.
 */
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;
namespace AlviRel.Agent.Conf {
  /// <summary>
  ///*
  /// This enum defines a bunch of methods that the managed agent invokes
  /// </summary>
  public enum ManagedAgentFunction {
    /// <summary>
    /// Zero is the proto3 default, so a message whose function field is unset reads back as
    /// GetThreadSample.
    /// </summary>
    [pbr::OriginalName("GET_THREAD_SAMPLE")] GetThreadSample = 0,
    [pbr::OriginalName("GET_FUNCTION_NAMES")] GetFunctionNames = 1,
    [pbr::OriginalName("GET_THREAD_WALKING_STATS")] GetThreadWalkingStats = 2,
    /// <summary>
    /// The value 3 is taken by _3, so a new member needs a number above 17.
    /// </summary>
    [pbr::OriginalName("_3")] _3 = 3,
    [pbr::OriginalName("SHOULD_SETUP_CLR_IMPLEMENTED_METHODS_MAP")] ShouldSetupClrImplementedMethodsMap = 4,
    [pbr::OriginalName("SET_CLR_IMPLEMENTED_METHODS_MAP")] SetClrImplementedMethodsMap = 5,
    [pbr::OriginalName("NEW_INSTRUMENTATION_CONFIG")] NewInstrumentationConfig = 6,
    [pbr::OriginalName("NEXT_TRANSFORMATION_ID")] NextTransformationId = 7,
    [pbr::OriginalName("GET_STANDALONE_AGENT_INFO")] GetStandaloneAgentInfo = 8,
    [pbr::OriginalName("SEND_NEW_INSTRUMENTATIONS")] SendNewInstrumentations = 9,
    [pbr::OriginalName("GET_RUNTIME_VERSION")] GetRuntimeVersion = 10,
    [pbr::OriginalName("GET_THREAD_CPU_TIME_IN_TIMESPAN_TICKS")] GetThreadCpuTimeInTimespanTicks = 11,
    [pbr::OriginalName("LOGGING_CONFIGURATION")] LoggingConfiguration = 12,
    /// <summary>
    /// void LOG(const string &amp;logger, const string &amp;severity, const string &amp;message)
    /// </summary>
    [pbr::OriginalName("LOG")] Log = 13,
    /// <summary>
    ///void START_SAMPLING_PROCESSOR()
    /// </summary>
    [pbr::OriginalName("START_SAMPLING_PROCESSOR")] StartSamplingProcessor = 14,
    /// <summary>
    ///std::shared_ptr&lt;Logger> GET_BOOST_LOGGER(const string &amp;loggerName)
    /// </summary>
    [pbr::OriginalName("GET_BOOST_LOGGER")] GetBoostLogger = 15,
    /// <summary>
    /// Integers outside 0 to 17 can still parse into this enum as unnamed values, so a received
    /// code need not match any member.
    /// </summary>
    [pbr::OriginalName("GET_AGENT_ASSEMBLY_PATH")] GetAgentAssemblyPath = 16,
    [pbr::OriginalName("GET_INSTALLATION_PATH")] GetInstallationPath = 17,
  }

  #region Extensions
  #endregion
}
