/*
 * Holds process-wide tunables for collection tracking as static fields, alongside static control
 * entry points. The bodies of those entry points take no action, and the accessor for the periodic
 * capture rule returns null.
 */
using AlviRel.Common.Translation;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.agent.commonservices.eventgeneration;

namespace com.alvirel.ee.agent.appagent.services.objectmonitor.memory.collections {
    public class CollectionTracker {
        public static int MINIMUM_AGE_FOR_EVALUATION_IN_MINUTES_DEFAULT = 30;
        /// <summary>
        /// Starts equal to the default. OnDemandCollectionCaptureHandler copies this value once
        /// when that type initializes, so later changes made here are not seen there.
        /// </summary>
        public static int MINIMUM_AGE_FOR_EVALUATION_IN_MINUTES = MINIMUM_AGE_FOR_EVALUATION_IN_MINUTES_DEFAULT;

        public static int MINIMUM_SIZE_FOR_EVALUATION_MB_DEFAULT = 5;
        /// <summary>
        /// Computed once at type initialization from the MB default: 5 * 1024 * 1024 = 5,242,880
        /// bytes. Changing MINIMUM_SIZE_FOR_EVALUATION_MB_DEFAULT afterwards does not update this
        /// field.
        /// </summary>
        public static int MINIMUM_SIZE_FOR_EVALUATION_BYTES = MINIMUM_SIZE_FOR_EVALUATION_MB_DEFAULT * 1024 * 1024;

        public static volatile int COLLECTION_CAPTURE_PERIOD_IN_MINUTES_DEFAULT = 30;
        public static volatile int COLLECTION_CAPTURE_PERIOD_IN_MINUTES = COLLECTION_CAPTURE_PERIOD_IN_MINUTES_DEFAULT;

        public static volatile bool DISABLE_COLLECTION_INSTRUMENTATION_WITHOUT_FLUSHING = false;
        public static volatile bool CAPTURE_ALLOCATION_SITE = false;

        public static volatile int MINIMUM_NUMBER_OF_ELEMENTS_IN_COLLECTION_TO_DEEP_SIZE = 1000;

        [JavaNotImplemented]
        public static void enable() {}

        [JavaNotImplemented]
        public static void disable() {}

        [JavaNotImplemented]
        public static void hotEnable() {}

        [JavaNotImplemented]
        public static void hotDisable() {}

        [JavaNotImplemented]
        public static void enableWithNoInitInstrumentation() {}

        [JavaNotImplemented]
        public static void disableInstrumentationWithoutFlushing() {}

        [JavaNotImplemented]
        public static void initialize(Instrumentation i, IEventGenerationService eventService, IBCIEngineService bciEngineService, string[] mapClassesToInclude, string[] collectionClassesToInclude) {}

        [JavaNotImplemented]
        public static void setCalculatorMaxDepth(int maxDepth) {}

        [JavaNotImplemented]
        public static void setCalculatorMaxVisit(int visit) {}

        /// <summary>
        /// Returns null, so callers must check the result before calling start or stop on it.
        /// </summary>
        [JavaNotImplemented]
        public static PeriodicCollectionCaptureTriggerRule getPeriodicCollectionCaptureTriggerRule() => null;
    }
}
