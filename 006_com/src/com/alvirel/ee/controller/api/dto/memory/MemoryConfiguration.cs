namespace com.alvirel.ee.controller.api.dto.memory
{


	using ReflectionUtilityCommon = com.alvirel.ee.util.reflect.ReflectionUtilityCommon;

	/// <summary>
	/// DTO extending the AAppComponentConfigObject that holds the memory monitoring intervals, and whether memory monitoring
	/// is to be enabled or disabled.
	/// 
	/// @since 3.5.0
	/// </summary>
	public class MemoryConfiguration : AAppComponentConfigObject, RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
	{
		private const long serialVersionUID = 1L;

		/// <summary>
		/// This is the polling interval, in minutes, that getDefaultConfiguration uses.
		/// </summary>
		public const int DEFAULT_MEMORY_MONITORING_INTERVAL_IN_MINUTES = 10;
		/// <summary>
		/// The interval stays 0 unless it is set or the default configuration is used.
		/// </summary>
		private int memorySizePollingIntervalInMinutes;
		private bool enableMemoryMonitoring;
		private bool enableCacheFrameworkSizeMonitoring;


		public MemoryConfiguration()
		{
		}

		/// <returns> whether memory monitoring is enabled </returns>
		public virtual bool isEnableMemoryMonitoring()
		{
			return enableMemoryMonitoring;
		}

		/// <summary>
		/// Sets the enable memory monitoring flag to either enable(true) or disable (false) memory monitoring.
		/// </summary>
		/// <param name="enableMemoryMonitoring"> flag to either enable(true) or disable (false) memory monitoring. </param>
		public virtual void setEnableMemoryMonitoring(bool enableMemoryMonitoring)
		{
			this.enableMemoryMonitoring = enableMemoryMonitoring;
		}

		/// <returns> whether cache framework size monitoring is enabled. This is enabled if you are either using a pre-existing cache
		///         framework (say hibernate 2nd level cache) or a custom cache. </returns>
		public virtual bool isEnableCacheFrameworkSizeMonitoring()
		{
			return enableCacheFrameworkSizeMonitoring;
		}

		/// <summary>
		/// Flags whether cache memory utilization needs to be monitored or not.
		/// </summary>
		/// <param name="enableCacheFrameworkSizeMonitoring"> flag to enable or disable cache memory monitoring. </param>
		public virtual void setEnableCacheFrameworkSizeMonitoring(bool enableCacheFrameworkSizeMonitoring)
		{
			this.enableCacheFrameworkSizeMonitoring = enableCacheFrameworkSizeMonitoring;
		}

		/// <returns> the polling interval in minutes for memory monitoring. The memory collector collects data at this polling
		///         interval and stores it in a local buffer which persists to the controller at the configured collection
		///         interval. </returns>
		public virtual int getMemorySizePollingIntervalInMinutes()
		{
			return memorySizePollingIntervalInMinutes;
		}

		/// <summary>
		/// Sets the interval for updates to the memory monitor.
		/// </summary>
		/// <param name="memorySizePollingIntervalInMinutes"> the polling interval in minutes for memory monitoring </param>
		public virtual void setMemorySizePollingIntervalInMinutes(int memorySizePollingIntervalInMinutes)
		{
			this.memorySizePollingIntervalInMinutes = memorySizePollingIntervalInMinutes;
		}

		/// <summary>
		/// The defaults turn on both memory and cache framework size monitoring, polling every 10
		/// minutes.
		/// </summary>
		public static MemoryConfiguration getDefaultConfiguration()
		{
			MemoryConfiguration memoryConfig = new MemoryConfiguration();
			memoryConfig.setName(ReflectionUtilityCommon.getClassSimpleName(typeof(MemoryConfiguration)));
			memoryConfig.setEnableCacheFrameworkSizeMonitoring(true);
			memoryConfig.setEnableMemoryMonitoring(true);
			memoryConfig.setMemorySizePollingIntervalInMinutes(DEFAULT_MEMORY_MONITORING_INTERVAL_IN_MINUTES);

			return memoryConfig;
		}

		/// <summary>
		/// The copy carries over all three settings and the name, so it matches the original field
		/// for field.
		/// </summary>
		public override APersistentObject copy()
		{
			MemoryConfiguration newCopy = new MemoryConfiguration();
			newCopy.setEnableCacheFrameworkSizeMonitoring(enableCacheFrameworkSizeMonitoring);
			newCopy.setEnableMemoryMonitoring(enableMemoryMonitoring);
			newCopy.setMemorySizePollingIntervalInMinutes(memorySizePollingIntervalInMinutes);
			newCopy.setName(getName());
			return newCopy;
		}
	}

}
