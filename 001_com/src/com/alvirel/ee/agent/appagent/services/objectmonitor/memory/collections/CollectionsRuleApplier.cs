/*
 * Static entry points that take arrays of map or collection class names. They are split by init
 * instrumentation versus activity trace, and by custom versus exclusive inclusion. The bodies read
 * none of their arguments, so a call has no effect and null arrays are accepted without error.
 */
using AlviRel.Common.Translation;

namespace com.alvirel.ee.agent.appagent.services.objectmonitor.memory.collections {
    public class CollectionsRuleApplier { 
        [JavaNotImplemented]
        public static void includeCustomMapClassesForInitInstrumentation(string[] mapClsNames) {}

        [JavaNotImplemented]
        public static void includeCustomMapClassesForActivityTrace(string[] mapClsNames) {}

        [JavaNotImplemented]
        public static void includeCustomCollectionClassesForInitInstrumentation(string[] colClsNames) {}

        [JavaNotImplemented]
        public static void includeCustomCollectionClassesForActivityTrace(string[] colClsNames) {}

        [JavaNotImplemented]
        public static void includeExclusiveMapClassesForInitInstrumentation(string[] mapClsNames) {}

        [JavaNotImplemented]
        public static void includeExclusiveCollectionClassesForInitInstrumentation(string[] colClsNames) {}

        [JavaNotImplemented]
        public static void includeExclusiveMapClassesForActivityTrace(string[] mapClsNames) {}

        [JavaNotImplemented]
        public static void includeExclusiveCollectionClassesForActivityTrace(string[] colClsNames) {}
    }
}
