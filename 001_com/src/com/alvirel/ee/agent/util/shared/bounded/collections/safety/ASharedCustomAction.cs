/*
 * Base for actions on bounded collections that raise a barrier once a collection goes above
 * capacity and then poll until the barrier can be lowered. aboveCapacity holds the instance lock
 * and returns early if a barrier is already raised or the action is disabled. Otherwise it sends a
 * warning event, calls the subclass raiseBarrier, sets barrierRaised and schedules a FollowUpTask.
 * Each FollowUpTask checks isSafeToLowerBarrier: if it passes, it reports the change, calls
 * lowerBarrier and clears the flag; if not, it reports again and schedules the next check. reset
 * cancels the pending check and clears the flag without calling lowerBarrier.
 */
using AlviRel.Log;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.events;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.util.reflect;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.system;

namespace com.alvirel.ee.agent.util.shared.bounded.collections.safety
{
    using com.alvirel.ee.agent.commonservices.eventgeneration;
    using com.alvirel.ee.util.collections.bounded;
    using com.alvirel.ee.util.collections.bounded.safety;
    using System;
    using System.Runtime.CompilerServices;

    public abstract class ASharedCustomAction : ICustomAction
    {
      // 5 minutes - translates to wait time between attempts to check collection and lower barrier
      private static long DEFAULT_FOLLOW_UP_DELAY_IN_MINUTES = SystemUtilsTranslateable.getLongProperty(ACTION_FOLLOW_UP_DELAY_PROPERTY, 5);
      private const string ACTION_FOLLOW_UP_DELAY_PROPERTY = "action-follow-up-delay";

      /// <summary>
      /// With the default of 5 minutes this is 300 seconds. Only scheduleFollowUp reads it, so a
      /// subclass that changes it affects only checks scheduled afterwards.
      /// </summary>
      protected internal long followUpDelayInSeconds = ASharedCustomAction.DEFAULT_FOLLOW_UP_DELAY_IN_MINUTES * 60;
      private readonly IEventGenerationService eventService;
      private readonly IAgentScheduledExecutorService scheduler;
      protected internal readonly string raiseBarrierDesc;
      protected internal readonly string lowerBarrierDesc;

      /// <summary>
      /// These flags are volatile because follow-up tasks and reset read and write them without the
      /// lock that aboveCapacity holds.
      /// </summary>
      protected internal volatile bool barrierRaised = false;
      /// <summary>
      /// disabled is checked only in aboveCapacity, so setting it does not stop a follow-up that is
      /// already pending.
      /// </summary>
      protected internal volatile bool disabled = false;
      /// <summary>
      /// This holds only the most recently scheduled check. Each reschedule replaces it, so reset
      /// can cancel the one that is pending.
      /// </summary>
      protected internal volatile IAgentScheduledFuture followUpFuture = null;

      private const string CURRENT_SIZE = "current size";
      private const string MAX_SIZE = "max size";
      private const string PROPERTY_NAME = "property name";
      private const string SERVICE_NAME = "service name";

      protected internal abstract ILogger getLogger();

      protected internal abstract void raiseBarrier(IBoundedCollection collection);

      protected internal abstract void lowerBarrier(IBoundedCollection collection);

      protected internal ASharedCustomAction(IEventGenerationService eventService, IAgentScheduledExecutorService scheduler, string raiseBarrierDesc, string lowerBarrierDesc)
      {
        this.eventService = eventService;
        this.scheduler = scheduler;
        this.raiseBarrierDesc = raiseBarrierDesc;
        this.lowerBarrierDesc = lowerBarrierDesc;
      }

      protected internal virtual bool isSafeToLowerBarrier(IBoundedCollection collection)
      {
        // The test is strictly below the limit. A collection at exactly its limit, for example 100
        // of 100, keeps the barrier raised.
        return collection.getCurrentSize() < collection.getBoundsEnforcer().getUpperLimit();
      }

      /// <summary>
      /// The instance lock makes concurrent over-capacity calls raise the barrier only once.
      /// </summary>
      [MethodImpl(MethodImplOptions.Synchronized)]
      public virtual void aboveCapacity(IBoundedCollection collection)
      {
        // This is tested before disabled, so while a barrier is up a call is logged as skipped
        // even if the action is disabled.
        if (barrierRaised)
        {
          getLogger().Debug($"[{raiseBarrierDesc}] was already called, this invocation will be skipped");
          return;
        }
        else if (disabled)
        {
          getLogger().Info($"Attempt to [{raiseBarrierDesc}] ignored as the override flag is set");
          return;
        }

        // barrierRaised is set only after raiseBarrier returns. If raiseBarrier throws, the flag
        // stays false and no follow-up is scheduled.
        notifyAndRaiseBarrier(collection);
        scheduleFollowUp(collection);
      }

