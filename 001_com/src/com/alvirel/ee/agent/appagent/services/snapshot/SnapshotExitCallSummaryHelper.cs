/*
 * Sorts exit-call lists by time taken, longest first, through SnapshotExitCallComparer, and tests
 * whether a flat or nested map is a PoolingHashMap.
 */
using System.Collections.Generic;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.collections.poolable;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.snapshot
{
	internal class SnapshotExitCallSummaryHelper
	{

		internal static void sortSnapshotExitCalls(List<SnapshotExitCall> callList)
        {
			IComparer<SnapshotExitCall> snapshotExitCallComparer = new SnapshotExitCallComparer();
			// List.Sort is not stable, so calls with equal times may end up in any relative order.
			callList.Sort(snapshotExitCallComparer);
		}

		internal static bool isPoolingHashMap(ADMap<string, SnapshotExitCall> queriesMap)
        {
			return queriesMap is PoolingHashMap<string , SnapshotExitCall>;
		}
		internal static bool isPoolingHashMapNested(ADMap<string, ADMap<string, SnapshotExitCall>> queriesMap)
        {
			return queriesMap is PoolingHashMap<string, ADMap<string, SnapshotExitCall>>;
		}

	}
}
