/*
 * Serializable holder that pairs a timestamp with a collection of data gatherer configs, with the
 * collection held by reference. Equals, GetHashCode and ToString cover both fields, and a null
 * collection counts as equal only to null.
 */
using System;
using System.Collections.Generic;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;

namespace com.alvirel.ee.rest.controller.request
{
    public class DataGathererConfigs : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
    {

        private const long serialVersionUID = 1L;
        private long timestamp;
        private ICollection<ADataGathererConfig> dataGathererConfigs;
        public DataGathererConfigs()
        {
        }

        /// <summary>
        /// Stores the caller's collection reference as given, so later changes to it show through
        /// getDataGathererConfigs.
        /// </summary>
        public DataGathererConfigs(long timestamp, ICollection<ADataGathererConfig> dataGathererConfigs)
        {
            this.timestamp = timestamp;
            this.dataGathererConfigs = dataGathererConfigs;
        }

        public virtual long getTimestamp()
        {
            return this.timestamp;
        }

        public virtual void setTimestamp(long timestamp)
        {
            this.timestamp = timestamp;
        }

        public virtual ICollection<ADataGathererConfig> getDataGathererConfigs()
        {
            return this.dataGathererConfigs;
        }

        public virtual void setDataGathererConfigs(ICollection<ADataGathererConfig> dataGathererConfigs)
        {
            this.dataGathererConfigs = dataGathererConfigs;
        }

        public override bool Equals(object o)
        {
            if (this == o)
            {
                return true;
            }
            if (o == null || this.GetType() != o.GetType())
            {
                return false;
            }
            DataGathererConfigs that = ((DataGathererConfigs)o);
            if (timestamp != that.timestamp)
            {
                return false;
            }
            // Null-safe: the collections match when both are null; otherwise the collection's own
            // Equals decides.
            return dataGathererConfigs != null ? dataGathererConfigs.Equals(that.dataGathererConfigs) : that.dataGathererConfigs == null;
        }

        public override int GetHashCode()
        {
            // XORs the high and low 32-bit halves of the timestamp. For example, 0x2_0000_0005 XOR
            // 0x2 gives 0x2_0000_0007, which is 7 as an int. The result is then combined as 31 *
            // result plus the collection hash, using 0 for null.
            int result = (int)(timestamp ^ (long)((ulong)timestamp >> 32));
            result = 31 * result + (dataGathererConfigs != null ? dataGathererConfigs.GetHashCode() : 0);
            return result;
        }

        public override string ToString()
        {
            // A null collection prints nothing after "dataGathererConfigs=".
            return "DataGathererConfigs{" + "timestamp=" + this.timestamp + ", dataGathererConfigs=" + ((dataGathererConfigs == null) ? null : dataGathererConfigs.ToString()) + '}';
        }
    }
}
