/*
 * Declares the transaction snapshot service, joining the agent service, shutdown hook and base
 * snapshot interfaces. Most action methods take an ICurrentTransactionContext first. They start,
 * finish, pause and resume snapshots, sample around exit calls and leaves, and add exit calls.
 * Policy management and a long run of parameterless getters for limits and switches follow.
 */
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.snapshot.callstack;
using com.alvirel.ee.agent.appagent.services.snapshot.policy;
using com.alvirel.ee.agent.appagent.services.snapshot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.commonservices;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.spi;
using System;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Threading;
namespace com.alvirel.ee.agent.appagent.services.snapshot.nonboot.spi
{
    public interface ITransactionSnapshotService : IAgentService, Service, IShutdownHook, ITransactionSnapshotServiceBase
    {
        void startSnapshotIfNeeded(ICurrentTransactionContext transactionContext, RootNode rootNode);
        /// <summary>
        /// This overload also receives an ICurrentRequestContext between the transaction context
        /// and the root node.
        /// </summary>
        void startSnapshotIfNeeded(ICurrentTransactionContext transactionContext, ICurrentRequestContext requestContext, RootNode rootNode);
        void finishSnapshotIfNeeded(ICurrentTransactionContext transactionContext);
        /// <summary>
        /// Besides the context it takes a long registered transaction id, which no other start
        /// method here receives.
        /// </summary>
        void startSnapshotForSampledError(ICurrentTransactionContext transactionContext, long registeredTransactionId);
        void finishSnapshotForStall(ICurrentTransactionContext transactionContext);
        /// <summary>
        /// Alongside both contexts it receives the config channel, the stalled Thread, a summary,
        /// int timings, a dump flag and the server start time.
        /// </summary>
        void reportStallRSD(ICurrentTransactionContext transactionContext, ICurrentRequestContext requestContext, IConfigurationChannel configChannel, Thread stalledThread, string summary, int timeElapsed, bool dumpThread, long serverStartTime, int timeTakenInMilliSecs);
        /// <summary>
        /// CallType is nullable, so a class rule can be registered with no call type.
        /// </summary>
        void registerClassIdentificationRule(string className, CallType? callType);
        /// <summary>
        /// Marked Obsolete; resolveCall takes the same class name string but returns
        /// CallIdentificationData instead of a bool.
        /// </summary>
        [Obsolete]
        bool hasMappingForClassName(string className);
        bool showRawSQL();
        void collectSampleForExitCallBegin(ICurrentTransactionContext currentTransaction, TransactionExitPointType? exitPointType, CurrentExitCall currentExitCall);
        /// <summary>
        /// The end variant takes the same arguments as the begin one plus a SnapshotExitCall.
        /// </summary>
        void collectSampleForExitCallEnd(ICurrentTransactionContext currentTransaction, SnapshotExitCall snapshotExitCall, TransactionExitPointType? exitPointType, CurrentExitCall currentExitCall);
        void addExitCall(ICurrentTransactionContext currentTransaction, SnapshotExitCall snapshotExitCall);
        void pauseSnapshot(ICurrentTransactionContext transactionContext);
        void resumeSnapshot(ICurrentTransactionContext transactionContext);
        bool isWithinGlobalSnapshotLimits(ICurrentTransactionContext context);
        int getAppropriateMinDurationForJDBCCallSample();
        void setIsCapacityReached(bool value);
        /// <summary>
        /// Adds SQL exit calls in bulk from a two-level string-keyed map whose inner values are
        /// SnapshotExitCall objects.
        /// </summary>
        void addSQLExitCalls(ICurrentTransactionContext currentContext, ADMap<string, ADMap<string, SnapshotExitCall>> queries);
        void sendSnapshotDebugEvent();
        CallIdentificationData resolveCall(string className);
        void proxyStartSnapshot(ICurrentTransactionContext transactionContext);
        void submitProcessSnapshot(ProcessSnapshotData processSnapshotData);
        void collectSampleForLeaf(ICurrentTransactionContext txnContext, long leafStartTime);
        /// <summary>
        /// Policies are added and removed by passing the ISnapshotPolicy object itself, not an
        /// identifier.
        /// </summary>
        void defineNewPolicy(ISnapshotPolicy newPolicy);
        void removePolicy(ISnapshotPolicy policy);
        bool isDiagSessionActiveForBT(long btID);
        /// <summary>
        /// Unlike addExitCall, this variant also carries an int timeTaken.
        /// </summary>
        void addTurboExitCall(ICurrentTransactionContext currentTransaction, SnapshotExitCall snapshotExitCall, int timeTaken);
        /// <summary>
        /// Returns a nullable Config3WayValue, so null is a possible result besides the enum's
        /// values.
        /// </summary>
        TransactionSnapshotProperty.Config3WayValue? isAgentFilteringEnabled();
        bool isCaptureSpringBeanNames();
        /// <summary>
        /// The only setter among the switches that follow; it pairs with isCaptureSpringBeanNames
        /// above.
        /// </summary>
        void setCaptureSpringBeanNames(bool captureSpringBeanNames);
        bool isShouldMonitorLeak();
        bool isEnableInfoPointDataInSnapshots();
        bool isEnableSampleForSavedExitCalls();
        bool isShouldOptimizeCustomActivityHandOffCallForSampling();
        /// <summary>
        /// These int getters take no arguments; among them only
        /// getCallStackSamplerTryLockBoundMicroSec and getMaxSnapshotHoldTimeInMs name a unit.
        /// </summary>
        int getAdaptiveSamplingSnapshotThreshold();
        int getCallSampleProcessorInterval();
        int getCallStackSamplerLockTimeout();
        int getCallStackSamplerTryLockBoundMicroSec();
        ISnapshotInfoProvider getInfoProvider();
        int getMaxCallElementsPerSnapshot();
        int getMaxCallSampleQueueLength();
        int getMaxConcurrentSnapshots();
        int getMaxContinuingConcurrentSnapshots();
        int getMaxContinuingSnapshotsPerMinute();
        int getMaxCustomActivityHandOffs();
        int getMaxExitCalls();
        int getMaxForcedSnapshotsPerMinute();
        int getMaxJDBCCallSamplesPerCallgraph();
        int getMaxNestedAsyncCallsInsideCustomExits();
        int getMaxOriginatingConcurrentSnapshots();
        int getMaxSnapshotHoldTimeInMs();
        int getMaxThreadPoolQueueSize();
        int getMaxJDBCCallsPerSnapshot();
        int getMinDurationForCustomActivityHandOffCallSample();
        int getMinDurationForExitCallSave();
        int getMinJdbcSummaryCount();
        int getMinJdbcSummaryTime();
        /// <summary>
        /// Returns an IAgentAtomicInteger object rather than a plain int, unlike the neighbouring
        /// limit getters.
        /// </summary>
        IAgentAtomicInteger getDelayBeforeSamplingStartsMins();
        bool isEnableContentionTracking();
    }
}
