/*
 * Holds two maps from a user-data or HTTP-parameter name to its TypeConversionDetail. The fields
 * are volatile, and every write stores a whole new map reference. A reader on another thread
 * therefore sees either the previous map or the new one.
 */
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.service.analytics.common
{
	public class TypeConversionConfigContainer
	{
		///ADMap, which contain UserData Names, and its corresponding type conversion detail. 
		private volatile ADMap<string, TypeConversionDetail> userDataTypeConversions;
		///ADMap, which contain HTTP Param Names, and its corresponding type conversion detail. 
		private volatile ADMap<string, TypeConversionDetail> httpParamTypeConversions;

		public TypeConversionConfigContainer()
		{
			resetInternal();
		}

		private void resetInternal()
		{
			this.userDataTypeConversions = new ADHashMap<string, TypeConversionDetail>();
			this.httpParamTypeConversions = new ADHashMap<string, TypeConversionDetail>();
		}

		public virtual ADMap<string, TypeConversionDetail> getUserDataTypeConversions()
		{
			return userDataTypeConversions;
		}

		/// <summary>
		/// A null argument is replaced by an empty map, so the getters never return null.
		/// </summary>
		public virtual void setUserDataTypeConversions(ADMap<string, TypeConversionDetail> userDataTypeConversions)
		{
			if (userDataTypeConversions == null)
			{
				this.userDataTypeConversions = new ADHashMap<string, TypeConversionDetail>();
			}
			else
			{
				this.userDataTypeConversions = userDataTypeConversions;
			}
		}

		public virtual ADMap<string, TypeConversionDetail> getHttpParamTypeConversions()
		{
			return httpParamTypeConversions;
		}

		/// <summary>
		/// Null is handled the same way as for the user-data map.
		/// </summary>
		public virtual void setHttpParamTypeConversions(ADMap<string, TypeConversionDetail> httpParamTypeConversions)
		{
			if (httpParamTypeConversions == null)
			{
				this.httpParamTypeConversions = new ADHashMap<string, TypeConversionDetail>();
			}
			else
			{
				this.httpParamTypeConversions = httpParamTypeConversions;
			}
		}

		/// <summary>
		/// Fresh maps are swapped in rather than the current ones being cleared. A caller still
		/// holding the old map keeps its entries.
		/// </summary>
		public virtual void reset()
		{
			resetInternal();
		}

	}

}
