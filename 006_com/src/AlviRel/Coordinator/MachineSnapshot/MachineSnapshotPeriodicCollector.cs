/*
 * Scheduled job that takes a periodic machine snapshot, marks it Periodic and queues it on the
 * reporter for the next send.
 */
using System;

using Agent = com.alvirel.ee.util.csspecific.threads;

namespace AlviRel.Coordinator.MachineSnapshot
{
    class MachineSnapshotPeriodicCollector : com.alvirel.ee.util.csspecific.threads.IAgentRunnable
    {
        private static readonly Log.LazyLogger Log = new Log.LazyLogger("com.alvirel.snapshot.MachineSnapshotPeriodicCollector");

        private readonly MachineSnapshotCollector _collector;
        private readonly MachineSnapshotReporter _reporter;

        public MachineSnapshotPeriodicCollector(MachineSnapshotCollector collector, MachineSnapshotReporter reporter)
        {
            _collector = collector;
            _reporter = reporter;
        }

        public void run()
        {
            try
            {
                // Shares the collector lock with the policy monitor, so only one Collect runs at a
                // time.
                lock (_collector)
                {
                    var snapshot = _collector.Collect();
                    // Null means the collector is disabled, so nothing is queued.
                    if (snapshot == null) return;

                    snapshot.MachineSnapshotDataSummary.SnapshotType = MachineSnapshotType.Periodic;

                    // Queue refuses the snapshot when the reporter is disabled or already holds
                    // QueueLimit items; the result is not checked here.
                    _reporter.Queue(snapshot);

                    Log.Trace($"Periodic machine snapshot with CPU usage {snapshot.MachineSnapshotDataSummary.CpuUsage}, memory usage {snapshot.MachineSnapshotDataSummary.MemoryUsage}, is queued for sending.");
                }
            }
            catch (Exception e)
            {
                // Every exception is caught and logged, so none leaves run.
                Log.Info(e, "MachineSnapshotPeriodicCollector thread got exception");
            }
        }
    }
}
