/*
 * Holds the top-K table for one exit call name and turns it into DTOs for reporting. The
 * PriorityMap uses Entry.avgTimeComparator to choose evictions. getTopKByTime copies the entries,
 * sorts them by descending average time and converts at most ten. constructDTO fills a
 * TopSummaryStatsItem from an entry's totals and decodes the target key into an application,
 * federated application, unresolved backend or component identifier.
 */
using System;
using System.Collections.Generic;

using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.metrics;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;


namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.topk.datastructures
{
    public class SummaryStats
    {
        internal PriorityMap topKTimeMap;

        public virtual PriorityMap getTopKTimeMap()
        {
            return topKTimeMap;
        }

        public SummaryStats()
        {
 		topKTimeMap = new PriorityMap(Entry.avgTimeComparator);
        }


        /// <summary>
        /// Example: with 25 entries, only the ten with the highest averages are returned; with 3
        /// entries, all three are. startTime is copied into every item.
        /// </summary>
        public virtual ICollection<TopSummaryStatsItem> getTopKByTime(long startTime)
        {
            Entry[] objs = topKTimeMap.getEntries();
            CollectionHelper.sort(objs, new SSTimeComparator());
            int size = ((topKTimeMap.pmSize() < 10) ? topKTimeMap.pmSize() : 10);
            ICollection<TopSummaryStatsItem> ret = new List<TopSummaryStatsItem>(size);
            for (int i = 0; i < size; i++)
            {
                Entry entry = objs[i];
                TopSummaryStatsItem a = this.constructDTO(entry, startTime);
                ret.Add(a);
            }
            return ret;
        }

        private TopSummaryStatsItem constructDTO(Entry entry, long startTime)
        {
            TopSummaryStatsItem dto = new TopSummaryStatsItem();
            dto.setDetailString(entry.getDetail());
            dto.setType(entry.exitCallName);
            dto.setRollupType(0);
            dto.setStartTime(startTime);
            dto.setMaxTime(entry.getMaxTime());
            dto.setMinTime(entry.getMinTime());
            dto.setTotalTime(entry.getTimeTaken());
            dto.setCount(entry.getCount());
            String toKey = entry.getToComponentId();
            String toKeyString = toKey;
            TransactionFlowItemIdentifier toKeyIdentifier;
            // For application keys, the prefix and one following character are skipped, so a key
            // such as App_42 yields application id 42. A non-numeric remainder makes
            // Convert.ToInt64 throw FormatException.
            if (toKey.StartsWith("App"))
            {
                long l = Convert.ToInt64(toKey.Substring("App".Length + 1));
                toKeyIdentifier = new TransactionFlowItemIdentifier(
                        new EntityDefinition(EntityType.APPLICATION, l));
            }   
            else if (toKey.StartsWith("ExApp"))
            {
                // A key starting with ExApp does not start with App, so it reaches this branch.
                // Its id is parsed the same way, after skipping the prefix and one character.
                long l = Convert.ToInt64(toKey.Substring("ExApp".Length + 1));
                toKeyIdentifier = new TransactionFlowItemIdentifier(
                        new EntityDefinition(EntityType.FEDERATED_APPLICATION, l));
            }
            else
            {
                toKeyIdentifier = new TransactionFlowItemIdentifier();
                {
                    // A key starting with a brace is an unresolved backend call. Its numeric id is
                    // extracted by parseBackendCallID, and the identifier is marked as not a
                    // component identifier.
                    if (toKey.StartsWith("{"))
                    {
                        toKeyString = UnresolvedComponentUtil.parseBackendCallID(toKey);
                        long l = Convert.ToInt64(toKeyString);
                        toKeyIdentifier.setUnresolvedBackendCallId(l);
                        toKeyIdentifier.setComponentIdentifier(false);
                    }   
                    else
                    {
                        // Any other key must be a plain number, which is taken as the component
                        // id.
                        long l = Convert.ToInt64(toKeyString);
                        toKeyIdentifier.setComponentId(l);
                        toKeyIdentifier.setComponentIdentifier(true);
                    }
                }
            }
            dto.setToIdentifier(toKeyIdentifier);
            // The source component id is read from TransactionMonitoringService.getComponentID
            // each time a DTO is built.
            dto.setFromComponentId(TransactionMonitoringService.getComponentID());
            // When the entry has no snapshot ids, an empty array is sent rather than null.
            if (entry.getSnapshotGuids().Count > 0)
            {
                String[] snaps = new String[entry.getSnapshotGuids().Count];
                CollectionHelper.collectionToArray<String>(entry.getSnapshotGuids(), snaps);
                dto.setSnapshotIds(snaps);
            }
            else
            {
                dto.setSnapshotIds(new String[0]);
            }
            return dto;
        }

    /// <summary>
    /// Orders entries by descending average time. Compare returns 1 when o1's average is smaller,
    /// so averages 5 and 9 sort as 9 then 5, and equal averages compare as equal.
    /// </summary>
    internal class SSTimeComparator: IComparer<Entry>
    {
        public virtual int Compare(Entry o1, Entry o2)
        {
            int t1 = o1.getAverageTime();
            int t2 = o2.getAverageTime();
            return (t1 < t2) ? 1 : ((t1 == t2) ? 0 : -1);
        }
    }
    }
}
