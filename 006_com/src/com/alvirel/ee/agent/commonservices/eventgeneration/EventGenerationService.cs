/*
 * Buffers application, BT and machine events in three bounded queues and publishes them on a
 * fixed-delay schedule, one EventsForTimeslice per run. Producers call the add methods. These drop
 * an event once the combined queue size exceeds maxEventSize, or, for BT events, once that BT's
 * counter exceeds maxBTEventSize. A drop over the total cap raises a cap-reached internal event
 * that is throttled by key. The nested EventPublisher drains the queues, shifts timestamps by the
 * controller time-skew snapshot, appends the timeslice to a retention queue of at most five, and
 * sends retained timeslices oldest first until the subscriber refuses one. hotDisable and
 * hotEnable toggle a volatile flag that every add method checks first.
 */
namespace com.alvirel.ee.agent.commonservices.eventgeneration
{
	using com.alvirel.ee.agent.commonservices.eventgeneration.events;
	using IControllerTimeSkewHandler = com.alvirel.ee.agent.commonservices.timeskewhandling.spi.IControllerTimeSkewHandler;
	using ControllerTimeSkewSnapshot = com.alvirel.ee.agent.commonservices.timeskewhandling.spi.ControllerTimeSkewSnapshot;
	using com.alvirel.ee.agent.util.shared.bounded.collections;
	using ILogger = AlviRel.Log.ILogger;
	using EntityDefinition = com.alvirel.ee.controller.api.dto.EntityDefinition;
	using EventType = com.alvirel.ee.controller.api.constants.EventType;
	using NotificationSeverity = com.alvirel.ee.controller.api.constants.NotificationSeverity;
	using BTEventData = com.alvirel.ee.events.BTEventData;
	using com.alvirel.ee.events;
	using com.alvirel.ee.util.csspecific.collections;
	using IAgentAtomicInteger = com.alvirel.ee.util.spi.IAgentAtomicInteger;
	using AgentTimeUnit = com.alvirel.ee.util.spi.AgentTimeUnit;
	using IAgentScheduledExecutorService = com.alvirel.ee.util.spi.IAgentScheduledExecutorService;
	using IAgentScheduledFuture = com.alvirel.ee.util.spi.IAgentScheduledFuture;
	using IAgentRunnable = com.alvirel.ee.util.csspecific.threads.IAgentRunnable;
	using System.Collections.Generic;

	using com.alvirel.ee.util.csspecific.atomic;
	using ClockUtils = com.alvirel.ee.util.clock.ClockUtils;
	using ClockUtilsHelper = com.alvirel.ee.util.clock.ClockUtilsHelper;
	using CollectionHelper = com.alvirel.ee.util.collections.CollectionHelper;
	using com.alvirel.ee.util.collections;
	using SystemUtilsTranslateable = com.alvirel.ee.util.system.SystemUtilsTranslateable;
	using System;

	public class EventGenerationService : IEventGenerationService, IShutdownHook
	{

	  private readonly ILogger logger;
	  private readonly ILogger infrequentLogger;


	  /// <summary>
	  /// Each queue is built with a bound of 500 of its own, separate from the maxEventSize check
	  /// the add methods apply to the three queues together.
	  /// </summary>
	  private readonly ADConcurrentLinkedQueue<AgentEventData> applicationEvents = new SharedBoundedConcurrentLinkedQueue<AgentEventData>(500);
	  /// <summary>
	  /// Counts, per BT id, the BT events accepted since the last publish cycle that drained BT
	  /// events; it is also cleared by hotDisable.
	  /// </summary>
	  private readonly ADConcurrentHashMap<long?, IAgentAtomicInteger> btCounter = new ADConcurrentHashMap<long?, IAgentAtomicInteger>();
	  private readonly ADConcurrentLinkedQueue<BTEventData> btEvents = new SharedBoundedConcurrentLinkedQueue<BTEventData>(500);
	  private readonly ADConcurrentLinkedQueue<MachineEventData> machineEvents = new SharedBoundedConcurrentLinkedQueue<MachineEventData>(500);

