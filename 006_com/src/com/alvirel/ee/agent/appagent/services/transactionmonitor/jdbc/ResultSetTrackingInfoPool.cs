/*
 * Reuses ResultSetTrackingInfo objects. Checkout hands out a pooled one when any are left and
 * otherwise makes a new one, while checkin recycles returned objects and keeps them up to
 * CAPACITY.
 */
using System.Collections.Generic;

using com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc.cache;
using com.alvirel.ee.util.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc
{
    public class ResultSetTrackingInfoPool
    {
        public static int CAPACITY = 10;

        private List<ResultSetTrackingInfo> availablePooledResultSetInfos;

        public ResultSetTrackingInfoPool()
        {
            availablePooledResultSetInfos = new List<ResultSetTrackingInfo>(CAPACITY);
        }

        public virtual ResultSetTrackingInfo checkoutResultSetTrackingInfo()
        {
            if (availablePooledResultSetInfos.Count > 0)
            {
                // Takes from the end of the list, so the most recently checked-in entry is reused
                // first and no elements shift.
                return CollectionUtil.removeAt(availablePooledResultSetInfos, availablePooledResultSetInfos.Count - 1);
            }
            return new ResultSetTrackingInfo();
        }

        public virtual void checkinResultSetTrackingInfo(ResultSetTrackingInfo trackingInfo)
        {
            // Once CAPACITY (10) objects are held, a returned object is neither recycled nor kept.
            if (availablePooledResultSetInfos.Count < CAPACITY)
            {
                trackingInfo.recycle();
                availablePooledResultSetInfos.Add(trackingInfo);
            }
        }
    }
}
