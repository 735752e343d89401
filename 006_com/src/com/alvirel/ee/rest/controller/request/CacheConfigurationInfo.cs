/*
 * Holds a timestamp together with one cache configuration and an array of custom cache
 * configurations. The object is filled either through the full constructor, or through the
 * parameterless one followed by the setters.
 */
using com.alvirel.ee.controller.api.dto.memory;

namespace com.alvirel.ee.rest.controller.request
{
    using RalbevelSerializable = com.alvirel.ee.controller.api.dto.RalbevelSerializable;

    public class CacheConfigurationInfo : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
    {
        private const long serialVersionUID = 1L;
        private long timestamp;
        private CacheConfiguration cacheConfiguration;
        /// <summary>
        /// Null after the parameterless constructor until setCustomCacheConfigs or the full
        /// constructor supplies an array.
        /// </summary>
        private CustomCacheConfiguration[] customCacheConfigs;

        public CacheConfigurationInfo()
        {
            // deserializer
        }

        /// <summary>
        /// Stores the given objects and the array by reference; none of them is checked for null or
        /// copied.
        /// </summary>
        public CacheConfigurationInfo(long latestTimestamp, CacheConfiguration cacheConfiguration, CustomCacheConfiguration[] customCacheConfigurations)
        {
            timestamp = latestTimestamp;
            this.cacheConfiguration = cacheConfiguration;
            customCacheConfigs = customCacheConfigurations;
        }

        public virtual long getTimestamp()
        {
            return this.timestamp;
        }

        public virtual void setTimestamp(long timestamp)
        {
            this.timestamp = timestamp;
        }

        /// <summary>
        /// Returns the array itself, so changing its elements changes this object.
        /// </summary>
        public virtual CustomCacheConfiguration[] getCustomCacheConfigs()
        {
            return this.customCacheConfigs;
        }

        public virtual void setCustomCacheConfigs(CustomCacheConfiguration[] customCacheConfigs)
        {
            this.customCacheConfigs = customCacheConfigs;
        }

        public virtual CacheConfiguration getCacheConfiguration()
        {
            return this.cacheConfiguration;
        }

        public virtual void setCacheConfiguration(CacheConfiguration cacheConfig)
        {
            this.cacheConfiguration = cacheConfig;
        }
    }
}