	  //defaulted to 100 per timeslice for now
	  private const int MAX_EVENT_SIZE_FOR_TIMESLICE = 100;
	  /// <summary>
	  /// The check is a strict greater-than made before incrementing, so a BT gets one more event
	  /// than this value: with 20, counts 0 to 20 pass and the 21st accepted event makes the count
	  /// 21, after which further events are dropped.
	  /// </summary>
	  private const int MAX_EVENT_SIZE_FOR_BT_FOR_TIMESLICE = 20;

	  private int maxEventSize;
	  private int maxBTEventSize;

	  private readonly InternalEventGenerator internalEventGenerator;

	  private const string EVENT_CAP_REACHED_KEY = "eventLimitReached";

	  /// <summary>
	  /// Passing -1 makes the other constructor read maxEventSize from the
	  /// "alvirel.agent.maxEvents" property, defaulting to 100.
	  /// </summary>
	  public EventGenerationService(ILogger logger, int publishFrequency, IAgentScheduledExecutorService scheduler, IControllerTimeSkewHandler skewHandler) : this(logger, -1, publishFrequency, scheduler, skewHandler)
	  {
	  }

	  /// <param name="maxEventSize"> The max size of publish queue </param>
	  /// <param name="publishFrequency"> The frequency used to publish to Backend </param>
	  public EventGenerationService(ILogger logger, int maxEventSize, int publishFrequency, IAgentScheduledExecutorService scheduler, IControllerTimeSkewHandler skewHandler)
	  {
		this.logger = logger;
		// Used for the drop warnings, which could otherwise be written on every rejected event.
		this.infrequentLogger = AlviRel.Log.LogManager.CreateRateLimitLogger(logger, 5, 60000);
		this.skewHandler = skewHandler;

		// Any value of zero or less, not only -1, falls back to the "alvirel.agent.maxEvents"
		// property.
		this.maxEventSize = maxEventSize <= 0 ? SystemUtilsTranslateable.getIntProperty("alvirel.agent.maxEvents", MAX_EVENT_SIZE_FOR_TIMESLICE) : maxEventSize;
		this.maxBTEventSize = MAX_EVENT_SIZE_FOR_BT_FOR_TIMESLICE;
		this.eventPublisher = new EventPublisher(this);
		// Publishing is scheduled from inside the constructor, with both the initial delay and the
		// period set to publishFrequency milliseconds. If a run happens before setEventSubscriber,
		// it throws inside its try block, but the timeslice it built is already in the retention
		// queue and is sent on a later run.
		this.eventPublisherFuture = scheduler.scheduleWithFixedDelay(eventPublisher, publishFrequency, publishFrequency, AgentTimeUnit.MILLISECONDS);

		//Init InternalEventGenerator
		internalEventGenerator = new InternalEventGenerator(this);
		retentionQueue = new LinkedListImpl<EventsForTimeslice>();

		if (logger.IsDebugEnabled)
		{
		  logger.Debug($"Started Event Service Publish Frequency [{publishFrequency}], and max event size [{maxEventSize}]");
		}
	  }

	  public virtual void setEventSubscriber(IEventSubscriber eventSubscriber)
	  {
		this.eventSubscriber = eventSubscriber;
	  }

	  /// <summary>
	  /// The flag is set before the queues are cleared, so adds arriving during the clear are
	  /// rejected rather than refilling the queues. The retention queue is not touched, so
	  /// timeslices already built are still sent.
	  /// </summary>
	  public virtual void hotDisable()
	  {
		blockEventGeneration = true;
		clearEventQueues();
	  }

	  public virtual void hotEnable()
	  {
		blockEventGeneration = false;
	  }

	  private void clearEventQueues()
	  {
		btEvents.clear();
		machineEvents.clear();
		applicationEvents.clear();
		btCounter.clear();
	  }

	  private int TotalEventSize
	  {
		  get
		  {
			// Recomputed on every call by summing the three queue sizes one after another, so it
			// is not a single snapshot while other threads are adding.
			return CollectionHelper.queueSize<AgentEventData>(applicationEvents) + CollectionHelper.queueSize<BTEventData>(btEvents) + CollectionHelper.queueSize<MachineEventData>(machineEvents);
		  }
	  }

