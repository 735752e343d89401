/*
 * Collects the snapshots of one transaction into a cluster and holds them until the cluster
 * completes, then hands them to a processor as a group and submits the results. A counter starts
 * at one for the pin. enrollSnapshot raises it while it is above zero, and finalizeSnapshot,
 * dropSnapshot and unpin each lower it. Whichever call brings it to zero starts completion. The
 * counter, root snapshot and list are shared between threads and guarded by locking the list.
 * Without a processor the cluster is inactive, and finalized snapshots go straight to the policy
 * handler.
 */
using System;
using System.Collections.Generic;
using AlviRel.Log;
using com.alvirel.apm.appagent.api;
using com.alvirel.ee.agent.appagent.services.snapshot.policy;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.segment;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.util.collection;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.stringop;

namespace com.alvirel.ee.agent.appagent.services.snapshot;

public class SnapshotCluster
{
    /// <summary>
    /// preProcess transforms a single snapshot as it is finalized, and a null result keeps it out
    /// of the cluster. processAll receives the whole collected list plus the root and returns the
    /// snapshots to submit.
    /// </summary>
    public interface Processor
    {
        Snapshot preProcess(Snapshot snapshot, bool isRoot);

        IList<Snapshot> processAll(IList<Snapshot> snapshots, Snapshot root);
    }

    private readonly IList<Snapshot> allSnapshots = new List<Snapshot>();
    private readonly SnapshotPolicyHandler snapshotPolicyHandler;
    private readonly Processor snapshotProcessor;
    private readonly ICurrentTransactionContext firstSegment;
    private readonly Deduplicator<string> reportedTraceIds;
    private readonly bool withTraceIds;
    private readonly OtelBridge otelBridge;

    private Snapshot rootSnapshot;
    /// <summary>
    /// Example: the pin gives 1, two enrollments give 3, two finalizations give 1, and unpin gives
    /// 0, which completes the cluster. After that, enrollment is refused because the count is no
    /// longer above zero.
    /// </summary>
    private int nOutstandingSnapshots;
    private bool isPinned;

    public static ILogger logger()
    {
        return loggerVariable;
    }

    public SnapshotCluster(SnapshotPolicyHandler snapshotPolicyHandler, ICurrentTransactionContext ctc)
    {
        this.snapshotPolicyHandler = snapshotPolicyHandler;
        firstSegment = ctc;
        nOutstandingSnapshots = 1; // the pin counts as one outstanding snapshot
        isPinned = true;
        snapshotProcessor = snapshotPolicyHandler.getSnapshotProcessor();
        otelBridge = snapshotPolicyHandler.getOtelBridge();
        withTraceIds = otelBridge.isActive();
        // The deduplicator exists only when trace ids are active, and checkTraceId returns early
        // otherwise, so the null is never dereferenced.
        reportedTraceIds = withTraceIds ? new Deduplicator<string>() : null;
    }

    private static readonly com.alvirel.ee.util.csspecific.collections.ADHashSet<DataScope> SNAPSHOTS_ONLY = new com.alvirel.ee.util.csspecific.collections.ADHashSet<DataScope>(DataScope.SNAPSHOTS);

    private bool isInactive()
    {
        return snapshotProcessor == null;
    }

    private void checkTraceId(ICurrentTransactionContext transactionContext)
    {
        if (!withTraceIds)
        {
            return;
        }

        var traceId = otelBridge.getTraceId();
        // The trace id is attached as snapshot-only custom data only when the deduplicator accepts
        // it.
        if (traceId != null && reportedTraceIds.deDuplicate(traceId))
        {
            transactionContext.addCustomSnapshotData(
                "TraceId", traceId, SNAPSHOTS_ONLY);
        }
    }

    public virtual bool enrollSnapshot(ICurrentTransactionContext transactionContext, Snapshot snapshot)
    {
        // Runs before the inactivity check, so trace ids are recorded even when no processor is
        // configured.
        checkTraceId(transactionContext);
        if (isInactive())
        {
            return false;
        }

        bool result;
        lock (allSnapshots)
        {
            // The first snapshot ever enrolled becomes the root, and this happens even if the
            // enrollment is then rejected.
            if (rootSnapshot == null)
            {
                rootSnapshot = snapshot;
            }

            // A zero count means completion has already fired, so rejecting here prevents the
            // cluster from completing a second time.
            if (nOutstandingSnapshots > 0)
            {
                nOutstandingSnapshots++;
                result = true;
            }
            else
            {
                result = false;
            }
        }

        // The counts are read outside the lock and may already be stale when logged.
        if (loggerVariable.IsDebugEnabled)
        {
            if (result)
            {
                loggerVariable
                    .Debug($"Enlisted a new snapshot, now {nOutstandingSnapshots} outstanding");
            }
            else
            {
                loggerVariable.Debug(
                    $"Rejected enlisting a new snapshot, the cluster size is {allSnapshots.Count}");
            }
        }

        return result;
    }

    public virtual void finalizeSnapshot(Snapshot snapshot)
    {
        if (isInactive())
        {
            snapshotPolicyHandler.submit(snapshot);
            return;
        }

        // The root is matched by reference. It is then replaced with the preprocessed object so
        // processAll sees the processed root. If preProcess returns null, the root becomes null,
        // and completion may then synthesize a replacement.
        var isRootSnapshot = snapshot == rootSnapshot;
        snapshot = snapshotProcessor.preProcess(snapshot, isRootSnapshot);
        if (isRootSnapshot)
        {
            rootSnapshot = snapshot;
        }

        bool clusterComplete;
        lock (allSnapshots)
        {
            if (snapshot != null)
            {
                allSnapshots.Add(snapshot);
            }

            // Decrementing inside the lock ensures that exactly one caller observes zero and
            // triggers completion.
            clusterComplete = --nOutstandingSnapshots == 0;
        }

        loggerVariable.Debug($"Finalized a snapshot, now {nOutstandingSnapshots} outstanding");
        if (clusterComplete)
        {
            onClusterComplete();
        }
    }