      private void scheduleFollowUp(IBoundedCollection collection)
      {
          getLogger().Debug($"Scheduling follow-up task to attempt to un-{raiseBarrierDesc}");
          var followUpTask = new FollowUpTask(this, collection);
          followUpFuture = scheduler.schedule(followUpTask, followUpDelayInSeconds, AgentTimeUnit.SECONDS);
      }

      protected internal sealed class FollowUpTask : IAgentRunnable
      {
        private readonly ASharedCustomAction action;
        private readonly IBoundedCollection collection;

        public FollowUpTask(ASharedCustomAction action, IBoundedCollection collection)
        {
          this.action = action;
          this.collection = collection;
        }

        public void run()
        {
          // The task reschedules itself with no retry limit until the collection drops below its
          // limit or reset cancels it.
          if (action.isSafeToLowerBarrier(this.collection))
          {
            action.notifyAndLowerBarrier(this.collection);
            return;
          }

          var eventMessage = $"Collection still at or above capacity. Will re-check in {DEFAULT_FOLLOW_UP_DELAY_IN_MINUTES} minute(s)";
          action.sendEvent(eventMessage, this.collection);
          action.getLogger().Debug(eventMessage);
          // Schedule another follow-up
          action.scheduleFollowUp(this.collection);
        }
      }

      private void notifyAndRaiseBarrier(IBoundedCollection collection)
      {
        // ActionEventType's ToString supplies the readable reason text.
        var eventMessage = "[" + raiseBarrierDesc + "] triggered due to [" + ActionEventType.ABOVE_CAPACITY + "]";
        sendEvent(eventMessage, collection);

        getLogger().Debug($"Performing: {eventMessage}");
        raiseBarrier(collection);

        // The flag is set only after the subclass has actually raised the barrier.
        barrierRaised = true;
      }

      private void notifyAndLowerBarrier(IBoundedCollection collection)
      {
        var eventMessage = $"[{lowerBarrierDesc}] triggered due to [{ActionEventType.BELOW_CAPACITY}]";
        sendEvent(eventMessage, collection);
        
        getLogger().Debug($"Performing: {eventMessage}");
        lowerBarrier(collection);

        // Clearing the flag lets a later aboveCapacity call raise the barrier again.
        barrierRaised = false;
      }

      public virtual bool isBarrierRaised()
      {
        return barrierRaised;
      }

      public virtual void reset()
      {
        // The barrier is left as the subclass set it; only the pending check and the flag are
        // cleared.
        if (followUpFuture != null)
        {
          followUpFuture.cancel(true);
          followUpFuture = null;
        }

        barrierRaised = false;
      }

      /// <summary>
      /// Builds a context map from the four label constants, logs the same details at Info level,
      /// and posts them as a WARN agent event. Raise, lower and re-check messages all pass through
      /// here.
      /// </summary>
      private void sendEvent(string eventMessage, IBoundedCollection collection)
      {

        var propertyName = collection.getBoundsEnforcer().getBoundsPropertyName();
        var serviceName = collection.getBoundsEnforcer().getBoundsServiceName();
        var currentSize = collection.getCurrentSize();
        var maxSize = collection.getBoundsEnforcer().getUpperLimit();

        ADMap<string, string> context = new ADHashMap<string, string>();
        context.put(SERVICE_NAME, serviceName);
        context.put(PROPERTY_NAME, propertyName);
        // Sizes go into the map as strings because the map holds only strings.
        context.put(CURRENT_SIZE, Convert.ToString(currentSize));
        context.put(MAX_SIZE, Convert.ToString(maxSize));

        string collectionName = ReflectionUtilityCommon.getName(collection.GetType());
        string logMessageBuffer = $"{eventMessage} - Collection [{collectionName}]: currentSize={currentSize:D}, upperLimit={maxSize:D}, serviceName={serviceName}, boundsPropertyName={propertyName}";
        getLogger().Info(logMessageBuffer);
        
        var eventData = new AgentEventData(ClockUtils.getCurrentTime(), 
                                            NotificationSeverity.WARN,
                                            EventType.AGENT_EVENT,
                                            context, 
                                            logMessageBuffer);
        

        // Every event from this class gets the same subtype, whether it reports a raise, a lower
        // or a re-check.
        eventData.setSubType("Transaction Monitoring Paused");
        eventService.addApplicationEvent(eventData);
      }

      protected internal class ActionEventType
      {
        /// <summary>
        /// These two fixed instances serve only as reason labels in event messages.
        /// </summary>
        public static readonly ActionEventType ABOVE_CAPACITY = new ActionEventType("Collection size above capacity");
        public static readonly ActionEventType BELOW_CAPACITY = new ActionEventType("Collection size below capacity");

        private string text;

        private ActionEventType(string text)
        {
          this.text = text;
        }

        public override string ToString()
        {
          return text;
        }
      }
    }
}
