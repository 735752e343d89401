/*
 * Holds four long figures for one entry of a process snapshot, keyed by btID, as a plain
 * serializable bean whose setters do no checking.
 */
using System;
using AlviRel.Utils.Wrappers;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor
{
    public class ProcessSnapshotBTCalls : RalbevelSerializable, Serializable
    {
        private const long serialVersionUID = 1L;

        /// <summary>
        /// Each field is a long that defaults to 0, and the setters store any value, negatives
        /// included.
        /// </summary>
        private long btID;
        private long count;
        private long avgRespTime;
        private long totalTime;

        public virtual long getBtID()
        {
            return btID;
        }

        public virtual void setBtID(long btID)
        {
            this.btID = btID;
        }

        public virtual long getCount()
        {
            return count;
        }

        public virtual void setCount(long count)
        {
            this.count = count;
        }

        public virtual long getAvgRespTime()
        {
            return avgRespTime;
        }

        public virtual void setAvgRespTime(long avgRespTime)
        {
            this.avgRespTime = avgRespTime;
        }

        public virtual long getTotalTime()
        {
            return totalTime;
        }

        public virtual void setTotalTime(long totalTime)
        {
            this.totalTime = totalTime;
        }
    }
}
