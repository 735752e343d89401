/*
 * Serializable holder that pairs a timestamp with a collection of info point gatherer configs,
 * with the collection kept by reference. Equals, GetHashCode and ToString all cover both fields
 * and handle a null collection explicitly.
 */
using System;
using System.Collections.Generic;
using com.alvirel.ee.controller.api.dto;

namespace com.alvirel.ee.rest.controller.request
{
    public class InfoPointGathererConfigs : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
    {
        private const long serialVersionUID = 1L;
        private long timestamp;
        private ICollection<InfoPointGathererConfig> infoPointGathererConfigs;
        public InfoPointGathererConfigs()
        {
        }

        /// <summary>
        /// No copying is done: the caller's collection becomes this object's state.
        /// </summary>
        public InfoPointGathererConfigs(long timestamp, ICollection<InfoPointGathererConfig> infoPointGathererConfigs)
        {
            this.timestamp = timestamp;
            this.infoPointGathererConfigs = infoPointGathererConfigs;
        }

        public virtual long getTimestamp()
        {
            return this.timestamp;
        }

        public virtual void setTimestamp(long timestamp)
        {
            this.timestamp = timestamp;
        }

        public virtual ICollection<InfoPointGathererConfig> getInfoPointGathererConfigs()
        {
            return this.infoPointGathererConfigs;
        }

        public virtual void setInfoPointGathererConfigs(ICollection<InfoPointGathererConfig> infoPointGathererConfigs)
        {
            this.infoPointGathererConfigs = infoPointGathererConfigs;
        }

        public override string ToString()
        {
            // A null collection leaves the value after "infoPointGathererConfigs=" empty.
            return "InfoPointGathererConfigs{" + "timestamp=" + this.timestamp + ", infoPointGathererConfigs=" + ((infoPointGathererConfigs == null) ? null : infoPointGathererConfigs.ToString()) + '}';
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
            InfoPointGathererConfigs that = ((InfoPointGathererConfigs)o);
            if (timestamp != that.timestamp)
            {
                return false;
            }
            // Two null collections compare equal; otherwise the collection's own Equals decides.
            return infoPointGathererConfigs != null ? infoPointGathererConfigs.Equals(that.infoPointGathererConfigs) : that.infoPointGathererConfigs == null;
        }

        public override int GetHashCode()
        {
            // XORs the two 32-bit halves of the timestamp, then truncates to int. Example: -1 (all
            // bits set) XOR 0xFFFFFFFF gives 0xFFFFFFFF_00000000, which truncates to 0.
            int result = (int)(timestamp ^ (long)((ulong)timestamp >> 32));
            // Combined as 31 * result plus the collection hash, using 0 for null.
            result = 31 * result + (infoPointGathererConfigs != null ? infoPointGathererConfigs.GetHashCode() : 0);
            return result;
        }
    }
}
