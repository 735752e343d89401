/*
 * Protobuf enum separating periodic from policy-triggered snapshots; Periodic is the default.
 */
using Google.Protobuf.Reflection;

internal enum MachineSnapshotType
{
    [OriginalName("PERIODIC")] Periodic = 0,
    [OriginalName("POLICY_TRIGGERED")] PolicyTriggered = 1,
}
