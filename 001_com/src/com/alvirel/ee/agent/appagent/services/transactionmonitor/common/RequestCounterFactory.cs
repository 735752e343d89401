/*
 * Supplies the per-minute total and per-id snapshot limits that
 * RequestCounterTypeHelper.initCounters reads for each RequestCounter type. Totals come back as
 * the snapshot service's shared atomic integers, while per-id caps are plain ints computed or
 * fixed when called, so new service values only reach counters after reinitAllCounters rebuilds
 * the limits.
 */
using com.alvirel.ee.agent.appagent.services.snapshot;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common {

    /// <summary>
    ///   RequestCounters that tracks snapshot rate to limit a maximum number of snapshots for Business Transaction
    ///   Diagnostics per minute.
    ///   The total number of snapshots and the per id limits come from the transaction snapshot service.
    /// </summary>
    public class RequestCounterFactory {
        public static IAgentAtomicInteger getMaxForSlow() {
            return TransactionSnapshotService.getMaxSnapshotsPerMinute();
        }

        public static int getMaxPerIdForSlow() {
            // Integer division: a limit of 100 gives 25 per id, and any limit below 4 gives 0, so
            // canStartThenIncrement refuses every id.
            return TransactionSnapshotService.getMaxSnapshotsPerMinute().get() / 4;
        }

        public static IAgentAtomicInteger getMaxForStall() {
            return TransactionSnapshotService.getMaxSnapshotsPerMinute();
        }

        /// <summary>
        /// Also used for ABANDONED counters, which share the stall limits in initCounters.
        /// </summary>
        public static int getMaxPerIdForStall() {
            return 5;
        }

        public static IAgentAtomicInteger getMaxForDiagnostic() {
            return TransactionSnapshotService.getMaxSnapshotsPerMinute();
        }

        /// <summary>
        /// initCounters reads this once with get when it builds the limits.
        /// </summary>
        public static IAgentAtomicInteger getMaxPerIdForDiagnostic() {
            return TransactionSnapshotService.getMaxSnapshotsPerIdPerMinute();
        }

        public static IAgentAtomicInteger getMaxForError() {
            return TransactionSnapshotService.getMaxErrorSnapshotsPerMinute();
        }

        public static int getMaxPerIdForError() {
            return 2;
        }

        public static IAgentAtomicInteger getMaxForThrowable() {
            return TransactionSnapshotService.getMaxErrorTracesPerMinute();
        }

        public static int getMaxPerIdForThrowable() {
            return 10;
        }

        public static IAgentAtomicInteger getMaxForHotspot() {
            return TransactionSnapshotService.getMaxSnapshotsPerMinute();
        }

        public static int getMaxPerIdForHotspot() {
            return TransactionSnapshotService.getMaxSnapshotsPerMinute().get() / 4;
        }
    }
}
