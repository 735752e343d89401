/*
 * Provides a static getTypeCategory lookup whose body returns null for every EventType, null
 * included.
 */
namespace com.alvirel.ee.controller.api.constants
{



	internal class EventTypeCategoryConstants
	{

		public static string getTypeCategory(EventType? eventType)
		{
			return null;
		}
	}

}
