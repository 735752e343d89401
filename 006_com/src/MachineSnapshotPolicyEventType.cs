/*
 * Three machine snapshot policy event kinds, Cpu, Ram and Iis, numbered 0 to 2 and declared
 * outside any namespace, each tagged with its Protobuf schema name.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
using lang = System.Diagnostics.Eventing.Reader;
using lang2 = System.Text.RegularExpressions;

#region Enums
internal enum MachineSnapshotPolicyEventType {
  [pbr::OriginalName("CPU")] Cpu = 0,
  [pbr::OriginalName("RAM")] Ram = 1,
  [pbr::OriginalName("IIS")] Iis = 2,
}
#endregion

#endregion Designer generated code
