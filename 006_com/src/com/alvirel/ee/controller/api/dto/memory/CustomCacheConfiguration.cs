/*
 * Describes a user-defined cache to monitor: the object that is the cache, the methods that read
 * from and write to it, a method that reports its element count, and flags for hit/miss handling
 * and enablement. copy builds a new instance whose nested definitions are duplicated through their
 * own copy methods and getCopies rather than shared.
 */
namespace com.alvirel.ee.controller.api.dto.memory
{


	using POJOMethodDefinition = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.POJOMethodDefinition;

	/// <summary>
	/// DTO class which contains the configuration attributes for a custom memory monitoring environment. 
	/// 
	/// @since 3.5.0
	/// </summary>
	public class CustomCacheConfiguration : AAppComponentConfigObject, RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
	{
		private const long serialVersionUID = 1L;
		private POJOObjectConfiguration cacheObject;
		/// <summary>
		/// The method arrays can hold several entries. The setters take params, so callers may pass
		/// methods one by one or as an array. An array passed directly is stored as given, not
		/// duplicated.
		/// </summary>
		private POJOMethodDefinition[] getFromCacheMethods;
		private POJOMethodDefinition[] setToCacheMethods;
		private bool useGetMethodResponseForHitMissCalculation;
		private POJOMethodDefinition elementCountMethod;
		private bool enabled;


		/// <summary>
		/// Leaves every reference null and every flag false. Callers fill the fields through the
		/// setters.
		/// </summary>
		public CustomCacheConfiguration()
		{
		}

		public virtual POJOObjectConfiguration getCacheObject()
		{
			return cacheObject;
		}

		public virtual void setCacheObject(POJOObjectConfiguration cacheObject)
		{
			this.cacheObject = cacheObject;
		}

		public virtual POJOMethodDefinition[] getGetFromCacheMethods()
		{
			return getFromCacheMethods;
		}

		public virtual void setGetFromCacheMethods(params POJOMethodDefinition[] getFromCacheMethods)
		{
			this.getFromCacheMethods = getFromCacheMethods;
		}

		public virtual POJOMethodDefinition[] getSetToCacheMethods()
		{
			return setToCacheMethods;
		}

		public virtual void setSetToCacheMethods(params POJOMethodDefinition[] setToCacheMethods)
		{
			this.setToCacheMethods = setToCacheMethods;
		}

		public virtual bool isUseGetMethodResponseForHitMissCalculation()
		{
			return useGetMethodResponseForHitMissCalculation;
		}

		public virtual void setUseGetMethodResponseForHitMissCalculation(bool useGetMethodResponseForHitMissCalculation)
		{
			this.useGetMethodResponseForHitMissCalculation = useGetMethodResponseForHitMissCalculation;
		}

		public virtual POJOMethodDefinition getElementCountMethod()
		{
			return elementCountMethod;
		}

		public virtual void setElementCountMethod(POJOMethodDefinition elementCountMethod)
		{
			this.elementCountMethod = elementCountMethod;
		}

		public virtual bool isEnabled()
		{
			return enabled;
		}

		public virtual void setEnabled(bool enabled)
		{
			this.enabled = enabled;
		}

		/// <summary>
		/// cacheObject and elementCountMethod must be set before calling, since copy is invoked on
		/// each of them directly.
		/// </summary>
		public override APersistentObject copy()
		{
			// Every field is carried over. The cache object and element-count method go through
			// their own copy, both method arrays go through getCopies, and the name and two flags
			// go by value.
			CustomCacheConfiguration newCopy = new CustomCacheConfiguration();

			//copy the POJOClass
			newCopy.setCacheObject((POJOObjectConfiguration)cacheObject.copy());

			//copy the element count method
			newCopy.setElementCountMethod((POJOMethodDefinition)elementCountMethod.copy());

			//copy the cache fetch methods
			newCopy.setGetFromCacheMethods(getCopies<POJOMethodDefinition>(typeof(POJOMethodDefinition), getFromCacheMethods));

			//copy the name
			newCopy.setName(getName());

			//copy the cache load methods
			newCopy.setSetToCacheMethods(getCopies<POJOMethodDefinition>(typeof(POJOMethodDefinition), setToCacheMethods));

			//copy the flag
			newCopy.setUseGetMethodResponseForHitMissCalculation(useGetMethodResponseForHitMissCalculation);
			// enabled is copied last, so a copy keeps the same on/off state as the source.
			newCopy.setEnabled(enabled);
			return newCopy;
		}
	}

}
