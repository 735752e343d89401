/*
 * Tracks in-flight snapshots. It offers start and end marks per transaction context or by
 * originating flag, a current count, limit and capacity checks, and sampling permission. It also
 * has start, stop and reset, and switchStyle returns an ISnapshotCountTracker.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;

namespace com.alvirel.ee.agent.appagent.services.snapshot.callstack
{
    public interface ISnapshotCountTracker
    {
        void markSnapshotStarted(ICurrentTransactionContext context);

        void markSnapshotEnded(ICurrentTransactionContext context);

        void markSnapshotEnded(bool isOriginating);

        int getInFlightSnapshotCount();

        bool isWithinLimits(ICurrentTransactionContext context);

        void setIsCapacityReached(bool value);

        bool canTakeSample();

        void start();

        void stop();

        void reset();

        ISnapshotCountTracker switchStyle();
    }
}
