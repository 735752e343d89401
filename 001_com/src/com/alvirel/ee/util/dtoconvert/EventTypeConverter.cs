/*
 * Converts event types in both directions between the API enum and its boot enum by looking up
 * string-keyed maps built once from every value of each enum and passing them to the shared
 * convertGeneric routine.
 */
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.dtobootimpl;
using static com.alvirel.ee.util.enums.EnumHelper;

namespace com.alvirel.ee.util.dtoconvert
{
	public abstract class EventTypeConverter : ABootConverter
	{
		/// <summary>
		/// Built once when the class is initialised, from all values of EventType, keyed by string.
		/// </summary>
		private static readonly ADMap<string, EventType?> MAP_OF_EVENT_TYPES = createMapFromEnum<EventType>(getValues<EventType?>(typeof(EventType)));

		public static EventType? convert(EventTypeBoot? eventTypeBoot)
		{
			return convertGeneric<EventType, EventTypeBoot>(eventTypeBoot, MAP_OF_EVENT_TYPES);
		}

		private static readonly ADMap<string, EventTypeBoot?> MAP_OF_BOOT_EVENT_TYPES = createMapFromEnum<EventTypeBoot>(getValues<EventTypeBoot?>(typeof(EventTypeBoot)));

		public static EventTypeBoot? convert(EventType? eventType)
		{
			// Only this direction passes EventTypeBoot.UNKNOWN to convertGeneric as a fallback
			// value, while the API direction passes none.
			return convertGeneric<EventTypeBoot, EventType>(eventType, MAP_OF_BOOT_EVENT_TYPES, EventTypeBoot.UNKNOWN);
		}
	}

}
