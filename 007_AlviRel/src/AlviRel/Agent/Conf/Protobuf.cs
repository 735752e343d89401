#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace AlviRel.Agent.Conf {

  #region Enums
  /// <summary>
  /// Proto3 reads an unset enum field as its zero value, so InliningAuto is what a missing setting
  /// becomes. Only the numbers go on the wire; OriginalName keeps the proto names for JSON and
  /// text.
  /// </summary>
  public enum InliningMode {
    [pbr::OriginalName("INLINING_AUTO")] InliningAuto = 0,
    [pbr::OriginalName("INLINING_ON")] InliningOn = 1,
    [pbr::OriginalName("INLINING_OFF")] InliningOff = 2,
  }

  public enum TreatVerificationExceptionMethods {
    [pbr::OriginalName("DO_NOT_TREAT")] DoNotTreat = 0,
    [pbr::OriginalName("USE_PROFILER_FLAG_COR_PRF_DISABLE_TRANSPARENCY_CHECKS_UNDER_FULL_TRUST")] UseProfilerFlagCorPrfDisableTransparencyChecksUnderFullTrust = 1,
  }

  public enum MethodMatchType {
    [pbr::OriginalName("NAME")] Name = 0,
    [pbr::OriginalName("SIGNATURE")] Signature = 1,
    [pbr::OriginalName("FULLNAME")] Fullname = 2,
    [pbr::OriginalName("ATTRIBUTE")] Attribute = 3,
  }

  public enum FilterOnType {
    [pbr::OriginalName("FUNCTION")] Function = 0,
    [pbr::OriginalName("ASSEMBLY")] Assembly = 1,
    [pbr::OriginalName("CLASS")] Class = 2,
  }

  public enum ClassMatchType {
    [pbr::OriginalName("IS_CLASS")] IsClass = 0,
    [pbr::OriginalName("IS_SUB_CLASS")] IsSubClass = 1,
    [pbr::OriginalName("IS_NAMESPACE")] IsNamespace = 2,
    [pbr::OriginalName("IMPLEMENTS_INTERFACE")] ImplementsInterface = 3,
    [pbr::OriginalName("IMPLEMENTS_INTERFACE_SEARCH_ALL")] ImplementsInterfaceSearchAll = 4,
    [pbr::OriginalName("IMPLEMENTS_INTERFACE_SEARCH_BASE")] ImplementsInterfaceSearchBase = 5,
    [pbr::OriginalName("INHERITS_SEARCH_ALL")] InheritsSearchAll = 6,
    [pbr::OriginalName("CLASS_HAS_ATTRIBUTE")] ClassHasAttribute = 7,
  }

  /// <summary>
  /// Enums are here so that we don't have to create
  /// single-field messages
  /// </summary>
  public enum LogLevelType {
    /// <summary>
    /// Numbers rise with severity from Ltrace 0 to Lfatal 5, and Loff 6 comes last.
    /// </summary>
    [pbr::OriginalName("LTRACE")] Ltrace = 0,
    [pbr::OriginalName("LDEBUG")] Ldebug = 1,
    [pbr::OriginalName("LINFO")] Linfo = 2,
    [pbr::OriginalName("LWARN")] Lwarn = 3,
    [pbr::OriginalName("LERROR")] Lerror = 4,
    [pbr::OriginalName("LFATAL")] Lfatal = 5,
    [pbr::OriginalName("LOFF")] Loff = 6,
  }

  /// <summary>
  /// An unset version reads as DotNetAny, which matches every version.
  /// </summary>
  public enum DotNetVersion {
    /// <summary>
    /// Used to match all DotNet versions
    /// </summary>
    [pbr::OriginalName("DOT_NET_ANY")] DotNetAny = 0,
    [pbr::OriginalName("DOT_NET_2")] DotNet2 = 1,
    [pbr::OriginalName("DOT_NET_4")] DotNet4 = 2,
  }

  /// <summary>
  /// An unset match type reads as StartsWith.
  /// </summary>
  public enum StringMatchType {
    /// <summary>
    /// Any input matches the empty string
    /// and so is STARTS_WITH "anything"
    /// Rest of the types is just a case-insensitive comparison
    /// </summary>
    [pbr::OriginalName("STARTS_WITH")] StartsWith = 0,
    [pbr::OriginalName("ENDS_WITH")] EndsWith = 1,
    [pbr::OriginalName("CONTAINS")] Contains = 2,
    [pbr::OriginalName("EQUALS")] Equals = 3,
    /// <summary>
    /// Standard regex
    /// http://msdn.microsoft.com/en-us/library/az24scfc.aspx
    /// </summary>
    [pbr::OriginalName("REGEX")] Regex = 4,
    /// <summary>
    /// Content of this string is a Comma Separated List
    /// (should not contain spaces)
    /// Each of the values in the list is an exact match of
    /// some input. If any of them matches, we are done
    /// </summary>
    [pbr::OriginalName("IN_LIST")] InList = 5,
    /// <summary>
    /// Type of the matched string does not matter
    /// all we do is trim the sample's string and check whether is empty or not
    /// the sample's string is never empty: ""
    /// </summary>
    [pbr::OriginalName("NOT_EMPTY")] NotEmpty = 6,
  }

  /// <summary>
  /// An unset option reads as Disabled, which turns detection off.
  /// </summary>
  public enum NGENOption {
    /// <summary>
    /// Disable the NGEN Native Image friendliness detection for this app.
    ///                          This option will disable all detection and have the agent behave exactly as before
    ///                          (versions &lt;= v3.7)
    /// </summary>
    [pbr::OriginalName("DISABLED")] Disabled = 0,
    /// <summary>
    /// Consider all system DLLs and the local appdir assemblies as NGEN-ed
    /// </summary>
    [pbr::OriginalName("ALL_SYSTEM_DLL")] AllSystemDll = 1,
    /// <summary>
    /// Consider all NGEN-ed assemblies during runtime when deciding how to instrument
    /// </summary>
    [pbr::OriginalName("KNOWN_DLL")] KnownDll = 2,
    /// <summary>
    /// Consider all NGEN-ed assemblies, but exclude the assemblies specified in string
    /// </summary>
    [pbr::OriginalName("BLACKLIST_DLL")] BlacklistDll = 3,
    /// <summary>
    /// Only whitelist (consider NGEN-ed) the assemblies specified in string and ignore all other assemblies
    /// </summary>
    [pbr::OriginalName("WHITELIST_DLL")] WhitelistDll = 4,
  }

  /// <summary>
  /// These numbers are the wire values. 3 is unused and the later members are powers of two, so
  /// renumbering would misread existing messages.
  /// </summary>
  public enum MethodTransformationType {
    [pbr::OriginalName("CLASSIC")] Classic = 0,
    [pbr::OriginalName("NO_DEPENDENCY")] NoDependency = 1,
    [pbr::OriginalName("REJIT")] Rejit = 2,
    [pbr::OriginalName("BOOTSTRAP_PROLOGUE")] BootstrapPrologue = 4,
    [pbr::OriginalName("BOOTSTRAP_EPILOGUE")] BootstrapEpilogue = 8,
    [pbr::OriginalName("NO_TRANSFORM")] NoTransform = 16,
  }

  /// <summary>
  /// Correspond to InstrumentationDescriptor.InstrumentationMode
  /// </summary>
  public enum InstrumentationMode {
    [pbr::OriginalName("Default")] Default = 0,
    [pbr::OriginalName("AssemblyLoadJitCompilation")] AssemblyLoadJitCompilation = 1,
  }

  /// <summary>
  /// Prologue is 1 here but 0 in the XML Transformation_Type enum, so a plain cast between the two
  /// swaps them.
  /// </summary>
  public enum BootstrapType {
    [pbr::OriginalName("EPILOGUE")] Epilogue = 0,
    [pbr::OriginalName("PROLOGUE")] Prologue = 1,
  }

  public enum ParameterArray {
    [pbr::OriginalName("Id")] Id = 0,
    [pbr::OriginalName("This")] This = 1,
    [pbr::OriginalName("TransformationId")] TransformationId = 2,
    [pbr::OriginalName("InterceptorState")] InterceptorState = 3,
    [pbr::OriginalName("Exception")] Exception = 4,
    [pbr::OriginalName("ReturnValue")] ReturnValue = 5,
    [pbr::OriginalName("ParamStartIndex")] ParamStartIndex = 6,
  }

  /// <summary>
  /// The _3 member keeps number 3 taken so no new function reuses it. Callers send these numbers,
  /// not the names.
  /// </summary>
  public enum ManagedAgentFunction {
    [pbr::OriginalName("GET_THREAD_SAMPLE")] GetThreadSample = 0,
    [pbr::OriginalName("GET_FUNCTION_NAMES")] GetFunctionNames = 1,
    [pbr::OriginalName("GET_THREAD_WALKING_STATS")] GetThreadWalkingStats = 2,
    /// <summary>
    /// deprecated - PRIVATE_CLR_HACK_ALLOW_GHD_METHODS_TO_BE_USED = 3;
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
    [pbr::OriginalName("LOG")] Log = 13,
    [pbr::OriginalName("START_SAMPLING_PROCESSOR")] StartSamplingProcessor = 14,
    [pbr::OriginalName("GET_BOOST_LOGGER")] GetBoostLogger = 15,
    [pbr::OriginalName("GET_AGENT_ASSEMBLY_PATH")] GetAgentAssemblyPath = 16,
    [pbr::OriginalName("GET_INSTALLATION_PATH")] GetInstallationPath = 17,
  }

  /// <summary>
  /// A reply with no status set reads as Fail (0), so success needs Ok set explicitly.
  /// </summary>
  public enum ManagedAgentApiStatus {
    [pbr::OriginalName("FAIL")] Fail = 0,
    [pbr::OriginalName("OK")] Ok = 1,
    [pbr::OriginalName("BUFFER_TOO_SMALL")] BufferTooSmall = 2,
    [pbr::OriginalName("TIMEOUT")] Timeout = 3,
    [pbr::OriginalName("SAMPLING_DISABLED_TEMPORARILY")] SamplingDisabledTemporarily = 4,
    [pbr::OriginalName("SAMPLING_DISABLED_PERMANENTLY")] SamplingDisabledPermanently = 5,
    [pbr::OriginalName("SUSPEND_RUNTIME_FAILURE")] SuspendRuntimeFailure = 6,
    [pbr::OriginalName("ENUMTHREAD_FAILURE")] EnumthreadFailure = 7,
    [pbr::OriginalName("SNAPSHOT_FAILURE")] SnapshotFailure = 8,
  }

  /// <summary>
  /// An unset action reads as None.
  /// </summary>
  public enum FilterAction {
    [pbr::OriginalName("NONE")] None = 0,
    [pbr::OriginalName("SKIP")] Skip = 1,
    [pbr::OriginalName("KEEP")] Keep = 2,
    [pbr::OriginalName("TRIGGER")] Trigger = 3,
  }

  #endregion

}

#endregion Designer generated code
