/*
 * Builds internal agent events, hands them to the event generation service, and remembers the time
 * of the last event under a string key so that callers can throttle repeats. A caller first asks
 * lastEventTimedOut for a key, and if it returns true calls one of the throwCapped methods. That
 * method adds the event through the limit-free path and records the current time under the key:
 * the event type's string form, or an explicit key. lastEventTimedOut only reads the map, so the
 * timer restarts only when an event is actually thrown. throwInternalEvent uses the capped add
 * path and records no time.
 */
using System;

namespace com.alvirel.ee.agent.commonservices.eventgeneration.events
{

	using EventType = com.alvirel.ee.controller.api.constants.EventType;
	using NotificationSeverity = com.alvirel.ee.controller.api.constants.NotificationSeverity;
	using EntityDefinition = com.alvirel.ee.controller.api.dto.EntityDefinition;
	using com.alvirel.ee.events;
	using com.alvirel.ee.util.csspecific.collections;
	using ADLong = com.alvirel.ee.agent.util.javalang.ADLong;
	using ClockUtils = com.alvirel.ee.util.clock.ClockUtils;

	public class InternalEventGenerator
	{
		private readonly IEventGenerationService eventGenerationService;
		/// <summary>
		/// Maps each key to the clock time, as returned by ClockUtils.getCurrentTime, of the last
		/// event thrown under that key.
		/// </summary>
		private readonly ADConcurrentHashMap<string, ADLong> lastGeneratedEvents = new ADConcurrentHashMap<string, ADLong>();

	  /// <summary>
	  /// The default throttle window is 1800000 ms, which is 30 minutes; the string-key overload
	  /// uses it.
	  /// </summary>
	  private const int INTERVAL_BETWEEN_SUCCESSIVE_EVENTS_MILLIS = 1800000;

	  public InternalEventGenerator(IEventGenerationService eventGenerationService)
	  {
		this.eventGenerationService = eventGenerationService;
	  }

	  /* 
	   * stops flooding if there is an abnormal situation
	   * it accepts type so that controllers that lost context can resume throwing proper events after the timeout.
	   */
	  public virtual bool lastEventTimedOut(EventType? type, int intervalBetweenSuccessiveEventsMs)
	  {
		// Turns the type into its string form so it matches the keys written by the type-based
		// throw methods.
		return lastEventTimedOut(Convert.ToString(type), intervalBetweenSuccessiveEventsMs);
	  }

	  /* 
	   * stops flooding if there is an abnormal situation
	   */
	  public virtual bool lastEventTimedOut(string eventTypeKey)
	  {
		return lastEventTimedOut(eventTypeKey, INTERVAL_BETWEEN_SUCCESSIVE_EVENTS_MILLIS);
	  }

	  private bool lastEventTimedOut(string eventTypeKey, int intervalBetweenSuccessiveEventsMs)
	  {
		ADLong previousEvent = lastGeneratedEvents.get(eventTypeKey);
		// A key that has never been thrown counts as timed out, so the first event for any key is
		// allowed.
		if (previousEvent == null)
		{
		  return true;
		}

		long currentTime = ClockUtils.getCurrentTime();
		long? timeSinceLastEvent = currentTime - previousEvent.get();
		// Strict comparison: with the default window and a last event at t=0, a check at t=1800000
		// returns false and one at t=1800001 returns true.
		if (timeSinceLastEvent > intervalBetweenSuccessiveEventsMs)
		{
		  return true;
		}

		return false;
	  }

	  /* for throwing application event */
	  public virtual void throwCappedAgentEvent(EventType? type, NotificationSeverity? severity, string message, ADMap<string, string> details, EntityDefinition entityDefinition, string subType)
	  {
		AgentEventData eventData = new AgentEventData(ClockUtils.getCurrentTime(), severity, type, details, message);
		eventData.setTriggeredEntity(entityDefinition);
		eventData.setSubType(subType);
		// Added through the limit-free path, so the event is queued even when the service is over
		// maxEventSize. It is still discarded while event generation is hot-disabled.
		eventGenerationService.addApplicationEventIgnoreLimits(eventData);
		// The time is recorded even if the add was discarded, so the throttle window restarts
		// either way.
		lastGeneratedEvents.put(Convert.ToString(type), new ADLong(ClockUtils.getCurrentTime()));
	  }

	  /// <summary>
	  /// We use a rate-limited <seealso cref="ILogger"/>, so it will take precedence
	  /// over this type throttling. But use this to avoid unnecessary work per method
	  /// invocation.
	  /// 
	  /// This is for throwing INTERNAL events </summary>
	  public virtual void throwCappedInternalEvent(EventType? type, string message)
	  {
		throwCappedInternalEvent(type, message, null);
	  }

	  public virtual void throwCappedInternalEvent(EventType? type, string message, ADMap<string, string> details)
	  {
		// Internal events without an explicit severity default to ERROR.
		throwCappedInternalEvent(type, NotificationSeverity.ERROR, message, details);
	  }

	  public virtual void throwCappedInternalEvent(EventType? type, NotificationSeverity? severity, string message, ADMap<string, string> details)
	  {
		throwCappedInternalEvent(type, severity, message, details, null);
	  }

	  public virtual void throwCappedInternalEvent(EventType? type, NotificationSeverity? severity, string message, ADMap<string, string> details, ADMap<string, object> properties)
	  {
		  AgentEventData eventData = new AgentEventData(ClockUtils.getCurrentTime(), severity, type, details, message);
		  eventData.setEventProperties(properties);
		eventGenerationService.addApplicationEventIgnoreLimits(eventData);
		lastGeneratedEvents.put(Convert.ToString(type), new ADLong(ClockUtils.getCurrentTime()));
	  }

	  public virtual void throwCappedInternalEvent(EventType? type, NotificationSeverity? severity, string message, ADMap<string, string> details, ADMap<string, object> properties, EntityDefinition def, string subType)
	  {
		  AgentEventData eventData = new AgentEventData(ClockUtils.getCurrentTime(), severity, type, details, message);
		  eventData.setEventProperties(properties);
		  eventData.setTriggeredEntity(def);
		  eventData.setSubType(subType);
		eventGenerationService.addApplicationEventIgnoreLimits(eventData);
		lastGeneratedEvents.put(Convert.ToString(type), new ADLong(ClockUtils.getCurrentTime()));
	  }

	  public virtual void throwCappedInternalEvent(string eventTypeKey, string message, ADMap<string, string> details)
	  {
		  // Always builds a WARN AGENT_EVENT and records its time under the given key rather than
		  // the type. This is the overload EventGenerationService uses for its cap-reached event.
		  AgentEventData eventData = new AgentEventData(ClockUtils.getCurrentTime(), NotificationSeverity.WARN, EventType.AGENT_EVENT, details, message);
		  eventGenerationService.addApplicationEventIgnoreLimits(eventData);
		lastGeneratedEvents.put(eventTypeKey, new ADLong(ClockUtils.getCurrentTime()));
	  }

	  // For events not inside build
	  public virtual void throwInternalEvent(string message, ADMap<string, string> details)
	  {
		  AgentEventData eventData = new AgentEventData(ClockUtils.getCurrentTime(), NotificationSeverity.WARN, EventType.AGENT_EVENT, details, message);
		  // Goes through the capped add, so this event can be dropped when the queues are full,
		  // and dropping it can itself raise the cap-reached event. No time is recorded, so it is
		  // not throttled here.
		  eventGenerationService.addApplicationEvent(eventData);
	  }


	}
}
