/*
 * Removes SQL queries judged too small to report from nested maps, keyed first by tier and then by
 * metric path. For each inner map, the matching keys are first collected into a scratch list
 * supplied by the caller, and are removed in a second pass. createTempListForSmallQueries creates
 * that scratch list, sized to the largest inner map. The list is cleared and reused for every
 * tier.
 */
using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.services.snapshot.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    using LazyLogger = AlviRel.Log.LazyLogger;

    public class CurrentSegmentDataProcessorLanguageSpecific
    {
        /// <summary>
        /// Visits each tier in turn and delegates to the per-tier overload, passing the same
        /// scratch list each time.
        /// </summary>
        public static void removeSmallQueries(ITransactionSnapshotService snapshotService, ADMap<string, ADMap<string, SnapshotExitCall>> sqlQueriesMap, IList<string> tempListForSmallQueries)
        {
            foreach (var tier in sqlQueriesMap.Keys)
            {
                ADMap<string, SnapshotExitCall> queriesForTier = sqlQueriesMap.get(tier);
                removeSmallQueries(snapshotService, queriesForTier, tempListForSmallQueries);
            }
        }

        private static void removeSmallQueries(ITransactionSnapshotService snapshotService, ADMap<string, SnapshotExitCall> queriesForCompId, IList<string> tempListForSmallQueries)
        {
            // Cleared first, so keys collected for one tier are never removed from the next tier's
            // map. This happens even when the map is null or empty.
            tempListForSmallQueries.Clear();

            if (queriesForCompId == null || queriesForCompId.size() == 0)
            {
                return;
            }

            foreach (var metricPath in queriesForCompId.Keys)
            {
                var snapshotExitCall = queriesForCompId.get(metricPath);
                // CurrentSegmentDataProcessorHelper decides, per exit call, whether the query is
                // too small to keep.
                if (CurrentSegmentDataProcessorHelper.isQueryTooSmallToBother(snapshotService, snapshotExitCall))
                {
                    tempListForSmallQueries.Add(metricPath);
                }
            }

            // NOTE: we can't simply iterate on the keyset while removing, because of the possibility
            // of concurrent access by the DLA thread, which would result in
            // a ConcurrentModificationException.
            for (int i = 0; i < tempListForSmallQueries.Count; ++i)
            {
                queriesForCompId.remove(tempListForSmallQueries[i]);
            }
        }

        /// <summary>
        /// The capacity is the size of the largest inner map, so filling the list for any tier does
        /// not need to grow it. For example, tiers holding 3, 7 and 2 queries give a capacity of 7.
        /// A null outer map gives a capacity of 0.
        /// </summary>
        public static List<string> createTempListForSmallQueries(ADMap<string, ADMap<string, SnapshotExitCall>> queries)
        {
            int maxSize = 0;
            if (queries != null)
            {
                foreach (var tier in queries.Keys)
                {
                    int size = queries.get(tier).size();
                    if (size > maxSize)
                    {
                        maxSize = size;
                    }
                }
            }

            return new List<string>(maxSize);
        }
    }
}
