/*
 * The constructor takes an event generation service but does not use it, and the class keeps no
 * state.
 */
using AlviRel.Common.Translation;
using com.alvirel.ee.agent.commonservices.eventgeneration;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.agent.appagent.services.objectmonitor.memory.collections {
    public class LeakCandidateEvaluatorTaskManager {
        [JavaNotImplemented]
        public LeakCandidateEvaluatorTaskManager(IEventGenerationService eventService) {}
    }
}
