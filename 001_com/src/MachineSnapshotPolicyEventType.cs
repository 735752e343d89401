/*
 * Protobuf enum of snapshot policy event kinds, upper-case wire names.
 */
using Google.Protobuf.Reflection;

internal enum MachineSnapshotPolicyEventType
{
    [OriginalName("CPU")] Cpu = 0,
    [OriginalName("RAM")] Ram = 1,
    [OriginalName("IIS")] Iis = 2,
}
