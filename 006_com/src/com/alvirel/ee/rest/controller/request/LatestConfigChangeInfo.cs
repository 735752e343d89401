/*
 * Generic serializable holder that pairs a timestamp with a single configuration value of any type
 * T, offering only accessors and ToString.
 */
using System;
using com.alvirel.ee.controller.api.dto;

namespace com.alvirel.ee.rest.controller.request
{
    public class LatestConfigChangeInfo<T> : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
    {

        private const long serialVersionUID = 1L;
        private long timestamp;
        private T configObjects;

        /// <summary>
        /// No parameterless constructor is declared, so every instance is created with both values
        /// supplied.
        /// </summary>
        public LatestConfigChangeInfo(long timestamp, T configObjects)
        {
            this.timestamp = timestamp;
            this.configObjects = configObjects;
        }

        public virtual long getTimestamp()
        {
            return this.timestamp;
        }

        public virtual void setTimestamp(long timestamp)
        {
            this.timestamp = timestamp;
        }

        public virtual T getConfigObjects()
        {
            return this.configObjects;
        }

        public virtual void setConfigObjects(T configObjects)
        {
            this.configObjects = configObjects;
        }

        public override string ToString()
        {
            // For a value type T the null test is always false and ToString is called directly; a
            // null reference prints nothing after "configObjects=".
            return "LatestConfigChangeInfo{" + "timestamp=" + this.timestamp + ", configObjects=" + ((configObjects == null) ? null : configObjects.ToString()) + '}';
        }
    }
}
