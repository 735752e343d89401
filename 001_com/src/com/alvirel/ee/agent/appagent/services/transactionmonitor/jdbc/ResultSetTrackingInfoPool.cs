/*
 * Keeps a bounded free list of ResultSetTrackingInfo objects for reuse. Checkout takes the most
 * recently returned one or allocates a new one. Checkin recycles and keeps an object only while
 * fewer than CAPACITY are held; otherwise the object is dropped.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc.cache;
using System.Collections.Generic;
using com.alvirel.ee.util.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc
{

	public class ResultSetTrackingInfoPool
	{
		/// <summary>
		/// Max number of ResultSetTrackingInfo objects stored in the free pool for reuse
		/// </summary>
		public static int CAPACITY = 10;
		private List<ResultSetTrackingInfo> pool = new List<ResultSetTrackingInfo>(4);

		public virtual ResultSetTrackingInfo checkoutResultSetTrackingInfo()
		{
			if (pool.Count > 0)
			{
				// Taking from the end removes the element without shifting the rest of the list.
				return CollectionHelper.removeAt(pool, pool.Count - 1);
			}
			else
			{
				return new ResultSetTrackingInfo();
			}
		}

		public virtual void checkinResultSetTrackingInfo(ResultSetTrackingInfo trackingInfo)
		{
			if (pool.Count < CAPACITY)
			{
				// Only objects that are kept get recycled; an object dropped when the pool is full
				// is not touched.
				trackingInfo.recycle();
				pool.Add(trackingInfo);
			}
		}
	}
}
