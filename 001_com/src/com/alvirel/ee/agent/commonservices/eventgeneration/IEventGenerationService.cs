/*
 * Queues application, BT and machine events, and inherits flush from IShutdownHook. Application
 * and BT events each have a plain add and an IgnoreLimits variant. The event queue limit can be
 * checked overall or per BT id, and the maximum event sizes are settable. hotDisable and hotEnable
 * switch the service at runtime. setEventSubscriber supplies the IEventSubscriber, whose publish
 * takes EventsForTimeslice.
 */
using com.alvirel.ee.agent.commonservices.eventgeneration.events;
using com.alvirel.ee.events;
namespace com.alvirel.ee.agent.commonservices.eventgeneration
{
    public interface IEventGenerationService : IShutdownHook
    {
        void setEventSubscriber(IEventSubscriber eventSubscriber);
        void hotDisable();
        void hotEnable();
        bool isEventQueueLimitReached();
        bool isBTEventQueueLimitReached(long btID);
        int getMaxEventSize();
        void setMaxEventSize(int maxEventSize);
        int getMaxBTEventSize();
        void setMaxBTEventSize(int maxBTEventSize);
        InternalEventGenerator getInternalEventGenerator();
        void addApplicationEventIgnoreLimits(AgentEventData agentEventData);
        void addApplicationEvent(AgentEventData agentEventData);
        void addBTEventIgnoreLimits(long btID, BTEventData btEvent);
        void addBTEvent(long btID, BTEventData btEvent);
        void addMachineEvent(MachineEventData machineEventData);
        void throwEventCapReachedEvent();
    }
}
