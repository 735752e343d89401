using pbr = global::Google.Protobuf.Reflection;

namespace AlviRel.Agent.Conf {

  #region Enums
  /// <summary>
  /// A zero value means no particular runtime version, so an unset field matches any.
  /// </summary>
  public enum DotNetVersion {
    [pbr::OriginalName("DOT_NET_ANY")] DotNetAny = 0,
    [pbr::OriginalName("DOT_NET_2")] DotNet2 = 1,
    [pbr::OriginalName("DOT_NET_4")] DotNet4 = 2,
  }

  /// <summary>
  /// The logging levels
  /// </summary>
  public enum LogLevelType {
    /// <summary>
    /// Levels rise in severity from 0 to 6, so numeric comparisons between levels depend on this
    /// order.
    /// </summary>
    [pbr::OriginalName("LTRACE")] Ltrace = 0,
    [pbr::OriginalName("LDEBUG")] Ldebug = 1,
    [pbr::OriginalName("LINFO")] Linfo = 2,
    [pbr::OriginalName("LWARN")] Lwarn = 3,
    [pbr::OriginalName("LERROR")] Lerror = 4,
    [pbr::OriginalName("LFATAL")] Lfatal = 5,
    /// <summary>
    /// Loff has the highest value, so it lies above every real level.
    /// </summary>
    [pbr::OriginalName("LOFF")] Loff = 6,
  }

  /// <summary>
  /// Filter type definitions
  /// </summary>
  public enum FilterOnType {
    /// <summary>
    /// The numeric values travel in the serialized configuration, so do not reorder these members.
    /// </summary>
    [pbr::OriginalName("FUNCTION")] Function = 0,
    [pbr::OriginalName("ASSEMBLY")] Assembly = 1,
    [pbr::OriginalName("CLASS")] Class = 2,
  }

  /// <summary>
  /// Representation of filter results
  /// </summary>
  public enum FilterAction {
    /// <summary>
    /// No match was found
    /// </summary>
    [pbr::OriginalName("NONE")] None = 0,
    /// <summary>
    /// A SKIP action was matched. Do not instrument the method.
    /// </summary>
    [pbr::OriginalName("SKIP")] Skip = 1,
    /// <summary>
    /// A KEEP action was found. Instrument the method.
    /// </summary>
    [pbr::OriginalName("KEEP")] Keep = 2,
    /// <summary>
    /// A TRIGGER action was matched. This is used for matching triggers where targets are instrumented
    /// </summary>
    [pbr::OriginalName("TRIGGER")] Trigger = 3,
  }

  /// <summary>
  /// Instrumentation Mode
  /// </summary>
  public enum InstrumentationMode {
    /// <summary>
    /// A zero value selects Default whenever the mode is left unset.
    /// </summary>
    [pbr::OriginalName("Default")] Default = 0,
    [pbr::OriginalName("AssemblyLoadJitCompilation")] AssemblyLoadJitCompilation = 1,
  }

  /// <summary>
  /// NGEN options
  /// </summary>
  public enum NGENOption {
    /// <summary>
    /// A zero value leaves the NGEN option disabled when nothing is configured.
    /// </summary>
    [pbr::OriginalName("DISABLED")] Disabled = 0,
    [pbr::OriginalName("ALL_SYSTEM_DLL")] AllSystemDll = 1,
    [pbr::OriginalName("KNOWN_DLL")] KnownDll = 2,
    [pbr::OriginalName("BLACKLIST_DLL")] BlacklistDll = 3,
    /// <summary>
    /// not used
    /// </summary>
    [pbr::OriginalName("WHITELIST_DLL")] WhitelistDll = 4,
  }

  /// <summary>
  /// Treatment of ignore verification exceptions
  /// </summary>
  public enum TreatVerificationExceptionMethods {
    /// <summary>
    /// A zero value adds no profiler flag unless the option is set explicitly.
    /// </summary>
    [pbr::OriginalName("DO_NOT_TREAT")] DoNotTreat = 0,
    /// <summary>
    /// Add the flag "COR_PRF_DISABLE_TRANSPARENCY_CHECKS_UNDER_FULL_TRUST"
    /// </summary>
    [pbr::OriginalName("USE_PROFILER_FLAG_COR_PRF_DISABLE_TRANSPARENCY_CHECKS_UNDER_FULL_TRUST")] UseProfilerFlagCorPrfDisableTransparencyChecksUnderFullTrust = 1,
  }

  #endregion
}
