/*
 * Bundles the settings a memory-monitor transformation rule carries, namely the data transformer,
 * a description, an optional configuration id and a custom cache configuration, as an
 * ITransformationRuleContext. Values come from the constructor and the getters only return them.
 */
using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.controller.api.dto.memory;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;

namespace com.alvirel.ee.agent.appagent.services.objectmonitor.memory
{
    public class MemoryMonitorRuleContext : ITransformationRuleContext
    {
        /// <summary>
        /// Fields are internal, so code in the same assembly can read or change them without going
        /// through the getters.
        /// </summary>
        internal ObjectDataTransformer transformer;
        internal string description;
        internal long? configId;
        internal CustomCacheConfiguration customCacheConfig;

        public MemoryMonitorRuleContext(ObjectDataTransformer transformer, string description, long? configId, CustomCacheConfiguration customCacheConfig)
        {
            this.transformer = transformer;
            this.description = description;
            this.configId = configId;
            this.customCacheConfig = customCacheConfig;
        }

        public virtual CustomCacheConfiguration getCustomCacheConfig()
        {
            return customCacheConfig;
        }

        public virtual ObjectDataTransformer getTransformer()
        {
            return transformer;
        }

        public virtual string getDescription()
        {
            return description;
        }

        /// <summary>
        /// Returns configId under the name configuration id; it may be null.
        /// </summary>
        public virtual long? getConfigurationId()
        {
            return configId;
        }
    }
}
