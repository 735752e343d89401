/*
 * publish takes one timeslice of events and returns a bool; isReady reports whether the subscriber
 * is ready.
 */
using com.alvirel.ee.agent.appagent.kernel.spi;
namespace com.alvirel.ee.agent.commonservices.eventgeneration.events
{
    public interface IEventSubscriber
    {
        bool publish(EventsForTimeslice events);
        bool isReady();
    }
}
