using pbr = global::Google.Protobuf.Reflection;

namespace AlviRel.Agent.Conf {

  #region Enums
  /// <summary>
  /// A zero value selects automatic inlining when the field is unset.
  /// </summary>
  public enum InliningMode {
    [pbr::OriginalName("INLINING_AUTO")] InliningAuto = 0,
    [pbr::OriginalName("INLINING_ON")] InliningOn = 1,
    [pbr::OriginalName("INLINING_OFF")] InliningOff = 2,
  }

  /// <summary>
  /// These values act as slot positions, and ParamStartIndex marks where method arguments begin.
  /// With two arguments they occupy slots 6 and 7, so inserting a member shifts every later slot.
  /// </summary>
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
  /// The numeric values are serialized, so add new match kinds at the end.
  /// </summary>
  public enum ClassMatchType {
    [pbr::OriginalName("IS_CLASS")] IsClass = 0,
    [pbr::OriginalName("IS_SUB_CLASS")] IsSubClass = 1,
    [pbr::OriginalName("IS_NAMESPACE")] IsNamespace = 2,
    [pbr::OriginalName("IMPLEMENTS_INTERFACE")] ImplementsInterface = 3,
    /// <summary>
    /// Search All! The behavior of this search is totally baffling to me!
    /// There does not seem to be a lot of documentation on the "correct or intended"
    /// behavior you are going to get.
    ///
    /// In this case, ALL will search the full derivation line... it will search the
    /// parent a sthe parent is not an instance of the interface.
    /// It will also search inside inerhited interfaces and their parents...
    /// It goes really deep. Use this with caution, because it can find some really
    /// strange implementations.
    /// </summary>
    [pbr::OriginalName("IMPLEMENTS_INTERFACE_SEARCH_ALL")] ImplementsInterfaceSearchAll = 4,
    /// <summary>
    /// IMPORTANT! Behaves exactly the same as if you just used IMPLEMENTS_INTERFACE
    /// with no flags...
    ///
    /// However... if you use IMPLEMENTS_INTERFACE and search for a base-class that
    /// doesnt implement it, but its subclass does (IsSubClass)... it WONT search
    /// down the derivation hirearchy to find the SubClass.
    ///
    /// IMPLEMENTS_INTERFACE_SEARCH_BASE will only search up the derivation hirearchy to find
    /// the interface, but it WONT derive down to SubClasses... use IMPLEMENTS_INTERFACE_SEARCH_ALL
    /// in some cases to match this behavior.
    /// </summary>
    [pbr::OriginalName("IMPLEMENTS_INTERFACE_SEARCH_BASE")] ImplementsInterfaceSearchBase = 5,
    /// <summary>
    /// This is a distinct mode, unlike ImplementsInterfaceSearchBase, which is documented as equal
    /// to ImplementsInterface.
    /// </summary>
    [pbr::OriginalName("INHERITS_SEARCH_ALL")] InheritsSearchAll = 6,
    [pbr::OriginalName("CLASS_HAS_ATTRIBUTE")] ClassHasAttribute = 7,
  }

  public enum MethodMatchType {
    [pbr::OriginalName("NAME")] Name = 0,
    [pbr::OriginalName("SIGNATURE")] Signature = 1,
    [pbr::OriginalName("FULLNAME")] Fullname = 2,
    [pbr::OriginalName("ATTRIBUTE")] Attribute = 3,
  }

  /// <summary>
  /// A zero value means StartsWith, so an unset match type behaves as a prefix match.
  /// </summary>
  public enum StringMatchType {
    [pbr::OriginalName("STARTS_WITH")] StartsWith = 0,
    [pbr::OriginalName("ENDS_WITH")] EndsWith = 1,
    [pbr::OriginalName("CONTAINS")] Contains = 2,
    [pbr::OriginalName("EQUALS")] Equals = 3,
    [pbr::OriginalName("REGEX")] Regex = 4,
    [pbr::OriginalName("IN_LIST")] InList = 5,
    [pbr::OriginalName("NOT_EMPTY")] NotEmpty = 6,
  }

  /// <summary>
  /// The reason the agent has failed is not transparent, so this enum represents the
  /// reason, as far as we are able to discern.
  /// </summary>
  public enum ManagedAgentApiStatus {
    /// <summary>
    /// A zero value is Fail, so an unset status never reads as success.
    /// </summary>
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
  /// Transformation types
  /// </summary>
  public enum MethodTransformationType {
    /// <summary>
    /// Apart from Classic, NoDependency and Rejit, the values are powers of two, so they can
    /// combine as bit flags. For example, BootstrapPrologue | BootstrapEpilogue gives 12.
    /// </summary>
    [pbr::OriginalName("CLASSIC")] Classic = 0,
    [pbr::OriginalName("NO_DEPENDENCY")] NoDependency = 1,
    [pbr::OriginalName("REJIT")] Rejit = 2,
    [pbr::OriginalName("BOOTSTRAP_PROLOGUE")] BootstrapPrologue = 4,
    [pbr::OriginalName("BOOTSTRAP_EPILOGUE")] BootstrapEpilogue = 8,
    [pbr::OriginalName("NO_TRANSFORM")] NoTransform = 16,
  }

  /// <summary>
  /// Here the zero value is Epilogue, unlike MethodTransformationType, where the prologue bit comes
  /// first; do not map between the two by number.
  /// </summary>
  public enum BootstrapType {
    [pbr::OriginalName("EPILOGUE")] Epilogue = 0,
    [pbr::OriginalName("PROLOGUE")] Prologue = 1,
  }
  #endregion
}
