using System;

using com.alvirel.ee.agent.commonservices.eventgeneration;
using com.alvirel.ee.events;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.reflect;
using com.alvirel.ee.util.system;

namespace com.alvirel.ee.agent.util.shared.bounded.collections.safety {

	/// <summary>
	/// Base for actions that pause work on a shared bounded collection once it passes capacity.
	/// Subclasses supply the logger and the concrete raise and lower steps. This class reports each
	/// change as a warning event and keeps checking until the collection has drained.
	/// </summary>
	public abstract class ASharedCustomAction : com.alvirel.ee.util.collections.bounded.safety.ISharedCapacityListener {

		private static readonly string runtimeMinutes ;
		private static long DEFAULT_RUNTIME_MINUTES;

		private static readonly string propMaxPoolSize;
		private static readonly string propAvgSize;
		private static readonly string propPoolType;
		private static readonly string propMaxCapacity;

		protected internal long followUpDelayInSeconds;
		private readonly IEventGenerationService eventService;
		private readonly IScheduler scheduler;
		protected internal readonly string raiseBarrierDesc;
		protected internal readonly string lowerBarrierDesc;

		/// <summary>
		/// Indicates that a barrier condition has been raised.
		/// 
		/// In this context, we raise the barrier if the associated bounded-capacity collection
		/// has exceeded its capacity.
		/// </summary>
		protected internal volatile bool barrierRaised = false;

		/// <summary>
		/// Indicates whether or not this class is disabled by default.
		/// </summary>
		protected internal volatile bool disabled = false;

		/// <summary>
		/// The reference to our follow-up task.
		/// 
		/// This member will be valid ONLY after the raiseBarrier() operation has been
		/// called AND only if followUpDelayInSeconds is greater than zero.
		/// </summary>
		protected internal volatile IFuture followUpFuture = null;


		/// <summary>
		/// Retrieves the child implementation of this class' logger. </summary>
		/// <returns> the logger </returns>
		protected internal abstract global::com.alvirel.util.org.apache.log4j.ILogger getLogger();

		/// <summary>
		/// Raises a barrier for all threads that make use of the passed in collection.
		/// </summary>
		/// <param name="collection"> - The bounded collection for which to raise the barrier. </param>
		protected internal abstract void raiseBarrier(com.alvirel.ee.util.collections.bounded.IBoundedCollection collection);

		/// <summary>
		/// Lowers the existing barrier for all threads that make use of the passed in collection.
		/// </summary>
		/// <param name="collection"> - The bounded collection for which to lower the barrier.</param>
		protected internal abstract void lowerBarrier(com.alvirel.ee.util.collections.bounded.IBoundedCollection collection);

		/// <summary>
		/// Initializes the instance of this class.
		/// </summary>
		/// <param name="eventService"> - The event generation service to use for logging start/end events.
		/// </param>
		/// <param name="scheduler"> - The scheduler service to use for scheduling notifications.
		/// </param>
		/// <param name="raiseBarrierDesc"> - A human readable description used in agent logging.
		/// </param>
		/// <param name="lowerBarrierDesc"> - A human readable description used in agent logging.
		/// </param>
		protected internal ASharedCustomAction(IEventGenerationService eventService, IScheduler scheduler, string raiseBarrierDesc, string lowerBarrierDesc)
		{
			this.eventService = eventService;
			this.scheduler = scheduler;
			this.raiseBarrierDesc = raiseBarrierDesc;
			this.lowerBarrierDesc = lowerBarrierDesc;
			// The setting is in minutes and the scheduler is given seconds, so the default of 5
			// minutes becomes a 300-second delay.
			this.followUpDelayInSeconds = ASharedCustomAction.DEFAULT_RUNTIME_MINUTES * 60L;
		}

		/// <summary>
		/// Runs once per scheduled delay. It reschedules itself until the collection's size falls
		/// below its average runtime size.
		/// </summary>
		protected internal sealed class FollowUpTask : IRunnable
		{
			public FollowUpTask(ASharedCustomAction action, com.alvirel.ee.util.collections.bounded.IBoundedCollection collection)
			{

				this.action = action;
				this.collection = collection;
			}

