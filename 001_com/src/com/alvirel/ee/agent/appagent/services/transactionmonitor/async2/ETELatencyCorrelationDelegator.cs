/*
 * Links async2 transaction configurations to business transactions and keeps one end-to-end
 * latency timestamp per request. init builds the rule applier and applies the current configs
 * through serviceConfigChanged, which is a no-op until init has run; stop applies null to remove
 * the bindings. Config lookups go from BT id to the BT's async2 config ids, then to configs
 * through the rule applier. A BT is looked up in the registry first, then in a bounded cache
 * filled by a linear scan. The first timestamp stored schedules this object as a periodic task on
 * the global scheduler; run purges old or reported timestamps and reschedules itself when the scan
 * interval property changes.
 */
using System;
using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.kernel.spi.data;
using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.configuration.impl;
using com.alvirel.ee.agent.util.bounded.collections;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.rest.controller.request;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.collections.bounded;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.util.spi;
using AlviRel.Log;
using ETELatencyTimestamp = com.alvirel.ee.agent.appagent.services.transactionmonitor.@async.correlation.ETELatencyTimestamp;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.@async2
{
    /// <summary>
    /// This class is responsible for processing async2 related configuration and Agent rules
    /// </summary>
    public class ETELatencyCorrelationDelegator : IAgentRunnable
    {
        private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.ETELatencyCorrelationDelegator");
        /// <summary>
        /// Volatile because the task thread, config callbacks and request threads read these fields
        /// without a lock.
        /// </summary>
        private volatile IBCIEngineService bciEngine;
        /// <summary>
        /// Guards the double-checked scheduling in scheduleForAsyncTimestampRetentionScan; run
        /// resets it under the same lock before rescheduling.
        /// </summary>
        private volatile bool isScheduled;
        private volatile IAgentScheduledExecutorService schedulerManager;
        private volatile IAgentScheduledFuture future;
        ETELatencyCorrelationRuleApplier ruleApplier;
        private IConfigurationChannel configChannel;

        private ETELatencyCorrelationProperty eteLatencyCorrelationProperty;

        /// <summary>
        /// Caches BTs that lookup by id missed but the full scan found, bounded at 2500 entries
        /// with the warn policy.
        /// </summary>
        private BoundedConcurrentHashMap<long?, AgentBusinessTransaction> foundTransactions = new BoundedConcurrentHashMap<long?, AgentBusinessTransaction>(2500,
                BoundsPolicy.WARN_IF_BOUND_EXCEEDED, "TransactionMonitoringService", "ETELatencyCorrelationDelegator-foundTransactions-limit");

        /// <summary>
        /// Keyed by request GUID, so every thread of one request shares the same timestamp; bounded
        /// at 500 entries.
        /// </summary>
        private readonly BoundedConcurrentHashMap<string, ETELatencyTimestamp> btidVsTimestampMap = new BoundedConcurrentHashMap<string, ETELatencyTimestamp>(500, BoundsPolicy.SILENT_FAIL_BOUND_EXCEEDED, "TransactionMonitoringService", "ETELatencyCorrelationDelegator-btidVsTimestampMap-limit");
        /// <summary>
        /// Holds the interval the current schedule was built with; run compares it with the live
        /// property to detect a change.
        /// </summary>
        private readonly IAgentAtomicLong scanFrequency = new AgentAtomicLongImpl();
        
        public ETELatencyCorrelationDelegator(IConfigurationChannel configChannel, ETELatencyCorrelationProperty eteLatencyCorrelationProperty)
        {
            this.configChannel = configChannel;
            this.eteLatencyCorrelationProperty = eteLatencyCorrelationProperty;
        }

        public virtual void init(IServiceConfig serviceConfig, IConfigManager configManager, IBCIEngineService bciEngine)
        {
            ruleApplier = new ETELatencyCorrelationRuleApplier();
            this.bciEngine = bciEngine;

            // create or clear async2 bts
            AsyncTransactionConfigs configs = TransactionMonitoringService.getTransactionMonitor().getAsyncTransactionConfigs();
            if (configs != null)
            {
                serviceConfigChanged(configs);
            }
        }

        public virtual void stop()
        {
            if (bciEngine != null)
            {
                // Remove the bindings for async transaction configs
                ruleApplier.applyRulesFromConfig(null, bciEngine);
                bciEngine = null;
            }
        }

        /// <summary>
        /// Get the configuration for the input id of the async config.
        /// </summary>
        /// <param name="id"> the id of async config</param>
        /// <returns> an async config </returns>
        public virtual AsyncTransactionConfig getConfigForID(long id)
        {
            return ruleApplier.getConfigForID(id);
        }

        /// <summary>
        /// return the async related configurations for an asyc bt.
        /// </summary>
        /// <param name="btid"> the id of the bt</param>
        /// <returns> a list of async related configurations for the bt.</returns>
        public virtual ADHashSet<AsyncTransactionConfig> getAsyncTransactionConfigsForBT(long btid)
        {
            // Returns null, not an empty set, when the BT is unknown or has no async2 config ids.
            // Ids without a config are skipped, so ids {7, 9} with only 7 known give a set of one,
            // and an id list with no known configs gives an empty set.
            ADHashSet<AsyncTransactionConfig> configs = null;
            var btRule = this.getBusinessTransactionForId(btid);
            if (btRule != null)
            {
                long[] configids = btRule.getAsync2ConfigIds();
                if (configids?.Length > 0)
                {
                    configs = new ADHashSet<AsyncTransactionConfig>(configids.Length);
                    foreach (var id in configids)
                    {
                        AsyncTransactionConfig config = this.getConfigForID(id);
                        if (config != null)
                        {
                            configs.add(config);
                        }
                    }
                }
            }
            return configs;
        }

        private AgentBusinessTransaction getBusinessTransactionForId(long btid)
        {
            // Tries three sources in order: the registry by id, the found-transactions cache, then
            // a scan of every BT in the registry. With no registry manager the result is null.
            AgentBusinessTransaction storedBt = null;
            var mgr = TransactionMonitoringService.getTransactionMonitor().getTransactionRegistry();
            if (mgr != null)
            {
                storedBt = mgr.getBusinessTransactionForID((long?)btid);
                if (storedBt == null)
                {
                    storedBt = foundTransactions.get(Convert.ToInt64(btid));
                    if (storedBt == null)
                    {
                        foreach (var bt in mgr.getAllBusinessTransactions())
                        {
                            if (bt.getId() == btid)
                            {
                                storedBt = bt;
                                // putIfAbsent lets racing threads agree on one entry: a thread
                                // that finds an entry already stored uses that one instead of its
                                // own match.
                                AgentBusinessTransaction alreadyPut = foundTransactions.putIfAbsent(Convert.ToInt64(btid), bt);
                                if (alreadyPut != null)
                                {
                                    storedBt = alreadyPut;
                                }

                                break;
                            }
                        }
                    }
                }
            }

            return storedBt;
        }

        /// <summary>
        /// Returns true if the btId is associated with a ASync 2 transaction.
        /// </summary>
        /// <param name="ctc"> current transaction context, which has a valid transaction in it</param>
        /// <returns> flag to ssown if the butryy is an async2 tranaction</returns>
        public virtual bool isDefinedAsAsync2Transaction(ICurrentTransactionContext ctc)
        {
            bool isAsync2 = false;
            if (ctc != null)
            {
                // A null context is treated as not async2; otherwise the context must hold a
                // transaction, whose id is then checked.
                isAsync2 = this.isDefinedAsAsync2Transaction(ctc.getTransaction().getId());
            }
            return isAsync2;
        }

        /// <summary>
        /// Returns true if the btId is associated with a Async 2 transaction.
        /// </summary>
        /// <param name="btId"> bt id</param>
        /// <returns> flag to ssown if the butryy is an async2 tranaction</returns>
        public virtual bool isDefinedAsAsync2Transaction(long btId)
        {
            ADHashSet<AsyncTransactionConfig> asyncTransactionConfig = this.getAsyncTransactionConfigsForBT(btId);
            // The config set can be non-null yet empty when none of the BT's config ids resolve,
            // so the count is checked as well.
            return asyncTransactionConfig != null && asyncTransactionConfig?.Count > 0;
        }

        public virtual void serviceConfigChanged(AsyncTransactionConfigs asyncTransactionConfigs)
        {
            // Calls that arrive before init builds the rule applier are ignored; init applies the
            // configs that are current at that time.
            if (ruleApplier == null)
            {
                return;
            }

            ICollection<AsyncTransactionConfig> configs = asyncTransactionConfigs.getAsyncTransactionConfigs();

            ruleApplier.applyRulesFromConfig(configs, bciEngine);
        }

        public virtual ETELatencyTimestamp createETELatencyTimestamp(ICurrentTransactionContext ctc)
        {
            string btid = ctc.getRequestGUID();

            ETELatencyTimestamp timestamp = btidVsTimestampMap.get(btid);

            if (timestamp == null)
            {
                // Both begin timestamps come from the first context seen for this request GUID;
                // later contexts of the same request reuse this object.
                timestamp = new ETELatencyTimestamp(ctc.getNodeBeginTimestamp(), ctc.getSkewAdjustedBeginTimestamp(), configChannel);
                // When two threads race, the loser takes the winner's object, and only the thread
                // that inserted schedules the scan and logs.
                ETELatencyTimestamp existing = btidVsTimestampMap.putIfAbsent(btid, timestamp);
                if (existing != null)
                {
                    timestamp = existing;
                }
                else
                {
                    scheduleForAsyncTimestampRetentionScan();
                    if (logger.IsDebugEnabled)
                    {

                        logger.Debug($"Created new ETELatencyTimestamp with time {timestamp.getBeginOnNodeTimestamp()}");
                    }
                }
            }

            return timestamp;
        }

        private void scheduleForAsyncTimestampRetentionScan()
        {
            // Double-checked locking: the volatile flag skips the lock once a schedule exists, and
            // the check inside the lock lets only one thread schedule.
            if (!isScheduled)
            {
                lock (this)
                {
                    if (!isScheduled)
                    {
                        getSchedulerManager();
                        // The current property value serves as both the initial delay and the
                        // period, in seconds; with the default of 60 the first scan runs 60 s
                        // after the first timestamp is stored and then every 60 s.
                        scanFrequency.set(eteLatencyCorrelationProperty.getEteLatencyTimestampScanRetentionIntervalInSeconds());

                        future = schedulerManager.scheduleAtFixedRate(this, scanFrequency.get(), scanFrequency.get(), AgentTimeUnit.SECONDS);
                        isScheduled = true;
                    }
                }
            }
        }

        private IAgentScheduledExecutorService getSchedulerManager()
        {
            if (schedulerManager == null)
            {
                schedulerManager = AgentSchedulerManager.getAgentGlobalScheduler();
            }
            return schedulerManager;
        }

        /// <summary>
        /// Scan through the map to find any Timestamp object whose time has elapsed.
        /// </summary>
        public virtual void run()
        {
            // The retention is given in seconds and turned into milliseconds to match the elapsed
            // time; the default of 300 gives 300000 ms.
            long maxEteLatencyTimestampRetention = eteLatencyCorrelationProperty.getMaxEteLatencyTimestampRetentionInSeconds() * 1000;
            foreach (string btId in btidVsTimestampMap.getAllKeys())
            {
                ETELatencyTimestamp timestamp = btidVsTimestampMap.get(btId);
                long timeTakenSoFar = timestamp.getSkewAdjustedTimeTaken(ClockUtils.getCurrentTime());
                // An entry is purged when it is at least as old as the retention or when its
                // metric has already been reported.
                if (timeTakenSoFar >= maxEteLatencyTimestampRetention || timestamp.isMetricHasBeenReported())
                {
                    if (logger.IsDebugEnabled)
                    {
                        logger.Debug($"{timestamp} is being purged as it was created {Convert.ToInt64(timeTakenSoFar):D} milli-seconds ago");
                    }
                    btidVsTimestampMap.remove(btId);
                }

            }

            if (logger.IsDebugEnabled)
            {
                logger.Debug($"{Convert.ToInt32(btidVsTimestampMap.Count):D} Async2Timestamp objects now being maintained");
            }

            // A changed interval property takes effect here: the current schedule is cancelled and
            // a new one is built from the new value. The nested lock in the scheduling method
            // re-enters the monitor this thread already holds.
            if (scanFrequency.get() != eteLatencyCorrelationProperty.getEteLatencyTimestampScanRetentionIntervalInSeconds())
            {
                lock (this)
                {
                    future.cancel(false);
                    isScheduled = false;
                    scheduleForAsyncTimestampRetentionScan();
                }
            }
        }

        /// <summary>
        /// Only timestamps created after this call get the new channel; existing entries keep the
        /// one they were built with.
        /// </summary>
        public virtual void setConfigChannel(IConfigurationChannel configChannel)
        {
            this.configChannel = configChannel;
        }
    }
}
