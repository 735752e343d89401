/*
 * Maps each of the three NotificationSeverity values INFO, WARN and ERROR to an image name and a
 * serverframework Severity. These sit in a read-only map filled once by the static constructor.
 * toSeverity and getImageName look up one severity, and getImageNames copies every image name into
 * a new set.
 */
using NotificationSeverity = com.alvirel.ee.controller.api.dto.transactionmonitor.events.notifications.NotificationSeverity;	
using ADHashSet = com.alvirel.ee.util.csspecific.collections.ADHashSet<string>;
using ADMap = com.alvirel.ee.util.csspecific.collections.ADMap<com.alvirel.ee.controller.api.dto.transactionmonitor.events.notifications.NotificationSeverity, com.alvirel.ee.controller.api.constants.NotificationSeverityHelper>;
using ADHashMap = com.alvirel.ee.util.csspecific.collections.ADHashMap<com.alvirel.ee.controller.api.dto.transactionmonitor.events.notifications.NotificationSeverity, com.alvirel.ee.controller.api.constants.NotificationSeverityHelper>;
using com.alvirel.ee.util.collections;
using Severity = com.alvirel.serverframework.plugins.@event.Severity;

namespace com.alvirel.ee.controller.api.constants
{	
	/// <summary> 
	/// Helper class to store image names and severity for Notification Severity
	/// 
	/// </summary>
	internal class NotificationSeverityHelper
	{
		private static readonly ADMap nSevs;
		private readonly string imageName;
		private readonly Severity? severity;
		static NotificationSeverityHelper()
		{
			ADMap tempMap = new ADHashMap();
			tempMap.put(NotificationSeverity.INFO, new NotificationSeverityHelper("PI_INFO_small", Severity.INFO));
			tempMap.put(NotificationSeverity.WARN, new NotificationSeverityHelper("PI_WARNING_small", Severity.WARNING));
			tempMap.put(NotificationSeverity.ERROR, new NotificationSeverityHelper("PI_CRITICAL_small", Severity.CRITICAL));
			nSevs = CollectionHelper.unmodifiableMap(tempMap);
		}
		
		internal NotificationSeverityHelper(string imageName, Severity? severity)
		{
			this.imageName = imageName;
			this.severity = severity;
		}
		public static Severity? toSeverity(NotificationSeverity? notificationSeverity)
		{
			// Reads the severity straight from the helper it finds, so the argument must be
			// non-null and one of INFO, WARN or ERROR. For example, WARN yields Severity.WARNING.
			return nSevs.get(notificationSeverity.Value).severity;
		}
		
		public static string getImageName(NotificationSeverity? notificationSeverity)
		{
			NotificationSeverityHelper helper = nSevs.get(notificationSeverity.Value);
			// Unlike toSeverity, a missing helper yields null here. ERROR gives
			// "PI_CRITICAL_small".
			return helper == null ? null : helper.imageName;
		}
		
		public static ADHashSet getImageNames()
		{
			// Builds a fresh set on each call, so callers can change it without touching the
			// shared map.
			ADHashSet temp = new ADHashSet();
			foreach (NotificationSeverityHelper entry in nSevs.values())
			{
				temp.add(entry.imageName);
			}
			return temp;
		}
		
	}
}