			private readonly com.alvirel.ee.util.collections.bounded.IBoundedCollection collection;
			private readonly ASharedCustomAction action;

			public void  run()
			{
				// The barrier is lowered only when size is strictly below AvgMaxRuntimeSize. A
				// size equal to the average keeps the barrier raised.
				if (collection.Size < collection.Description.AvgMaxRuntimeSize)
				{
					action.lowerBarrierAndNotify(collection);
					return;
				}
				// The collection is still too large, so a warning is sent again and another check
				// is queued.
				String msg = String.Format("400c122e-826f-4330-81f1-cea5f64f5b60", DEFAULT_RUNTIME_MINUTES);
				action.notificationEvent(msg, collection);
				action.scheduleFollowUp(collection);
			}
		}

		/// <summary>
		/// Event handler triggered when capacity has been exceeded.
		/// 
		/// This procedure raises a barrier within the system to limit the amount of
		/// data that's permitted to be written to the underlying capacity-bound collection.
		/// 
		/// It will also schedule a deferred task to periodically clear the collection
		/// such that new data can be inserted into it.
		/// </summary>
		public virtual void aboveCapacity(com.alvirel.ee.util.collections.bounded.IBoundedCollection collection)
		{

			// The lock keeps two threads that overflow at once from both raising the barrier and
			// scheduling two follow-up tasks.
			lock (this)
			{

				// If the barrier has already been raised, then simply return.
				if (barrierRaised)
				{
					if (getLogger().isDebugEnabled())
					{
						getLogger().debug("ddd2a35d-fbe2-43d9-85c0-c9d8fc4f7583" + this.raiseBarrierDesc + "7c9c6d1b-080c-4e72-8999-c74e69095ef3");
					}
					return;
				}

				// This check comes after the barrier check, so a barrier that is already raised
				// stays raised even if the action is disabled later.
				if (disabled)
				{
					getLogger().info("3f1c7a52-6e0b-4d8a-9b27-51c4e8a0d6f3" + raiseBarrierDesc + "b8e2d914-0c73-4a5f-8e61-2d9f7c3b4a05");
					return;
				}

				// Otherwise, the barrier hasn't been raised yet
				String msg = String.Format("2a0e93a9b74245c78e4925448a2d70ca", raiseBarrierDesc, ActionEventType.ABOVE_CAPACITY.ToString());

				// Log the information messages
				notificationEvent(msg, collection);

				// Call the child implementations raise barrier.
				raiseBarrier(collection);

				// Set the barrier raised flag to true (so we don't do it twice).
				barrierRaised = true;

				// Push a follow-up task onto the queue
				scheduleFollowUp(collection);

			}

		}

		/// <summary>
		/// Schedule a task that will attempt to clear the error condition (i.e.-Resume the
		/// Transaction Monitor.
		/// </summary>
		private void scheduleFollowUp(com.alvirel.ee.util.collections.bounded.IBoundedCollection collection)
		{

			if (getLogger().isDebugEnabled())
			{
				getLogger().debug("a60d6279-3ad7-4b5c-a8d7-8c3a03991c53" + raiseBarrierDesc);
			}

			// We use this future, should we need to cancel our follow-up task later
			followUpFuture = scheduler.schedule(new FollowUpTask(this, collection), followUpDelayInSeconds, TimeUnit.SECONDS);
		}

		/// <summary>
		/// Remove the barrier and begin processing events again. </summary>
		private void lowerBarrierAndNotify(com.alvirel.ee.util.collections.bounded.IBoundedCollection collection)
		{

			// Log the below capacity message
			String msg = String.Format("5dd4825d-8f08-4a27-8dc9-bbffb681992a", lowerBarrierDesc, ActionEventType.BELOW_CAPACITY);
			// The event is sent before lowerBarrier runs, so it reports the size that allowed the
			// resume.
			notificationEvent(msg, collection);

			// Perform child class specific barrier release
			lowerBarrier(collection);

			// Reset the barrier
			barrierRaised = false;
		}