	  public virtual int getMaxEventSize()
	  {
		return maxEventSize;
	  }

	  public virtual void setMaxEventSize(int maxEventSize)
	  {
		this.maxEventSize = maxEventSize;
	  }

	  public virtual int getMaxBTEventSize()
	  {
		return maxBTEventSize;
	  }

	  public virtual void setMaxBTEventSize(int maxBTEventSize)
	  {
		this.maxBTEventSize = maxBTEventSize;
	  }


	  public virtual bool isEventQueueLimitReached()
	  {
		 // Strict comparison: with maxEventSize 100 this is still false at 100 buffered events.
		 return TotalEventSize > maxEventSize;
	  }

	  public virtual bool isBTEventQueueLimitReached(long btID)
	  {
		return getEventSizeForBT(btID).get() > maxBTEventSize;
	  }

	  public virtual InternalEventGenerator getInternalEventGenerator()
	  {
		return internalEventGenerator;
	  }


	  /// <summary>
	  /// Creates a zero counter on first use for a BT id. Publish clears the map, so counters start
	  /// again at zero after each drained cycle.
	  /// </summary>
	  private IAgentAtomicInteger getEventSizeForBT(long btID)
	  {
		IAgentAtomicInteger eventSizeForBT = btCounter.get(btID);
		if (eventSizeForBT == null)
		{
		  eventSizeForBT = new AgentAtomicIntegerImpl(0);
		  btCounter.put(btID, eventSizeForBT);
		}

		return eventSizeForBT;
	  }

	  /// <summary>
	  /// Checks only the disable flag. InternalEventGenerator uses this path, so the cap-reached
	  /// event itself gets through when the queues are over the cap.
	  /// </summary>
	  public virtual void addApplicationEventIgnoreLimits(AgentEventData agentEventData)
	  {
		  if (blockEventGeneration)
		  {
			  return;
		  }
		  applicationEvents.add(agentEventData);
	  }

	  public virtual void addApplicationEvent(AgentEventData agentEventData)
	  {
		  if (blockEventGeneration)
		  {
			  return;
		  }
		  // The cap is checked before adding, so the total can reach maxEventSize + 1: with 100,
		  // an add at 100 buffered events passes and makes 101, and the next add is dropped.
		  if (TotalEventSize > maxEventSize)
		{
		  infrequentLogger.Warn($"Dropping event as size exceeded the max events size for the timeslice [{maxEventSize}]");
		  throwEventCapReachedEvent();
		  return;
		}
		applicationEvents.add(agentEventData);
	  }

	  public virtual void addBTEventIgnoreLimits(long btID, BTEventData btEvent)
	  {
		  if (blockEventGeneration)
		  {
			  return;
		  }
		  btEvents.add(btEvent);
	  }

	  public virtual void addBTEvent(long btID, BTEventData btEvent)
	  {
		  if (blockEventGeneration)
		  {
			  return;
		  }
		  // Same total-cap rule as application events, but the drop message goes to the debug log,
		  // not the rate-limited logger.
		  if (TotalEventSize > maxEventSize)
		{
		  if (logger.IsDebugEnabled)
		  {
			logger.Debug($"Dropping event as size exceeded the max events size for the timeslice [{maxEventSize}]");
		  }
		  throwEventCapReachedEvent();
		  return;
		}

		IAgentAtomicInteger eventSize = getEventSizeForBT(btID);
		// Evaluated only after the total-cap check passes, so hitting the per-BT cap raises no
		// cap-reached event.
		if (eventSize.get() > maxBTEventSize)
		{
		  if (logger.IsDebugEnabled)
		  {
			logger.Debug($"Dropping event as size exceeded the max events size for the BT in this timeslice [{maxBTEventSize}]");
		  }
		  return;
		}

		// The counter is only incremented for events that are actually queued.
		eventSize.incrementAndGet();
		btEvents.add(btEvent);
	  }

	  public virtual void addMachineEvent(MachineEventData machineEventData)
	  {

		  if (blockEventGeneration)
		  {
			  return;
		  }
		  if (TotalEventSize > maxEventSize)
		{
		  infrequentLogger.Warn($"Dropping event as size exceeded the max events size for the timeslice [{maxEventSize}]");
		  throwEventCapReachedEvent();
		  return;
		}
		machineEvents.add(machineEventData);
	  }

