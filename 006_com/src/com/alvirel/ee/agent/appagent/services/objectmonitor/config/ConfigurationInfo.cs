/*
 * Holds one object-monitoring configuration entry: an id and a nullable Type fixed at
 * construction, two enable flags that may be flipped later, and optional custom memory-structure
 * data. The flags are volatile, so a write by one thread is seen by readers on other threads
 * without locking.
 */
using com.alvirel.ee.controller.api.dto.memory;

namespace com.alvirel.ee.agent.appagent.services.objectmonitor.config
{

	public class ConfigurationInfo
	{
		/// <summary>
		/// The different types of configuration objects
		/// </summary>                                              
		public enum Type
		{
			INSTANCE_TRACKING,MEMORY_STRUCTURE
		}

		/// <summary>
		/// Nullable, so both constructors accept null and getType returns it unchanged.
		/// </summary>
		private Type? type;

		private long configId;

		private volatile bool configEnabled;

		private volatile bool deepSizeEnabled;

		/// <summary>
		/// Set only by the five-argument constructor; it stays null when the four-argument one is
		/// used.
		/// </summary>
		private CustomCacheConfiguration customMemoryStructureConfig;

		/// <summary>
		/// Null until setCustomMemoryStructureClsToInstrument is called; no constructor sets it.
		/// </summary>
		private string customMemoryStructureClsToInstrument;

		public ConfigurationInfo(long configId, bool configEnabled, bool deepSizeEnabled, Type? type)
		{
			this.configId = configId;
			this.configEnabled = configEnabled;
			this.deepSizeEnabled = deepSizeEnabled;
			this.type = type;
		}

		public ConfigurationInfo(long configId, bool configEnabled, bool deepSizeEnabled, Type? type, CustomCacheConfiguration customMemoryStructureConfig) : this(configId, configEnabled, deepSizeEnabled, type)
		{
			this.customMemoryStructureConfig = customMemoryStructureConfig;
		}

		public virtual bool isConfigEnabled()
		{
			return configEnabled;
		}

		public virtual bool isDeepSizeEnabled()
		{
			return deepSizeEnabled;
		}

		public virtual void setConfigEnabled(bool configEnabled)
		{
			this.configEnabled = configEnabled;
		}

		public virtual void setDeepSizeEnabled(bool deepSizeEnabled)
		{
			this.deepSizeEnabled = deepSizeEnabled;
		}

		public virtual long getConfigId()
		{
			return configId;
		}

		public virtual Type? getType()
		{
			return type;
		}

		public virtual CustomCacheConfiguration getCustomMemoryStructureConfig()
		{
			return customMemoryStructureConfig;
		}

		public virtual string getCustomMemoryStructureClsToInstrument()
		{
			return customMemoryStructureClsToInstrument;
		}

		public virtual void setCustomMemoryStructureClsToInstrument(string customMemoryStructureClsToInstrument)
		{
			this.customMemoryStructureClsToInstrument = customMemoryStructureClsToInstrument;
		}
	}
}
