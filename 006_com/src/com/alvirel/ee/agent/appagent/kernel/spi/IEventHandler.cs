using System;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.agent.commonservices.eventgeneration;

namespace com.alvirel.ee.agent.appagent.kernel.spi
{

	/// <summary>
	/// An object that handles all event related responsibilities like initialization, event publish, etc.
	/// </summary>
	public interface IEventHandler
	{

	  /// <summary>
	  /// returns IEventGenerationService for service use </summary>
	  /// <returns> IEventGenerate service  </returns>
	  IEventGenerationService getEventService();

	  /// <summary>
	  /// Only error events carry the critical flag; info events have none.
	  /// </summary>
	  void publishErrorEvent(String summaryMessage, ADMap<String, String> details, bool critical);

	  void publishErrorEvent(String summaryMessage, ADMap<String, String> details, String subType, bool critical);

	  void publishInfoEvent(String summaryMessage, ADMap<String, String> details);

	  void publishInfoEvent(String summaryMessage, ADMap<String, String> details, String subType);

	  /// <summary>
	  /// Severity and event type are nullable here, unlike the string forms in
	  /// IMetricAndEventReporter.publishEvent.
	  /// </summary>
	  void publishEvent(String eventSummary, com.alvirel.ee.controller.api.constants.NotificationSeverity? severity, com.alvirel.ee.controller.api.constants.EventType? eventType, ADMap<String, String> details);

	  /// <summary>
	  /// Same as above, with a subType added.
	  /// </summary>
	  void publishEvent(String eventSummary, com.alvirel.ee.controller.api.constants.NotificationSeverity? severity, com.alvirel.ee.controller.api.constants.EventType? eventType, ADMap<String, String> details, String subType);
	}
}