	  public virtual void throwEventCapReachedEvent()
	  {
		// The key is recorded by throwCappedInternalEvent(string, ...), so at most one cap-reached
		// event is raised per 1800000 ms window.
		if (internalEventGenerator.lastEventTimedOut(EVENT_CAP_REACHED_KEY))
		{
		  string message = "The limit of [" + maxEventSize + "] events/min for processing/sending events has been reached on this node.";
		  logger.Info($"Sending event-cap-reached event as size exceeded the max events size for the timeslice [{maxEventSize}]");
		  internalEventGenerator.throwCappedInternalEvent(EVENT_CAP_REACHED_KEY, message, null);
		}
	  }

	  /// <summary>
	  /// Used at shutdown. If any events are buffered and cancel returns true, run is called once
	  /// on this thread to publish them. If the queues are empty, nothing is published, even if the
	  /// retention queue still holds unsent timeslices.
	  /// </summary>
	  public virtual void flush()
	  {
		if (TotalEventSize > 0)
		{
		  logger.Info("Cancelling event publishing future before shutdown.");
		  if (eventPublisherFuture.cancel(2000))
		  {
			logger.Info("Flushing events");
			eventPublisher.run();
		  }
		  else
		  {
			  logger.Warn("Wasn't able to send events before shutting down");
		  }
		}
		else
		{
		  logger.Info("No events to flush.");
		  eventPublisherFuture.cancel(false);
		}
	  }

	  //Runnable that continuously publishes every configured time-period
	  internal class EventPublisher : IAgentRunnable
	  {
		private readonly EventGenerationService egs;
		internal EventPublisher(EventGenerationService egs)
		{
		  this.egs = egs;
		}

		/// <summary>
		/// Builds one timeslice per call. The timeslice is stamped with the skew-adjusted current
		/// time, rounded to the minute by getDateRoundedToMinute.
		/// </summary>
		public virtual void run()
		{
		  try
		  {
			//rounding since the Controller expects events to be for a continuous minute.
			ControllerTimeSkewSnapshot timeSkewSnapshot = egs.skewHandler.getTimeSkewSnapshot();
			DateTime publishTime = ClockUtilsHelper.getDateRoundedToMinute(timeSkewSnapshot.adjustForSkew(ClockUtils.getCurrentTime()));
			if (egs.logger.IsTraceEnabled)
			{
			  egs.logger.Trace($"Publishing {egs.TotalEventSize} events for the timeslice.");
			}

			EventsForTimeslice eventsToPublish = new EventsForTimeslice(publishTime);
			List<AgentEventData> applicationEvents;
			// Empty categories are skipped, so the timeslice keeps the empty lists set by its
			// constructor.
			if (!egs.applicationEvents.isEmpty())
			{
			  applicationEvents = new SharedBoundedArrayList<AgentEventData>(500);
			  // The queue is drained event by event, so an event added meanwhile is either taken
			  // now or left for the next cycle.
			  egs.applicationEvents.drainTo(applicationEvents);
			  if (egs.logger.IsDebugEnabled)
			  {
				egs.logger.Debug($"Publishing {applicationEvents.Count} Application events for the timeslice.");
			  }
			  adjustEventDataTimeStampWithSkew(applicationEvents, timeSkewSnapshot);
			  eventsToPublish.setApplicationEvents(applicationEvents);
			}

			List<BTEventData> btEvents;
			if (!egs.btEvents.isEmpty())
			{
			  btEvents = new SharedBoundedArrayList<BTEventData>(500);
			  egs.btEvents.drainTo(btEvents);
			  if (egs.logger.IsDebugEnabled)
			  {
				egs.logger.Debug($"Publishing {btEvents.Count} BT events for the timeslice.");
			  }
			  adjustEventDataTimeStampWithSkew(btEvents, timeSkewSnapshot);
			  eventsToPublish.setBtEvents(btEvents);
			  // BT counters are reset only in cycles that drained BT events, which gives each BT a
			  // fresh allowance for the next cycle.
			  egs.btCounter.clear();
			}

			List<MachineEventData> machineEvents;
			if (!egs.machineEvents.isEmpty())
			{
			  machineEvents = new SharedBoundedArrayList<MachineEventData>(500);
			  egs.machineEvents.drainTo(machineEvents);
			  if (egs.logger.IsDebugEnabled)
			  {
				egs.logger.Debug($"Publishing {machineEvents.Count} machine events for the timeslice.");
			  }
			  adjustEventDataTimeStampWithSkew(machineEvents, timeSkewSnapshot);
			  eventsToPublish.setMachineEvents(machineEvents);
			}


			//check if there was already events completed. Throw away those complete events. FIFO
			if (egs.retentionQueue.Count >= MAX_TIMESLICES_TO_RETAIN_AND_RETRY)
			{
			  EventsForTimeslice throwAway = egs.retentionQueue.poll();
			  egs.logger.Warn($"The retention queue is at full capacity [{MAX_TIMESLICES_TO_RETAIN_AND_RETRY}]. Dropping events for timeslice [{throwAway.getTimesliceEndTimestamp()}] to accomodate events for timeslice [{eventsToPublish.getTimesliceEndTimestamp()}]");
			}
			egs.retentionQueue.offer(eventsToPublish);



			//poll and publish eventsToPublish.
			while (!egs.retentionQueue.isEmpty())
			{
			  EventsForTimeslice eventToSend = egs.retentionQueue.peek();
			  if (egs.eventSubscriber.publish(eventToSend))
			  {
				egs.retentionQueue.poll();
			  }
			  else
			  {
				//If unable to write to the pipe, log a warning, and stop trying. Will try in next cycle after 1min.
				if (egs.eventSubscriber.isReady())
				{
				  egs.logger.Warn($"Failed to send events for timeslice [{eventToSend.getTimesliceEndTimestamp()}]. The agent will try to resend the events again during the next 1 min window.");
				}
				break;
			  }
			}
		  }
		  catch (Exception e)
		  {
			// Every exception is logged here instead of propagating out of run, including a
			// failure in the skew handler or in publish.
			egs.logger.Warn(e, "Error publishing events");
		  }
		}