		/// <summary>
		/// Indicates whether or not the barrier has been raised. </summary>
		/// <returns> true if the barrier has been raised, false otherwise. </returns>
		public virtual bool isBarrierRaised()
		{
			// barrierRaised is volatile, so this read needs no lock.
			return barrierRaised;
		}

		/// <summary>
		/// Lowers the barrier (if raised) and cancels the follow-up task (if still scheduled).
		/// </summary>
		public virtual void reset()
		{
			// Uses the same lock as aboveCapacity, so a reset cannot interleave with raising the
			// barrier.
			lock (this)
			{
				if (followUpFuture != null)
				{
					// The future is cleared after cancelling, so a second reset does nothing.
					followUpFuture.cancel(true);
					followUpFuture = null;
				}

				barrierRaised = false;

			}
		}

		/// <summary>
		/// Logs the collection's description, size, average size and capacity. It also sends them
		/// as properties of a WARN agent event with the transaction-monitoring-paused subtype.
		/// </summary>
		private void notificationEvent(string msg, com.alvirel.ee.util.collections.bounded.IBoundedCollection collection)
		{
			string collectionDesc = collection.Description.Description;
			string maxCapacity = collection.Description.MaxCapacity;
			int actualSize = collection.Size;
			int avgRuntimeSize = collection.Description.AvgMaxRuntimeSize;

			// Stuff the information into an AdEvent and send it to the agent log Service
			IMap<string, string> props = new HashMap<string, string>();
			props.put(propPoolType, collectionDesc);
			props.put(propMaxPoolSize, Convert.ToString(actualSize));
			props.put(propAvgSize, Convert.ToString(avgRuntimeSize));
			props.put(propMaxCapacity, maxCapacity);

			// The reason slot holds the collection's short type name, not an ActionEventType.
			String shortMsg = String.Format("Message [{0}], Reason [{1}], size [{2}], avgsize [{3}], maxCapacity [{4}], poolType [{5}]", msg, ReflectionUtils.InstanceTypeShortName(collection.GetType()), actualSize, avgRuntimeSize, maxCapacity, collectionDesc);
			
			getLogger().info(shortMsg);

			// Transaction Monitoring has been Paused, so notify the Controller
			// about this occurrence. Note that even if the Controller service
			// is not accessible, it is not a problem, because the Controller,
			// if not accessible would have already sent a pause instruction.
			com.alvirel.ee.events.AgentEventData evt = new com.alvirel.ee.events.AgentEventData(AdClock.TimeInNanos(), NotificationSeverity.WARN, EventType.AGENT_EVENT, props, shortMsg);
			evt.setSubType(AgentEventSubtypeConstants.TRANSACTION_MONITORING_PAUSED);
			eventService.addApplicationEvent(evt);
		}

		/// <summary>
		/// Typesafe names for capacity events. ToString gives the value that is written into
		/// messages.
		/// </summary>
		protected internal class ActionEventType
		{
			public static readonly ActionEventType ABOVE_CAPACITY = new ActionEventType("above_capacity");
			public static readonly ActionEventType BELOW_CAPACITY = new ActionEventType("below_capacity");

			private string name;

			private ActionEventType(string name)
			{
				this.name = name;
			}

			public override string ToString()
			{
				return name;
			}
		}
		static ASharedCustomAction()
		{
			runtimeMinutes = "c794c4f9-7a08-4c64-a193-5eaf4688e109";
			// If the configured value does not yield a number, 5 minutes is passed as the
			// fallback.
			DEFAULT_RUNTIME_MINUTES = ConversionUtil.ToLong(runtimeMinutes, 5L);
			propMaxPoolSize = "match_engine_pool_max";
			propAvgSize = "match_engine_pool_avg_size";
			propPoolType = "match_engine_pool";
			propMaxCapacity = "match_engine_pool_max_capacity";
		}
	}

}
