/*
 * Declares what an agent delegate adds on top of IAgentDelegateBase. It has notification callbacks
 * for identity, state, skew and configuration changes, and factories that build trackers,
 * counters, monitors and performance data holders from services passed in by the caller. It also
 * has setters for policy and counter settings, and queries for process, agent type and overflow
 * defaults.
 */
using com.alvirel.ee.agent.appagent.kernel.controller;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.snapshot.callstack;
using com.alvirel.ee.agent.appagent.services.snapshot.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.snapshot.policy;
using com.alvirel.ee.agent.appagent.services.snapshot.rsd;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.diagnostics.stalls;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.commonservices.eventgeneration;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.spi;
using System.Collections.Generic;

namespace com.alvirel.ee.agent.appagent.kernel.nonboot.spi
{
    public interface IAgentDelegate : IAgentDelegateBase
    {
        string getProcessName();

        /// <summary>
        /// Receives the skew handler itself rather than a skew value.
        /// </summary>
        void notifySkewChange(AppAgentControllerTimeSkewHandler appAgentControllerTimeSkewHandler);

        /// <summary>
        /// Every dependency of the returned tracker comes from the caller, and the final flag,
        /// which selects the snapshot style, is supplied by the caller too.
        /// </summary>
        ISnapshotCountTracker createSnapshotCountTracker(IAgentScheduledExecutorService scheduler,
                                                                RequestSegmentDataReporter rsdReporter,
                                                                ITransactionSnapshotService snapshotService,
                                                                IEventGenerationService eventGenerationService,
                                                                bool usePre3Dot6StyleSnapshots);

        void setSnapshotPolicyHandler(SnapshotPolicyHandler snapshotPolicyHandler);

        void notifyAgentIdentityChange(long nodeID, long componentID, string applicationID);

        /// <summary>
        /// Takes the caller's logger together with the new channel state.
        /// </summary>
        void notifyStateChange(IConfigurationChannelState configurationChannelState, AlviRel.Log.ILogger logger);

        void notifyRESETCommand();

        void setStateToDisabled();

        /// <summary>
        /// The parameter type is nullable, so callers may pass null and implementations have to
        /// accept it.
        /// </summary>
        RequestCounter createRequestCounter(RequestCounter.Type? type);

        void notifyTxInfoChange();

        void notifyBackendInfoChange();

        void setBTPerfCounters(ADMap<BTPerformanceCounterType, string> counters);

        void configureErrorMonitor(ErrorConfiguration errorConfig, AlviRel.Log.ILogger logger);

        void setNewAsyncCorrelation(bool newAsyncCorrelation);

        /// <summary>
        /// The int threshold is passed alongside thresholdCalculator, and the stale observer comes
        /// in with the snapshot and event services.
        /// </summary>
        SlowAndStallRequestMonitor createSlowAndStallMonitor(IAgentScheduledExecutorService scheduler, int slowRequestThreshold,
                                                                    IBTThresholdCalculator thresholdCalculator,
                                                                    IConfigManager iConfigManager,
                                                                    ITransactionSnapshotService snapshotService,
                                                                    IEventGenerationService eventService,
                                                                    IStaleCtcObserver observer);

        BTPerformanceCounter createAdditionalBTPerfCounters(IList<ComponentLink> callerChain);

        /// <summary>
        /// This overload takes no business transaction id, while the next one adds btID; both take
        /// the same factory, channel and percentile setting.
        /// </summary>
        BTPerformanceDataHolder createBTPerfDataHolder(IMetricReporterFactory aggregatorFactory, IConfigurationChannel configChannel, PercentileMethodProperty percentileMethodProperty);

        BTPerformanceDataHolder createBTPerfDataHolder(IMetricReporterFactory aggregatorFactory, long btID, IConfigurationChannel configChannel, PercentileMethodProperty percentileMethodProperty);

        /// <summary>
        /// Nullable return, so an implementation may return null and callers have to check before
        /// use.
        /// </summary>
        AgentType? getAgentType();

        /// <summary>
        /// Also nullable, unlike getOverflowEntryPointType, which returns a string.
        /// </summary>
        BusinessTransactionType? getOverflowBTType();

        string getOverflowEntryPointType();

        bool shouldWatchLogFile();

        /// <summary>
        /// Needs both the tracker and the context whose snapshot is ending.
        /// </summary>
        void markSnapshotEnded(ISnapshotCountTracker snapshotCountTracker, ICurrentTransactionContext transactionContext);

        System.Threading.Thread getOwnerThread(ICurrentTransactionContext currentContext);

        string getDefaultMessageForThread();

        void setDiagSessionGUID(RequestSegmentData rsd, services.snapshot.Snapshot snapshot);

        /// <summary>
        /// Nullable like getAgentType.
        /// </summary>
        TransactionExitPointType? getDatabaseExitTypeName();
    }
}
