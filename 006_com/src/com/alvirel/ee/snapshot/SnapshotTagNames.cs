/*
 * Holds tag and attribute names as string constants, so code that reads or writes snapshot XML
 * shares one spelling for each name instead of repeating literals.
 */
namespace com.alvirel.ee.snapshot
{
    internal class SnapshotTagNames
    {
        public const string NAME = "name";
        public const string VALUE = "value";
        public const string BT_ID = "bt-id";
        public const string GUID_ATTR = "guid";
        public const string APPLICATION_NODE_ID = "node-id";
        public const string START_TIME = "start-time";
        public const string TIME_TAKEN = "time-taken";
        public const string CALLSTACK_ATTR = "call-stack";
        public const string SNAPSHOT = "snapshot";
        public const string TRANSACTION_SNAPSHOTS = "transaction-snapshots";
        public const string CALLER_STACK = "caller-stack";
        public const string CALLER_STACK_ELEMENT = "caller-stack-element";
        public const string CALL_GRAPH = "call-graph";
        public const string CALL_ELEMENT = "call-graph-element";
        public const string CLASS_NAME = "class-name";
        public const string METHOD_NAME = "method-name";
        public const string TIME_SPENT = "time-spent";
        /// <summary>
        /// PROPERTIES and PROPERTY hold the same text, so a lookup with either constant matches the
        /// same element name.
        /// </summary>
        public const string PROPERTIES = "property";
        public const string PROPERTY = "property";

        /// <summary>
        /// Because these are const, each value is compiled into the code that uses it, so changing
        /// a value here needs those callers rebuilt before they see it.
        /// </summary>
        public const string IS_EXIT_CALL = "is-exit-call";
        public const string EXIT_POINT_TYPE = "exit-point-type";
        public const string EXIT_CALL = "exit-call";
        public const string EXIT_CALL_TYPE = "exit-call-type";
        public const string TYPE = "type";

    }
}
