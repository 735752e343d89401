/*
 * Carries the settings of one memory-monitoring transformation rule: a data transformer, a
 * description, an optional configuration id, and the method definitions for reading from and
 * writing to a custom cache. The base context uses the _hashCode and _equals overrides to compare
 * rule contexts, and the getters hand the stored values back.
 */
using com.alvirel.ee.util.collections;
using com.alvirel.ee.controller.api.dto.memory;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;

using EqualsUtil = com.alvirel.ee.util.collections.EqualsUtil;

namespace com.alvirel.ee.agent.appagent.services.objectmonitor.memory
{
	using ATransformationRuleContext = com.alvirel.ee.agent.appagent.services.bciengine.spi.ATransformationRuleContext;

	public class MemoryMonitorRuleContext : ATransformationRuleContext
	{

		private readonly ObjectDataTransformer transformer;
		private readonly string description;
		private readonly long? configId;
		private readonly POJOMethodDefinition[] getFromCacheMethods;
		private readonly POJOMethodDefinition[] setToCacheMethods;

		/// <summary>
		/// customCacheConfig must be non-null, because its get and set method arrays are read here
		/// and kept as given.
		/// </summary>
		public MemoryMonitorRuleContext(com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.ObjectDataTransformer transformer, string description, long? configId, com.alvirel.ee.controller.api.dto.memory.CustomCacheConfiguration customCacheConfig)
		{
			this.transformer = transformer;
			this.description = description;
			this.configId = configId;
			this.getFromCacheMethods = customCacheConfig.getGetFromCacheMethods();
			this.setToCacheMethods = customCacheConfig.getSetToCacheMethods();
		}

		/// <summary>
		/// Hashes only the transformer and configId, a subset of what _equals compares, so contexts
		/// that are equal still share a hash. Example: with a null transformer and configId 5 the
		/// result is 79 * 19 + 5 = 1506, and with a null configId it stays 79.
		/// </summary>
		protected internal override int _hashCode()
		{
			int result = transformer == null ? 79 : transformer.GetHashCode();
			if (configId != null)
			{
				result = result * 19 + configId.GetHashCode();
			}
			return result;
		}

		/// <summary>
		/// The argument is cast straight to this type, so it must be a MemoryMonitorRuleContext.
		/// Each of the five fields is compared in turn, and the chain stops at the first mismatch.
		/// </summary>
		protected internal override bool _equals(com.alvirel.ee.agent.appagent.services.bciengine.spi.ATransformationRuleContext o)
		{
			MemoryMonitorRuleContext that = (MemoryMonitorRuleContext) o;
			return com.alvirel.ee.util.collections.EqualsUtil.safeCompareObjects(transformer, that.transformer) && com.alvirel.ee.util.collections.EqualsUtil.safeCompareStrings(description, that.description) && com.alvirel.ee.util.collections.EqualsUtil.safeCompareObjects(configId, that.configId) && com.alvirel.ee.util.collections.EqualsUtil.safeCompareObjects(getFromCacheMethods, that.getFromCacheMethods) && com.alvirel.ee.util.collections.EqualsUtil.safeCompareObjects(setToCacheMethods, that.setToCacheMethods);
		}


		public virtual POJOMethodDefinition[] getGetFromCacheMethods()
		{
			return getFromCacheMethods;
		}

		public virtual POJOMethodDefinition[] getSetToCacheMethods()
		{
			return setToCacheMethods;
		}

		public virtual ObjectDataTransformer getTransformer()
		{
			return transformer;
		}

		public virtual string getDescription()
		{
			return description;
		}


		public virtual long? getConfigurationId()
		{
			return configId;
		}

	}

}
