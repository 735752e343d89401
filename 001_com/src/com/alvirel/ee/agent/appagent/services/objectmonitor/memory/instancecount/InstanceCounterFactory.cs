/*
 * createInstanceCounter returns a new ClrHistoInstanceCounter every time, ignoring the manager,
 * event service and logger it is given.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.commonservices.eventgeneration;

namespace com.alvirel.ee.agent.appagent.services.objectmonitor.memory.instancecount {
    public class InstanceCounterFactory {
        public IInstanceCounter createInstanceCounter(InstanceCountingManager manager, IEventGenerationService eventService, ILogger logger) => new ClrHistoInstanceCounter();
    }
}
