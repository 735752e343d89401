/*
 * Declares the enumerations for agent settings and messages: instrumentation modes, log levels,
 * API status codes, function identifiers, method and string match kinds, transformation kinds,
 * NGEN options, parameter slots and verification handling. Each member's Google.Protobuf
 * OriginalName attribute holds its name as written in the protocol definition. The library uses
 * that name when it converts between enum values and names, for example in JSON. A C# enum
 * variable can also hold a number with no member, so code that switches on these values should
 * keep a default branch.
 */
using Google.Protobuf.Reflection;

namespace AlviRel.Agent.Conf
{
    public enum InstrumentationMode
    {
        /// <summary>
        /// Default is the zero value, so it is what an unset mode field holds.
        /// </summary>
        [OriginalName("Default")] Default = 0,
        [OriginalName("AssemblyLoadJitCompilation")] AssemblyLoadJitCompilation = 1,
    }

    public enum LogLevelType
    {
        /// <summary>
        /// Ltrace is both the first and the zero value, so protobuf treats it as the default of an
        /// unset field.
        /// </summary>
        [OriginalName("LTRACE")] Ltrace = 0,
        [OriginalName("LDEBUG")] Ldebug = 1,
        [OriginalName("LINFO")] Linfo = 2,
        [OriginalName("LWARN")] Lwarn = 3,
        [OriginalName("LERROR")] Lerror = 4,
        [OriginalName("LFATAL")] Lfatal = 5,
        [OriginalName("LOFF")] Loff = 6,
    }

    public enum ManagedAgentApiStatus
    {
        /// <summary>
        /// With Fail at zero, an unset status reads as Fail rather than Ok.
        /// </summary>
        [OriginalName("FAIL")] Fail = 0,
        [OriginalName("OK")] Ok = 1,
        [OriginalName("BUFFER_TOO_SMALL")] BufferTooSmall = 2,
        [OriginalName("TIMEOUT")] Timeout = 3,
        [OriginalName("SAMPLING_DISABLED_TEMPORARILY")] SamplingDisabledTemporarily = 4,
        [OriginalName("SAMPLING_DISABLED_PERMANENTLY")] SamplingDisabledPermanently = 5,
        [OriginalName("SUSPEND_RUNTIME_FAILURE")] SuspendRuntimeFailure = 6,
        [OriginalName("ENUMTHREAD_FAILURE")] EnumthreadFailure = 7,
        [OriginalName("SNAPSHOT_FAILURE")] SnapshotFailure = 8,
    }

    public enum ManagedAgentFunction
    {
        /// <summary>
        /// Numbered 0 to 17 with no gaps; number 3 is held by the member _3.
        /// </summary>
        [OriginalName("GET_THREAD_SAMPLE")] GetThreadSample = 0,
        [OriginalName("GET_FUNCTION_NAMES")] GetFunctionNames = 1,
        [OriginalName("GET_THREAD_WALKING_STATS")] GetThreadWalkingStats = 2,
        [OriginalName("_3")] _3 = 3,
        [OriginalName("SHOULD_SETUP_CLR_IMPLEMENTED_METHODS_MAP")] ShouldSetupClrImplementedMethodsMap = 4,
        [OriginalName("SET_CLR_IMPLEMENTED_METHODS_MAP")] SetClrImplementedMethodsMap = 5,
        [OriginalName("NEW_INSTRUMENTATION_CONFIG")] NewInstrumentationConfig = 6,
        [OriginalName("NEXT_TRANSFORMATION_ID")] NextTransformationId = 7,
        [OriginalName("GET_STANDALONE_AGENT_INFO")] GetStandaloneAgentInfo = 8,
        [OriginalName("SEND_NEW_INSTRUMENTATIONS")] SendNewInstrumentations = 9,
        [OriginalName("GET_RUNTIME_VERSION")] GetRuntimeVersion = 10,
        [OriginalName("GET_THREAD_CPU_TIME_IN_TIMESPAN_TICKS")] GetThreadCpuTimeInTimespanTicks = 11,
        [OriginalName("LOGGING_CONFIGURATION")] LoggingConfiguration = 12,
        [OriginalName("LOG")] Log = 13,
        [OriginalName("START_SAMPLING_PROCESSOR")] StartSamplingProcessor = 14,
        [OriginalName("GET_BOOST_LOGGER")] GetBoostLogger = 15,
        [OriginalName("GET_AGENT_ASSEMBLY_PATH")] GetAgentAssemblyPath = 16,
        [OriginalName("GET_INSTALLATION_PATH")] GetInstallationPath = 17,
    }

    public enum MethodMatchType
    {
        [OriginalName("NAME")] Name = 0,
        [OriginalName("SIGNATURE")] Signature = 1,
        [OriginalName("FULLNAME")] Fullname = 2,
        [OriginalName("ATTRIBUTE")] Attribute = 3,
    }

    public enum MethodTransformationType
    {
        [OriginalName("CLASSIC")] Classic = 0,
        [OriginalName("NO_DEPENDENCY")] NoDependency = 1,
        [OriginalName("REJIT")] Rejit = 2,
        /// <summary>
        /// From here the values are powers of two, leaving 3, 5–7 and 9–15 without a member. The
        /// enum has no [Flags], so ToString on a combination such as 12 returns the digits.
        /// </summary>
        [OriginalName("BOOTSTRAP_PROLOGUE")] BootstrapPrologue = 4,
        [OriginalName("BOOTSTRAP_EPILOGUE")] BootstrapEpilogue = 8,
        [OriginalName("NO_TRANSFORM")] NoTransform = 16,
    }

    public enum NGENOption
    {
        /// <summary>
        /// Disabled is zero, so it is the default when no option is set.
        /// </summary>
        [OriginalName("DISABLED")] Disabled = 0,
        [OriginalName("ALL_SYSTEM_DLL")] AllSystemDll = 1,
        [OriginalName("KNOWN_DLL")] KnownDll = 2,
        [OriginalName("BLACKLIST_DLL")] BlacklistDll = 3,
        [OriginalName("WHITELIST_DLL")] WhitelistDll = 4,
    }

    public enum ParameterArray
    {
        /// <summary>
        /// Seven members, 0 to 6 in declaration order, with ParamStartIndex the highest.
        /// </summary>
        [OriginalName("Id")] Id = 0,
        [OriginalName("This")] This = 1,
        [OriginalName("TransformationId")] TransformationId = 2,
        [OriginalName("InterceptorState")] InterceptorState = 3,
        [OriginalName("Exception")] Exception = 4,
        [OriginalName("ReturnValue")] ReturnValue = 5,
        [OriginalName("ParamStartIndex")] ParamStartIndex = 6,
    }

    public enum StringMatchType
    {
        [OriginalName("STARTS_WITH")] StartsWith = 0,
        [OriginalName("ENDS_WITH")] EndsWith = 1,
        [OriginalName("CONTAINS")] Contains = 2,
        [OriginalName("EQUALS")] Equals = 3,
        [OriginalName("REGEX")] Regex = 4,
        [OriginalName("IN_LIST")] InList = 5,
        [OriginalName("NOT_EMPTY")] NotEmpty = 6,
    }

    public enum TreatVerificationExceptionMethods
    {
        [OriginalName("DO_NOT_TREAT")] DoNotTreat = 0,
        [OriginalName("USE_PROFILER_FLAG_COR_PRF_DISABLE_TRANSPARENCY_CHECKS_UNDER_FULL_TRUST")] UseProfilerFlagCorPrfDisableTransparencyChecksUnderFullTrust = 1,
    }
}
