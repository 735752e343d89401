/*
 * Carries two cache-monitoring switches as a named app-component config object.
 * getDefaultConfiguration builds the stock instance, and copy duplicates an existing one field by
 * field.
 */
namespace com.alvirel.ee.controller.api.dto.memory
{


	using ReflectionUtilityCommon = com.alvirel.ee.util.reflect.ReflectionUtilityCommon;

	/// <summary>
	/// Configuration information for caching framework monitoring
	/// 
	/// @since 3.5.0
	/// </summary>
	public class CacheConfiguration : AAppComponentConfigObject, RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
	{
		private const long serialVersionUID = 1L;
		/// <summary>
		/// Both flags start false on a plain constructor, so a new instance has nothing disabled
		/// until a setter says otherwise.
		/// </summary>
		private bool disableCacheMonitoring;
		private bool disableStandardCacheFrameworks;

		/// <returns> the disableCacheMonitoring </returns>
		public virtual bool isDisableCacheMonitoring()
		{
			return disableCacheMonitoring;
		}

		/// <param name="disableCacheMonitoring"> the disableCacheMonitoring to set </param>
		public virtual void setDisableCacheMonitoring(bool disableCacheMonitoring)
		{
			this.disableCacheMonitoring = disableCacheMonitoring;
		}

		/// <returns> the disableStandardCacheFrameworks </returns>
		public virtual bool isDisableStandardCacheFrameworks()
		{
			return disableStandardCacheFrameworks;
		}

		/// <param name="disableStandardCacheFrameworks"> the disableStandardCacheFrameworks to set </param>
		public virtual void setDisableStandardCacheFrameworks(bool disableStandardCacheFrameworks)
		{
			this.disableStandardCacheFrameworks = disableStandardCacheFrameworks;
		}

		/// <summary>
		/// Names the instance with the class's simple name from ReflectionUtilityCommon. It sets
		/// both disable flags to false explicitly, which matches the field defaults.
		/// </summary>
		public static CacheConfiguration getDefaultConfiguration()
		{
			CacheConfiguration cacheConfig = new CacheConfiguration();
			cacheConfig.setName(ReflectionUtilityCommon.getClassSimpleName(typeof(CacheConfiguration)));
			cacheConfig.setDisableCacheMonitoring(false);
			cacheConfig.setDisableStandardCacheFrameworks(false);

			return cacheConfig;
		}

		/// <summary>
		/// Copies the name and both flags into a new instance. The result is typed as
		/// APersistentObject, so callers wanting a CacheConfiguration must cast it back.
		/// </summary>
		public override APersistentObject copy()
		{
			CacheConfiguration newCopy = new CacheConfiguration();
			newCopy.setName(getName());
			newCopy.setDisableCacheMonitoring(disableCacheMonitoring);
			newCopy.setDisableStandardCacheFrameworks(disableStandardCacheFrameworks);
			return newCopy;
		}
	}

}
