/*
 * Converts notification severities both ways between the API enum and its boot enum, using
 * string-keyed lookup maps that are built once from all enum values and handed to convertGeneric.
 */
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.dtobootimpl;
using static com.alvirel.ee.util.enums.EnumHelper;

namespace com.alvirel.ee.util.dtoconvert
{
	public abstract class NotificationSeverityConverter : ABootConverter
	{
		/// <summary>
		/// Static and read-only, so it is built once at class initialisation and every call shares
		/// it.
		/// </summary>
		private static readonly ADMap<string, NotificationSeverity?> MAP_OF_NOTIFICATION_SEVERITIES = createMapFromEnum<NotificationSeverity>(getValues<NotificationSeverity?>(typeof(NotificationSeverity)));

		public static NotificationSeverity? convert(NotificationSeverityBoot? notificationSeverityBoot)
		{
			return convertGeneric<NotificationSeverity, NotificationSeverityBoot>(notificationSeverityBoot, MAP_OF_NOTIFICATION_SEVERITIES);
		}

		private static readonly ADMap<string, NotificationSeverityBoot?> MAP_OF_BOOT_NOTIFICATION_SEVERITIES = createMapFromEnum<NotificationSeverityBoot>(getValues<NotificationSeverityBoot?>(typeof(NotificationSeverityBoot)));

		public static NotificationSeverityBoot? convert(NotificationSeverity? notificationSeverity)
		{
			// Unlike the reverse overload, this one gives convertGeneric
			// NotificationSeverityBoot.UNKNOWN as the fallback value.
			return convertGeneric<NotificationSeverityBoot, NotificationSeverity>(notificationSeverity, MAP_OF_BOOT_NOTIFICATION_SEVERITIES, NotificationSeverityBoot.UNKNOWN);
		}
	}
}
