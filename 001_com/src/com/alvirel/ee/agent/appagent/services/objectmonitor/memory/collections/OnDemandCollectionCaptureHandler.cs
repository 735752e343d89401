/*
 * Process-wide singleton for on-demand collection capture sessions, reached through getInstance.
 * The instance is built once during type initialization. Its static settings give a 5-minute
 * capture duration and a minimum age copied from CollectionTracker. The nullable session
 * parameters allow a call with no operation id.
 */
using AlviRel.Common.Translation;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.agent.appagent.services.objectmonitor.memory.collections {
    public class OnDemandCollectionCaptureHandler {
        public static volatile int ON_DEMAND_CAPTURE_COLLECTION_DURATION_IN_MINS = 5;
        public static volatile int ON_DEMAND_CAPTURED_COLLECTION_MINIMUM_AGE_IN_MINS = CollectionTracker.MINIMUM_AGE_FOR_EVALUATION_IN_MINUTES;
        private static readonly OnDemandCollectionCaptureHandler _handler = new OnDemandCollectionCaptureHandler();

        public static OnDemandCollectionCaptureHandler getInstance() => _handler;

        [JavaNotImplemented]
        public void onLeakCandidateEvaluatorDone() {}

        [JavaNotImplemented]
        public void onObjectRegistryFull()  {}

        [JavaNotImplemented]
        public void startOnDemandCollectionCaptureSession(long? operationId, int? capturePeriodInMins, int? ageInMins, bool excludeFromBCIFixer) {}
    }
}
