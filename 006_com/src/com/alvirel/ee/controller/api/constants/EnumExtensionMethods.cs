/*
 * Combines two notification severities and keeps the more severe one, ranking ERROR above WARN
 * above anything else.
 */
using System.Runtime.CompilerServices;
namespace com.alvirel.ee.controller.api.constants
{
	internal static class EnumExtensionMethods
	{
		public static NotificationSeverity? or(this NotificationSeverity instance, NotificationSeverity? notificationSeverity)
		{
			if (instance == NotificationSeverity.ERROR)
			{
				return NotificationSeverity.ERROR;
			}

			// WARN with ERROR gives ERROR, and WARN with anything else, null included, gives WARN.
			// Any other receiver returns the argument unchanged, even when it is null.
			return instance == NotificationSeverity.WARN ? (notificationSeverity == NotificationSeverity.ERROR ? NotificationSeverity.ERROR : NotificationSeverity.WARN) : notificationSeverity;
		}
	}
}
