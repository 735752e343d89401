/*
 * Serializable holder that groups a timestamp, one MemoryConfiguration and an array of
 * InstanceTrackerConfiguration entries. It offers get/set pairs and two constructors. It has no
 * Equals, GetHashCode or ToString overrides, so instances compare by reference.
 */
using System;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.memory;
using com.alvirel.ee.util.collections;

namespace com.alvirel.ee.rest.controller.request
{
    public class MemoryConfigurationInfo : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
    {

        private const long serialVersionUID = 1L;
        private long timestamp;
        private MemoryConfiguration memoryConfiguration;
        /// <summary>
        /// Held by reference, so changes the caller makes to the array after setting it are seen
        /// through the getter.
        /// </summary>
        private InstanceTrackerConfiguration[] instanceTrackerConfigs;

        public virtual long getTimestamp()
        {
            return this.timestamp;
        }

        public virtual void setTimestamp(long timestamp)
        {
            this.timestamp = timestamp;
        }

        public virtual InstanceTrackerConfiguration[] getInstanceTrackerConfigs()
        {
            return this.instanceTrackerConfigs;
        }

        public virtual void setInstanceTrackerConfigs(InstanceTrackerConfiguration[] instanceTrackerConfigs)
        {
            this.instanceTrackerConfigs = instanceTrackerConfigs;
        }

        public virtual MemoryConfiguration getMemoryConfiguration()
        {
            return this.memoryConfiguration;
        }

        public virtual void setMemoryConfiguration(MemoryConfiguration memoryConfiguration)
        {
            this.memoryConfiguration = memoryConfiguration;
        }

        /// <summary>
        /// Stores all three values as given, including nulls.
        /// </summary>
        public MemoryConfigurationInfo(long timestamp, MemoryConfiguration memoryConfiguration, InstanceTrackerConfiguration[] instanceTrackerConfigs)
        {
            this.timestamp = timestamp;
            this.memoryConfiguration = memoryConfiguration;
            this.instanceTrackerConfigs = instanceTrackerConfigs;
        }

        /// <summary>
        /// Leaves timestamp at 0 and both references null until the setters run.
        /// </summary>
        public MemoryConfigurationInfo()
        {

        }

    }
}