    /// <summary>
    /// Counts a snapshot down without adding it to the list, and unlike finalizeSnapshot it does
    /// not check for inactivity.
    /// </summary>
    public virtual void dropSnapshot(Snapshot snapshot)
    {
        bool clusterComplete;
        lock (allSnapshots)
        {
            clusterComplete = --nOutstandingSnapshots == 0;
        }

        loggerVariable.Debug($"Dropping a snapshot, now {nOutstandingSnapshots} outstanding");

        if (clusterComplete)
        {
            onClusterComplete();
        }
    }

    public virtual void unpin()
    {
        var clusterComplete = false;
        lock (allSnapshots)
        {
            // The flag makes repeated unpin calls harmless, because only the first call releases
            // the pin's count.
            if (isPinned)
            {
                isPinned = false;
                clusterComplete = --nOutstandingSnapshots == 0;
            }
        }

        loggerVariable
            .Debug($"Unpinning snapshot cluster, now {nOutstandingSnapshots} outstanding");
        if (clusterComplete)
        {
            onClusterComplete();
        }
    }

    private class ClusterCompleteTask : IAgentRunnable
    {
        private readonly SnapshotCluster cluster;

        public ClusterCompleteTask(SnapshotCluster cluster)
        {
            this.cluster = cluster;
        }

        /// <summary>
        /// Processes the collected list against the current root, submits every returned snapshot,
        /// and then empties the list. This may run on a scheduler thread or inline on the thread
        /// that completed the cluster.
        /// </summary>
        public virtual void run()
        {
            var snapshots = cluster.snapshotProcessor.processAll(
                cluster.allSnapshots, cluster.rootSnapshot);

            foreach (var snapshot in snapshots)
            {
                cluster.snapshotPolicyHandler.submit(snapshot);
            }

            cluster.allSnapshots.Clear();
        }
    }

    /// <summary>
    /// A synthesized root is created first so that it is part of the list passed to processAll.
    /// </summary>
    private void onClusterComplete()
    {
        // if root was synthesized, it won't be in the list, but we still need to handle it
        addStartingSegmentIfNeeded();

        if (snapshotProcessor != null)
        {
            loggerVariable.Debug(
                $"SnapshotCluster with {allSnapshots.Count} snapshots has completed");
            IAgentRunnable clusterCompleteTask = new ClusterCompleteTask(this);
            IAgentScheduledExecutorService scheduler =
                snapshotPolicyHandler.getSnapshotProcessingScheduler();
            // Processing runs inline when there is no scheduler or when the "alvirel.cron.vm"
            // environment variable parses as true; otherwise it is scheduled with zero delay.
            if (scheduler == null || StringOperations
                    .parseBooleanStr(
                        Environment.GetEnvironmentVariable("alvirel.cron.vm")))
            {
                clusterCompleteTask.run();
            }
            else
            {
                scheduler.schedule(clusterCompleteTask, 0, AgentTimeUnit.MILLISECONDS);
            }
        }
    }

    /// <summary>
    /// If firstSegment didn't report a root snapshot, synthesize one.
    /// </summary>
    private void addStartingSegmentIfNeeded()
    {
        // A root is synthesized when the first segment has no caller components but the recorded
        // root is missing or has a non-empty caller chain. Example: the first segment lists no
        // callers and the root's caller chain has one entry, so a bogus snapshot is built from the
        // first segment and the old root.
        if (needsStartingSegment() && !isStartingSegment(rootSnapshot))
        {
            loggerVariable
                .Debug(
                    $"Adding a starting segment for request GUID={firstSegment.getRequestGUID()}");
            rootSnapshot = snapshotPolicyHandler.createBogusSnapshot(
                firstSegment, rootSnapshot,
                "This segment has been synthesized to make other segments visible");
            // The URI property can only be added when the first segment is a local segment context
            // that carries a transaction.
            if (firstSegment is LocalSegmentContext localSegmentContext)
            {
                var stxn = localSegmentContext.txn();
                var unscrubbedUri = stxn.getUnscrubbedUri();
                if (unscrubbedUri == null)
                {
                    loggerVariable
                        .Debug(
                            $"No URI available for {stxn.getBusinessTransaction()} snapshot");
                }
                else
                {
                    rootSnapshot.scrubAndAddUriProperty(stxn.getUnscrubbedUrl(), unscrubbedUri);
                }
            }

            // this is called at the end of resolveLocalTransaction, the OLD snapshot
            // should already have been included in the cluster
            lock (allSnapshots)
            {
                // Added under the lock because other threads may still touch the shared list.
                allSnapshots.Add(rootSnapshot);
            }
        }
    }

    /// <summary>
    /// An empty caller list marks the first segment as the entry point of the request.
    /// </summary>
    private bool needsStartingSegment()
    {
        return firstSegment.getCallerComponentList().Count == 0;
    }

    /// <summary>
    /// A null snapshot never counts as a starting segment, which makes a missing root trigger
    /// synthesis.
    /// </summary>
    private bool isStartingSegment(Snapshot s)
    {
        return s != null && s.getCallerChain().Count == 0;
    }

    private static readonly ILogger loggerVariable = new LazyLogger("com.alvirel.snapshot.SnapshotCluster");
}
