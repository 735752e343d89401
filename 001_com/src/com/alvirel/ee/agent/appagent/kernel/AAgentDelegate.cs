/*
 * Supplies the default behavior for an agent delegate: most notification hooks do nothing, factory
 * methods build the standard snapshot tracker, stall monitor, request counter and BT performance
 * data holders, and descriptive methods return fixed text. A concrete subclass must provide the
 * owner thread of a transaction context and a default thread message, and may override any other
 * member to change behavior for its kind of agent. Two methods reach outside the instance:
 * configureErrorMonitor pushes settings into the error monitor obtained from
 * TransactionMonitoringService, and setNewAsyncCorrelation writes a static flag on that class, so
 * neither effect is held by the delegate itself.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using com.alvirel.ee.agent.appagent.kernel.controller;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.snapshot;
using com.alvirel.ee.agent.appagent.services.snapshot.callstack;
using com.alvirel.ee.agent.appagent.services.snapshot.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.snapshot.policy;
using com.alvirel.ee.agent.appagent.services.snapshot.rsd;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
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
using AlviRel.Log;
using static com.alvirel.ee.agent.appagent.kernel.AgentInstallManagerHelper;
using static com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.BTPerformanceCounterType;

namespace com.alvirel.ee.agent.appagent.kernel
{
    /// <summary>
    /// Holds no fields; every default is computed from its arguments or from static helpers, so
    /// subclasses keep any state themselves.
    /// </summary>
    public abstract class AAgentDelegate : IAgentDelegate, IAgentDelegateBase
    {
        /// <summary>
        /// Each subclass must supply this; the base class gives no fallback for finding which
        /// thread owns a transaction context.
        /// </summary>
        public abstract Thread getOwnerThread(ICurrentTransactionContext currentContext);
        public abstract String getDefaultMessageForThread();

        public virtual void notifySkewChange(AppAgentControllerTimeSkewHandler appAgentControllerTimeSkewHandler)
        {
        }

        public virtual void setSnapshotPolicyHandler(SnapshotPolicyHandler snapshotPolicyHandler)
        {
        }

        public virtual void notifyStateChange(IConfigurationChannelState configurationChannelState, ILogger logger)
        {
        }

        public virtual void setStateToDisabled()
        {
            // noOp
        }

        /// <summary>
        /// Returns the same text whatever the agent type; getAgentDescription is where the type is
        /// taken into account.
        /// </summary>
        public virtual String getProcessName()
        {
            return "Application Server JVM";
        }

        public virtual ISnapshotCountTracker createSnapshotCountTracker(IAgentScheduledExecutorService scheduler,
            RequestSegmentDataReporter rsdReporter, ITransactionSnapshotService snapshotService,
            IEventGenerationService eventGenerationService, bool usePre3Dot6StyleSnapshots)
        {
            // The flag only picks the tracker class; both classes receive the same four
            // collaborators, so switching it does not change how the tracker is wired.
            if (usePre3Dot6StyleSnapshots)
                return new Pre3Dot6SnapshotCountTracker(scheduler, rsdReporter, snapshotService, eventGenerationService);

            return new SnapshotCountTracker(scheduler, rsdReporter, snapshotService, eventGenerationService);
        }

        public virtual void notifyAgentIdentityChange(long nodeID, long componentID, String applicationID)
        {
            // noOp
        }

        public virtual void notifyRESETCommand()
        {
            // noOp
        }

        public virtual RequestCounter createRequestCounter(RequestCounter.Type? type)
        {
            // The nullable type is passed straight through, so a null type reaches the
            // RequestCounter constructor unchanged.
            return new RequestCounter(type);
        }

        public virtual void notifyTxInfoChange()
        {
        }

        public virtual void notifyBackendInfoChange()
        {
        }

        public virtual void configureErrorMonitor(ErrorConfiguration errorConfig, ILogger logger)
        {
            // A null configuration is skipped entirely, leaving the error monitor's current
            // settings in place and never touching logger, so logger needs to be non-null only
            // when errorConfig is present.
            if (errorConfig != null)
            {
                TransactionMonitoringService.getTransactionMonitor().getErrorMonitor().configure(errorConfig);
                // Checking IsTraceEnabled first avoids building the interpolated message when
                // tracing is off.
                if (logger.IsTraceEnabled)
                {
                    logger.Trace($"Error Configuration updated to {errorConfig}");
                }
            }
        }

        public virtual bool isTranformerDisabled()
        {
            return false;
        }

        public virtual void setNewAsyncCorrelation(bool newAsyncCorrelation)
        {
            // Writes a static field, so the value applies to every user of
            // TransactionMonitoringService, not only to this delegate.
            TransactionMonitoringService.useNewAsyncCorrelation = newAsyncCorrelation;
        }

        public virtual SlowAndStallRequestMonitor createSlowAndStallMonitor(
            IAgentScheduledExecutorService scheduler, int slowRequestThreshold,
            IBTThresholdCalculator thresholdCalculator, IConfigManager iConfigManager,
            ITransactionSnapshotService snapshotService, IEventGenerationService eventService,
            IStaleCtcObserver observer)
        {
            return new SlowAndStallRequestMonitor(scheduler, slowRequestThreshold, thresholdCalculator, iConfigManager,
                snapshotService, eventService, observer);
        }

        public virtual BTPerformanceCounter createAdditionalBTPerfCounters(IList<ComponentLink> callerChain)
        {
            // Returns null by default, so callers must treat a null result as no additional
            // counter for the caller chain.
            return null;
        }

        public virtual String getAgentDescription()
        {
            // A missing agent type and any type without a case both yield the Java label; for
            // example PHP_APP_AGENT maps to PHP Agent, while a null result from getAgentType
            // returns before the switch.
            var agentType = getAgentType();
            if (!agentType.HasValue)
            {
                return "Java Agent";
            }
            switch (agentType.Value)
            {
                case AgentType.DOT_NET_APP_AGENT:
                return ".NET Agent";
                case AgentType.DOT_NET_MACHINE_AGENT:
                return ".NET Machine Agent";
                case AgentType.PHP_APP_AGENT:
                return "PHP Agent";
                case AgentType.PHP_MACHINE_AGENT:
                return "PHP Machine Agent";
                case AgentType.NODEJS_APP_AGENT:
                return "NodeJS Agent";
                case AgentType.PYTHON_APP_AGENT:
                return "Python Agent";
                case AgentType.RUBY_APP_AGENT:
                return "Ruby Agent";
                case AgentType.NODEJS_MACHINE_AGENT:
                return "NodeJS Machine Agent";
                case AgentType.MACHINE_AGENT:
                return "Machine Agent";
            }
            // Reached for any enum value that has no case above, matching the null-type default.
            return "Java Agent";
        }

        public virtual BTPerformanceDataHolder createBTPerfDataHolder(IMetricReporterFactory aggregatorFactory,
            IConfigurationChannel configChannel, PercentileMethodProperty percentileMethodProperty)
        {
            // The component ID is read from configChannel when the holder is created, so
            // configChannel must be non-null; this overload takes no BT ID, unlike the one below.
            return new BTPerformanceDataHolder(configChannel.getComponentID(), aggregatorFactory,
                percentileMethodProperty);
        }

        public virtual BTPerformanceDataHolder createBTPerfDataHolder(IMetricReporterFactory aggregatorFactory, long btID,
            IConfigurationChannel configChannel, PercentileMethodProperty percentileMethodProperty)
        {
            // Same as the overload above, but the holder is also bound to the given btID.
            return new BTPerformanceDataHolder(configChannel.getComponentID(), aggregatorFactory, btID,
                percentileMethodProperty);
        }

        public virtual TransactionExitPointType? getDatabaseExitTypeName()
        {
            return TransactionExitPointType.JDBC;
        }

        public virtual AgentType? getAgentType()
        {
            // Delegates to the statically imported getAppAgentType helper; getAgentDescription
            // builds its label from this result, so overriding this method also changes that
            // description.
            return getAppAgentType();
        }

        public virtual void markSnapshotEnded(ISnapshotCountTracker snapshotCountTracker,
            ICurrentTransactionContext transactionContext)
        {
        }

        public virtual void setBTPerfCounters(ADMap<BTPerformanceCounterType, String> counters)
        {
            // Fills the caller's map instead of returning a new one, so counters must be non-null;
            // AVERAGE_RESPONSE_TIME and ADVANCED_AVERAGE_RESPONSE_TIME get the same label, so a
            // label alone does not identify a counter type.
            counters.put(CALLS_PER_MIN, "Calls per Minute");
            counters.put(AVERAGE_RESPONSE_TIME, "Average Response Time (ms)");
            counters.put(PERCENTILE_RESPONSE_TIME, "Percentile Response Time (ms)");
            counters.put(AVERAGE_RESPONSE_TIME_IN_NANOS, "Average Response Time (ns)");
            counters.put(ADVANCED_AVERAGE_RESPONSE_TIME, "Average Response Time (ms)");
            counters.put(ERRORS_PER_MIN, "Errors per Minute");
            counters.put(INFRASTRUCTURE_ERRORS_PER_MIN, "Infrastructure Errors per Minute");
            counters.put(EXCEPTIONS_PER_MIN, "Exceptions per Minute");
            counters.put(HTTP_ERRORS_PER_MIN, "HTTP Error Codes per Minute");
            counters.put(ERROR_PAGE_REDIRECTS_PER_MIN, "Error Page Redirects per Minute");
            counters.put(TRANSACTIONS_VIOLATING_WARNING_SLA, "Number of Slow Calls");
            counters.put(TRANSACTIONS_VIOLATING_CRITICAL_SLA, "Number of Very Slow Calls");
            counters.put(NUMBER_OF_STALLS, "Stall Count");
            counters.put(AVERAGE_CPU_USED, "Average CPU Used (ms)");
            counters.put(AVERAGE_BLOCK_TIME, "Average Block Time (ms)");
            counters.put(AVERAGE_WAIT_TIME, "Average Wait Time (ms)");
            counters.put(NETWORK_BYTES_READ, "Network I/O Bytes Read");
            counters.put(DISK_BYTES_WRITTEN, "Disk I/O Bytes Written");
            counters.put(NETWORK_BYTES_WRITTEN, "Network I/O Bytes Written");
            counters.put(DISK_BYTES_READ, "Disk I/O Bytes Read");
            counters.put(SHALLOW_SIZE, "Shallow Size");
            counters.put(INSTANCE_COUNT, "Instance Count");
            counters.put(DEEP_SIZE, "Deep Size");
            counters.put(GROWTH_FACTOR, "Growth Factor");
            counters.put(COLLECTION_SIZE, "Collection Size");
            counters.put(CUSTOM_AVERAGE, "");
            counters.put(CUSTOM_SUM, "");
            counters.put(AVERAGE_END_TO_END_LATENCY, "Average End to End Latency (ms)");
            counters.put(NUMBER_OF_SLOW_END_TO_END_MESSAGES, "Number of Slow End to End Messages");
            counters.put(END_TO_END_MESSAGES_RATE, "End to End Messages per Minute");
            counters.put(NORMAL_ART, "Normal Average Response Time (ms)");
            counters.put(CONTENT_LENGTH, "Average Request Size (bytes)");
            counters.put(TIME_SPENT_OWNING_RESOURCE, "Time Owning Resource");
            counters.put(TIME_SPENT_WAITING_FOR_RESOURCE, "Time Waiting For Resource");
            counters.put(TIME_SPENT_WAITING_FOR_THREAD_POOL, "Time Waiting for Thread Pool");
            counters.put(TIME_SPENT_RUNNING_ON_THREAD_POOL, "Time Running on Thread Pool");
        }

        public virtual BusinessTransactionType? getOverflowBTType()
        {
            // Null means no overflow BT type by default; getOverflowEntryPointType below follows
            // the same convention for the entry point type.
            return null;
        }

        public virtual String getOverflowEntryPointType()
        {
            return null;
        }

        public virtual bool shouldWatchLogFile()
        {
            // Defaults to true; a subclass overrides this to report that its log file should not
            // be watched.
            return true;
        }

        public virtual void setDiagSessionGUID(RequestSegmentData rsd, Snapshot snapshot)
        {
            // no-op
        }
    }
}
