using com.alvirel.ee.agent.commonservices.eventgeneration.events;
using com.alvirel.ee.events;

namespace com.alvirel.ee.agent.commonservices.eventgeneration
{
	/// <summary>
	/// Extends IShutdownHook, so callers on the shutdown path can call flush() on this service
	/// directly.
	/// </summary>
	public interface IEventGenerationService : IShutdownHook
	{

		/// <summary>
		/// Events are handed to this subscriber. IEventSubscriber.isReady reports whether it can
		/// publish yet.
		/// </summary>
		void setEventSubscriber(IEventSubscriber eventSubscriber);

		/// <summary>
		/// This method is called when the data that needs to be sent should no longer be sent but is </br>
		/// to be cached in memory If the memory needed exceeds the assigned return amount data will </br>
		/// then be removed in the order the data was gathered. (a false positive when removing data
        /// indicates that a snapshot has been resumed and the events have been removed to conserve
        /// memory) </summary>
		void hotDisable();

		/// <summary>
		/// This method is called when the data that needs to be sent should be sent normally again.
		/// </summary>
		void hotEnable();

		/// <returns> true if the 
		/// event queue is full </returns>
		bool isEventQueueLimitReached();

		/// <summary>
		/// This is the per-BT counterpart of isEventQueueLimitReached. It is keyed by the same btID
		/// that addBTEvent and addBTEventIgnoreLimits take.
		/// </summary>
		bool isBTEventQueueLimitReached(long btID);

        /// <returns> max number of events to store before flush.  </returns>
        int getMaxEventSize();

		/// <summary>
		/// This sets the limit that getMaxEventSize returns. The per-BT limit is set separately
		/// through setMaxBTEventSize.
		/// </summary>
		void setMaxEventSize(int maxEventSize);

        /// <returns> max number of events to store for each BT. Overrides DEFAULT_MAX_BT_EVENT_SIZE_DEFAULT.  </returns>
		int getMaxBTEventSize();

		void setMaxBTEventSize(int maxBTEventSize);

		/// <summary>
		/// Exposes the generator for events raised by the agent itself, as opposed to the
		/// add...Event entry points.
		/// </summary>
		InternalEventGenerator getInternalEventGenerator();

		/// <param name="agentEventData"> </param>
		void addApplicationEventIgnoreLimits(AgentEventData agentEventData);

        /// <param name="agentEventData"> </param>
        void addApplicationEvent(AgentEventData agentEventData);

		/// <param name="btID"> </param>
		/// <param name="btEvent"> </param>
		void addBTEventIgnoreLimits(long btID, BTEventData btEvent);

		/// <param name="btID"> </param>
		/// <param name="btEvent"> </param>
		void addBTEvent(long btID, BTEventData btEvent);

		/// <param name="machineEventData"> </param>
		void addMachineEvent(MachineEventData machineEventData);

		/// <summary>
		/// Throws PER-Home-E1 event to indicate maximum number of registered events is reached and new events
        /// will not be reported until this event is resolved.
		/// </summary>
		void throwEventCapReachedEvent();
    }

}
