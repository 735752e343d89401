/*
 * Returns a new, empty ADHashMap keyed by object, which holds the result-set tracking info.
 */
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc.cache
{
	public class ResultSetTrackingCacheHelper
	{
		internal static ADMap<object, ResultSetTrackingInfo> createIdentityHashMap()
		{
			return new ADHashMap<object, ResultSetTrackingInfo>();
		}
	}
}
