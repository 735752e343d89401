using pbr = global::Google.Protobuf.Reflection;

namespace AlviRel.Agent.Communication.IPC.Proto {

  /// <summary>
  /// Member names map to protobuf names through OriginalName, so renaming a member is safe but
  /// renumbering breaks the wire format.
  /// </summary>
  internal enum CommandStatus {
    /// <summary>
    ///  Will be used by the agent when it wants to return status information
    ///  to the controller.
    /// </summary>
    [pbr::OriginalName("RESPONSE_FAIL")] ResponseFail = 0,
    [pbr::OriginalName("OK")] Ok = 1,
    /// <summary>
    /// A zero value reads as ResponseFail, so an unset status field decodes as a failure rather
    /// than Ok.
    /// </summary>
    [pbr::OriginalName("ERR")] Err = 2,
  }
}
