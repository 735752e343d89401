/*
 * Holds a per-type limit of five concurrent operations each for deep size, object content summary
 * and object content. It also declares internal settings fields that nothing here assigns, so they
 * start at 0 or null.
 */
using com.alvirel.util.org.apache.log4j;

namespace com.alvirel.ee.agent.appagent.services.objectmonitor.operations
{
    public abstract class OperationInfoConstants
    {
        public const long MAX_CONCURRENT_DEEP_SIZE_OPERATIONS = 5;
        public const long MAX_CONCURRENT_OBJECT_CONTENT_SUMMARY_OPERATIONS = 5;
        public const long MAX_CONCURRENT_OBJECT_CONTENT_OPERATIONS = 5;
        internal long defaultTimeoutMinutes;
        internal Level log;

        internal string configFileKey;
        internal string maxOperationPerTypeKey;
        internal string periodMessage;
    }
}
