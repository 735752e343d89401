#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
using lang = System.Diagnostics.Eventing.Reader;
using lang2 = System.Text.RegularExpressions;

#region Enums
/// <summary>
/// Enumeration describing possible types of snapshot controller requested from the agent
/// </summary>
internal enum MachineSnapshotType {
  /// <summary>
  /// Declared outside any namespace. Periodic is 0, so a request with no type set reads as
  /// periodic.
  /// </summary>
  [pbr::OriginalName("PERIODIC")] Periodic = 0,
  [pbr::OriginalName("POLICY_TRIGGERED")] PolicyTriggered = 1,
}
#endregion

#endregion Designer generated code
