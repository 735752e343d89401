/*
 * CreateQueryMaps returns null, so callers must null-check before use, and ClearQueryMaps does
 * nothing with its argument. QueryInfo and QueryTiming are field bags for query text, the
 * normalized form, the database, properties and start and end times.
 */
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc
{
	public class SqlQueryMapsHolderHelper
	{
		internal static ns<string, ns<string, SnapshotExitCall>> CreateQueryMaps()
		{
			return null;
		}

		internal static void ClearQueryMaps(ns<string, ns<string, SnapshotExitCall>> queryMaps)
		{
		}

		internal sealed class QueryInfo
		{
			internal string query;

			internal string normalizedQuery;

			internal string database;

			internal NameValuePair[] properties;

			internal QueryInfo()
			{
			}
		}

		internal sealed class QueryTiming
		{
			internal long startTime;

			internal long endTime;

			/// <summary>
			/// Defaults to false until set, like the two long fields, which default to zero.
			/// </summary>
			internal bool completed;

			internal QueryTiming()
			{
			}
		}
	}
}
