/*
 * Holds a timestamp and a collection of async transaction configurations. deepCopy produces a copy
 * whose elements are new objects made from the originals.
 */
using System.Collections.Generic;
using com.alvirel.ee.controller.api.dto;

namespace com.alvirel.ee.rest.controller.request
{
    using AsyncTransactionConfig = com.alvirel.ee.controller.api.dto.AsyncTransactionConfig;
    using RalbevelSerializable = com.alvirel.ee.controller.api.dto.RalbevelSerializable;

    public class AsyncTransactionConfigs : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
    {
        private const long serialVersionUID = 1L;
        private long timestamp;
        /// <summary>
        /// Starts as null; no collection exists until setAsyncTransactionConfigs is called.
        /// </summary>
        private ICollection<AsyncTransactionConfig> asyncTransactionConfigs;

        public AsyncTransactionConfigs()
        {
        }

        public virtual ICollection<AsyncTransactionConfig> getAsyncTransactionConfigs()
        {
            return this.asyncTransactionConfigs;
        }

        public virtual void setAsyncTransactionConfigs(ICollection<AsyncTransactionConfig> asyncTransactionConfigs)
        {
            this.asyncTransactionConfigs = asyncTransactionConfigs;
        }

        public virtual long getTimestamp()
        {
            return this.timestamp;
        }

        public virtual void setTimestamp(long timestamp)
        {
            this.timestamp = timestamp;
        }

        public virtual AsyncTransactionConfigs deepCopy()
        {
            AsyncTransactionConfigs copy = new AsyncTransactionConfigs();
            copy.setTimestamp(this.timestamp);
            // A null or empty source leaves the copy's collection null, so an empty list does not
            // survive a copy: copying a holder with zero configs yields null, not an empty list.
            if (this.asyncTransactionConfigs != null && this.asyncTransactionConfigs.Count > 0)
            {
                List<AsyncTransactionConfig> configListCopy = new List<AsyncTransactionConfig>();
                foreach (AsyncTransactionConfig atc in this.asyncTransactionConfigs)
                {
                    // Each element is replaced by the result of its own deepCopy rather than
                    // shared by reference from the source list.
                    configListCopy.Add(atc.deepCopy());
                }
                copy.setAsyncTransactionConfigs(configListCopy);
            }
            return copy;
        }
    }
}
