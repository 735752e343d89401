/*
 * Aggregates exit-call timing samples into one top-K table per exit call name. process looks up,
 * or lazily creates, the SummaryStats for the exit call name and feeds the sample into its
 * PriorityMap. That map is keyed by target component and detail, and once it holds 100 entries a
 * new key evicts the heap root. getAndReset hands the collected map to the caller and installs a
 * new one, so samples processed after the swap land in the new map.
 */
using AlviRel.Common;
using AlviRel.Log;
using System;
using System.Collections.Concurrent;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.topk.datastructures;
using com.alvirel.ee.agent.configuration.spi;
using com.alvirel.ee.agent.util.bounded.collections;
using com.alvirel.ee.agent.util.scrub;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.collections.poolable;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.spi;
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.topk
{
    public class TopKAlgorithm: ITopKAlgorithm
    {

        /// <summary>
        /// The cap applies to each exit call name separately. Once a PriorityMap holds this many
        /// entries, a new key displaces an existing one instead of growing the map.
        /// </summary>
        const int MAX_SIZE_OF_TIME_MAP = 100;
        private static readonly ILogger logger = new LazyLogger("com.alvirel.topk.TopKAlgorithm");
        private readonly PoolableEntryFactory<String, SummaryStats> entryFactory = new PoolableEntryFactory<String, SummaryStats>(
             1000);
            // exit-call-name --> stats
        private ADMap<String, SummaryStats> summaryStatsMap;
        public TopKAlgorithm()
        {
           // The first map is a BoundedPoolingHashMap sized by the number of transaction entry
           // point types and tagged with the service and limit names shown. getAndReset later
           // replaces it with an ADHashMap.
           summaryStatsMap =  new BoundedPoolingHashMap<String, SummaryStats>(entryFactory,
                        TransactionEntryPointTypeHelper.getNumberOfTransactionEntryPointTypes(),
                        "TransactionMonitoringService",
                        "TopKAlgorithm-summaryStatsMap-limit");
        }

        public virtual void process(String toComponentId, String exitCallName, String snapshotGuid, int count,
                int timeTaken, int maxTimeTaken, int minTimeTaken, String detail)
        {
            PriorityMap pm = getSummaryStats(exitCallName).getTopKTimeMap();
            processMap(pm, MAX_SIZE_OF_TIME_MAP, toComponentId, exitCallName, snapshotGuid, count, timeTaken, maxTimeTaken, minTimeTaken, detail);
        }

        private void processMap(PriorityMap pm, int MAX_SIZE, String toComponentId, String exitCallName, String snapshotGuid, int count,
                int timeTaken, int maxTimeTaken, int minTimeTaken, String detail)
        {
            // The check avoids building the interpolated message when debug output is off.
            if (logger.IsDebugEnabled)
            {
                logger.Debug($"Processing[toComponentId={toComponentId}, exitCallName={exitCallName}, snapshotGuid={snapshotGuid}, count={count}, timeTaken={timeTaken}, maxTimeTaken={maxTimeTaken}, minTimeTaken={minTimeTaken}, detail={detail}]");
            }
            // Example: with MAX_SIZE 100 and 100 entries present, a sample for a key already in
            // the map only updates that entry. A new key first evicts the heap root, so the size
            // stays at 100. Below 100, a new key simply grows the map.
            if (pm.pmSize() >= MAX_SIZE)
            {
                pm.updateIfExistsOrEvictAndPut(toComponentId, detail, snapshotGuid, exitCallName, count, timeTaken, maxTimeTaken, minTimeTaken);
            }
            else
            {
                pm.updateIfExistsOrPut(toComponentId, detail, snapshotGuid, exitCallName, count, timeTaken, maxTimeTaken, minTimeTaken);
            }
        }

        /// <summary>
        /// Creates and stores a SummaryStats the first time an exit call name is seen, so later
        /// samples for that name accumulate in the same instance until the next getAndReset.
        /// </summary>
        private SummaryStats getSummaryStats(String exitCallName)
        {
            SummaryStats stats = summaryStatsMap.get(exitCallName);
            if (stats == null)
            {
                stats = new SummaryStats();
                summaryStatsMap.put(exitCallName, stats);
            }
            return stats;
        }

        /// <summary>
        /// Swaps the map rather than clearing it, so the returned map and its SummaryStats belong
        /// to the caller and process no longer writes to them.
        /// </summary>
        public virtual ADMap<String, SummaryStats> getAndReset()
        {
            var collectedStats = summaryStatsMap;
            summaryStatsMap = new ADHashMap<String, SummaryStats>();
            return collectedStats;
        }
    }
}
