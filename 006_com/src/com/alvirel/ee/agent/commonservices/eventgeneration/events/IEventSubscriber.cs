namespace com.alvirel.ee.agent.commonservices.eventgeneration.events
{
	public interface IEventSubscriber
	{

		/// <summary>
		/// The bool result reports the outcome of publishing this timeslice. Check isReady before
		/// calling.
		/// </summary>
		bool publish(EventsForTimeslice events);

		/// <returns> true if the eventsubscriber is initialized and ready to publish events </returns>
		bool isReady();

	}

}
