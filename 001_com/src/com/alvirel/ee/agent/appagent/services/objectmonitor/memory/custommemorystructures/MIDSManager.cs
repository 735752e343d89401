/*
 * Holds a shared static flag named disabled that starts as true. The constructor ignores its
 * arguments, and each enable or disable method returns without touching that flag.
 */
using com.alvirel.ee.agent.commonservices.eventgeneration;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.agent.appagent.services.objectmonitor.memory.custommemorystructures {
    public class MIDSManager {
        public static IAgentAtomicBoolean disabled = new AgentAtomicBooleanImpl(true);

        public MIDSManager(MemoryMonitoringRuleApplier ruleApplier, IEventGenerationService eventService) {}

        public void enable() {}

        public void disable() {}

        public void hotEnable() {}

        public void hotDisable() {}
    }
}
