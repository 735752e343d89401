/*
 * Interface for a snapshot policy: an event type, a Configure step that takes a configuration, and
 * a boolean Holds check.
 */
using AlviRel.Agent.Conf;

namespace AlviRel.Coordinator.MachineSnapshot
{
    internal interface IMachineSnapshotPolicy
    {
        MachineSnapshotPolicyEventType PolicyEventType { get; }

        void Configure(MachineSnapshotConfiguration config);

        bool Holds();
    }
}
