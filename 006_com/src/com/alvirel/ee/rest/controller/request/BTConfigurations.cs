/*
 * Pairs a timestamp with an ADMap from nullable long ids to BTConfiguration entries, and gives the
 * pair value equality. Equals and GetHashCode both use the timestamp and the map, and canEqual
 * lets a subclass refuse equality with this class.
 */
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.rest.controller.request
{
    using RalbevelSerializable = com.alvirel.ee.controller.api.dto.RalbevelSerializable;

    public class BTConfigurations : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
    {
        private const long serialVersionUID = 1L;
        private long timestamp;
        private ADMap<long?, BTConfiguration> configs;

        public BTConfigurations(long timestamp, ADMap<long?, BTConfiguration> configs)
        {
            this.timestamp = timestamp;
            this.configs = configs;
        }

        public virtual long getTimestamp()
        {
            return this.timestamp;
        }

        public virtual void setTimestamp(long timestamp)
        {
            this.timestamp = timestamp;
        }

        public virtual ADMap<long?, BTConfiguration> getConfigurations()
        {
            return this.configs;
        }

        /// <summary>
        /// Writes the same configs field that getConfigurations reads.
        /// </summary>
        public virtual void setBtIdVsSLA(ADMap<long?, BTConfiguration> configs)
        {
            this.configs = configs;
        }

        public override string ToString()
        {
            return "\nBTSlaConfiguration[\ntimestamp=" + this.timestamp + "\n, btIdVsConfig=" + this.configs + "\n]";
        }

        public override bool Equals(object obj)
        {
            if (obj == (object)this)
            {
                return true;
            }

            if (!(obj is BTConfigurations))
            {
                return false;
            }

            BTConfigurations other = (BTConfigurations)obj;
            // Asking the other object's canEqual keeps equality symmetric when a subclass
            // overrides canEqual to accept only its own type.
            if (!other.canEqual(this))
            {
                return false;
            }

            if (this.getTimestamp() != other.getTimestamp())
            {
                return false;
            }

            // Two null maps count as equal; otherwise the map's own Equals decides.
            if (this.configs == null)
            {
                if (other.configs != null)
                {
                    return false;
                }
            }
            else if (!this.configs.Equals(other.configs))
            {
                return false;
            }

            return true;
        }

        protected internal virtual bool canEqual(object other)
        {
            return other is BTConfigurations;
        }

        public override int GetHashCode()
        {
            // The unsigned shift folds the high 32 bits into the low ones. Timestamp 1 gives 59 +
            // 1 = 60, and with a null map the result is 60 * 59 + 43 = 3583. Timestamp -1 folds to
            // 0, which gives 59 before the map part.
            int result = 59 + (int)((long)((ulong)this.timestamp >> 32) ^ this.timestamp);
            return result * 59 + (this.configs == null ? 43 : this.configs.GetHashCode());
        }
    }
}