		/// <summary>
		/// Rewrites timestamps in place on the drained events, and only when the snapshot reports
		/// skew. An end time of 0 or less is left as is; only positive end times are adjusted.
		/// </summary>
		private void adjustEventDataTimeStampWithSkew<T1>(IList<T1> allEventData, ControllerTimeSkewSnapshot timeSkewSnapshot) where T1 : com.alvirel.ee.events.AgentEventData
		{
		  if (timeSkewSnapshot.isTimeSkewed)
		  {
			foreach (AgentEventData adjustedEventDataTimeStamp in allEventData)
			{
			  long adjustedEventTimestamp = timeSkewSnapshot.adjustForSkew(adjustedEventDataTimeStamp.getTimestamp());
			  adjustedEventDataTimeStamp.setTimestamp(adjustedEventTimestamp);
			  if (adjustedEventDataTimeStamp.getEndTime() > 0)
			  {
				long adjustedEventEndTimestamp = timeSkewSnapshot.adjustForSkew(adjustedEventDataTimeStamp.getEndTime());
				adjustedEventDataTimeStamp.setEndTime(adjustedEventEndTimestamp);
			  }
			}
		  }
		}
	  }

	  private IEventSubscriber eventSubscriber;

	  private readonly IControllerTimeSkewHandler skewHandler;

	  /// <summary>
	  /// Volatile, so a hotDisable on one thread is seen by add calls on others.
	  /// </summary>
	  private volatile bool blockEventGeneration;
	  private const int MAX_TIMESLICES_TO_RETAIN_AND_RETRY = 5;
	  /// <summary>
	  /// FIFO of timeslices that have been built but not yet accepted by the subscriber. Only
	  /// EventPublisher.run reads it and changes it.
	  /// </summary>
	  private readonly ILinkedList<EventsForTimeslice> retentionQueue;
	  private readonly EventPublisher eventPublisher;
	  private readonly IAgentScheduledFuture eventPublisherFuture;
	}
}
