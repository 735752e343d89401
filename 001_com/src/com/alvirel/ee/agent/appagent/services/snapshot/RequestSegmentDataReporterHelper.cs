/*
 * Static helpers for snapshot data. Only compressTransactionSnapshotData changes anything: it
 * gives each exit call whose properties are null an empty property array. Every helper that
 * returns an int returns 0.
 */
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.collections.poolable;

namespace com.alvirel.ee.agent.appagent.services.snapshot
{
	public class RequestSegmentDataReporterHelper
	{
		internal static int compressTransactionSnapshotData(RequestSegmentData rsd)
		{
			SnapshotExitCall[] snapshotExitCalls = rsd.getSnapshotExitCalls();
			// One empty array is shared by all exit calls that lacked properties, so later readers
			// see an empty array instead of null.
			NameValuePair[] properties = new NameValuePair[0];
			foreach (SnapshotExitCall snapshotExitCall in snapshotExitCalls)
			{
				if (snapshotExitCall.getProperties() == null)
				{
					snapshotExitCall.setProperties(properties);
				}
			}
		return 0;
		}

		internal static int compressProcessCallGraphData(ProcessSnapshotData processSnapshotData)
		{
			return 0;
		}

		internal static void printCallGraph(string p, CallGraph callGraph, int p_2, long p_3)
		{
		}
		public static int compressProcessAllocationGraphData(ProcessSnapshotData processSnapshotData)
		{
			return 0;
		}
	}
}
