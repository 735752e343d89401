/*
 * CreateCache returns a new nv instance typed as ns, so each call gets its own cache.
 * TrackingEntry pairs a count with query text.
 */
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc.cache
{
	public class ResultSetTrackingCacheHelper
	{
		internal static ns<object, ResultSetTrackingInfo> CreateCache()
		{
			return new com.alvirel.ee.util.csspecific.collections.nv<object, ResultSetTrackingInfo>
			                                                 ();
		}

		internal sealed class TrackingEntry
		{
			internal int count;

			internal string query;

			internal TrackingEntry()
			{
			}
		}
	}
}
