/*
 * Names the transient operations, their statuses and the session types, both as string constants
 * and as enums, along with a few payload keys, JMX filter names and a default snapshot capture
 * rate. Each constant named OPERATION_ or SESSION_TYPE_ holds the name of a member of OPERATIONS,
 * OPERATION_STATUS or SESSION_TYPE. Calling ToString on that member therefore gives the same text
 * as the constant.
 */
namespace com.alvirel.ee.controller.api.constants
{
	public class TransientOperationConstants
	{

		public const string SESSION_TYPE_JMX = "JMX";

		public const string SESSION_TYPE_LOGS = "LOGS";

		public const string OPERATION_START_SESSION = "START_SESSION";
		
		public const string OPERATION_END_SESSION = "END_SESSION";
		
		public const string OPERATION_JMX_GET_DOMAINS = "JMX_GET_DOMAINS";
		
		public const string OPERATION_JMX_GET_MBEANS = "JMX_GET_MBEANS";
		
		public const string OPERATION_JMX_GET_OBJECT_NAMES_AS_KV_PAIRS = "JMX_GET_OBJECT_NAMES_AS_KV_PAIRS";
		
		public const string OPERATION_JMX_GET_CURRENTLY_REPORTED = "JMX_GET_CURRENTLY_REPORTED";
		
		public const string OPERATION_JMX_START_TRENDING = "JMX_START_TRENDING";
		
		public const string OPERATION_JMX_END_TRENDING = "JMX_END_TRENDING";

		public const string OPERATION_JMX_SET_ATTRIBUTE = "JMX_SET_ATTRIBUTE";

		public const string OPERATION_JMX_EXECUTE_OPERATION = "JMX_EXECUTE_OPERATION";

		public const string OPERATION_LOGS_TAIL_LOG = "LOGS_TAIL_LOG";

		/// <summary>
		/// Unlike the JMX and log strings, these values keep the OPERATION_ prefix, matching the
		/// enum members that also carry it.
		/// </summary>
		public const string OPERATION_START_TRANSACTION_DISCOVERY = "OPERATION_START_TRANSACTION_DISCOVERY";

		public const string OPERATION_STOP_TRANSACTION_DISCOVERY = "OPERATION_STOP_TRANSACTION_DISCOVERY";
		
		public const string OPERATION_SET_TRANSACTION_DISCOVERY_TRAFFIC_FILTER = "OPERATION_SET_TRANSACTION_DISCOVERY_TRAFFIC_FILTER";

		public const string OPERATION_GET_DISCOVERED_TRANSACTIONS = "OPERATION_GET_DISCOVERED_TRANSACTIONS";

		public const string OPERATION_GET_TRANSACTION_SNAPSHOT_DATA = "OPERATION_GET_TRANSACTION_SNAPSHOT_DATA";

		/// <summary>
		/// A count per minute: 100 captures, which spread evenly would be one every 0.6 seconds.
		/// </summary>
		public const int DEFAULT_MAX_TRANSACTION_SNAPSHOT_CAPTURE_PER_MIN = 100;
		
		/// <summary>
		/// STACK_DETAILS and GETTER_CHAIN have no counterpart in OPERATIONS.
		/// </summary>
		public const string RETRIEVE_STACK_DETAILS = "STACK_DETAILS";

		public const string RUN_GETTER_CHAIN = "GETTER_CHAIN";
		
		/// <summary>
		/// invokedObject and returnValue are camel case key strings, unlike the upper case
		/// operation names.
		/// </summary>
		public const string INVOKED_OBJECT = "invokedObject";
		
		public const string RETURN_VALUE = "returnValue";

		public const string OPERATION_STATUS_SUCCESS = "SUCCESS";

		public const string OPERATION_FAILED = "FAILED";

		public const string OPERATION_IN_PROGRESS = "IN_PROGRESS";

		public const string JMX_DOMAIN_FILTER = "DomainFilter";

		public const string JMX_OBJECT_NAME_KV_PAIRS_FILTER = "ObjectNameKVFilter";
		
		/// <summary>
		/// The numbering runs from 0 to 43 with no gaps, and all but one member states its value
		/// explicitly.
		/// </summary>
		public enum OPERATIONS
		{
			START_SESSION = 0,
			END_SESSION = 1,
			JMX_GET_DOMAINS = 2,
			JMX_GET_MBEANS = 3,
			JMX_GET_OBJECT_NAMES_AS_KV_PAIRS = 4,
			JMX_GET_CURRENTLY_REPORTED = 5,
			JMX_START_TRENDING = 6,
			JMX_END_TRENDING = 7,
			JMX_SET_ATTRIBUTE = 8,
			JMX_EXECUTE_OPERATION = 9,
			LOGS_TAIL_LOG = 10,
			DISCOVER_BTS = 11,
			UNINSTRUMENTED_INTERCEPTOR_OPERATION = 12,
			UNINSTRUMENTED_DEBUG_ACTION = 13,
			OPERATION_GET_UNINSTRUMENTED_TRAFFIC= 14,
			OPERATION_START_TRANSACTION_DISCOVERY = 15,
			OPERATION_STOP_TRANSACTION_DISCOVERY = 16,
			OPERATION_RESET_TRANSIENT_BT_SUMMARY = 17,
			OPERATION_SET_TRANSACTION_DISCOVERY_TRAFFIC_FILTER = 18,
			OPERATION_GET_DISCOVERED_TRANSACTIONS = 19,
			OPERATION_ON_DISCOVERY_CONFIG_CHANGE = 20,
			OPERATION_GET_TRANSACTION_SNAPSHOT_DATA = 21,
			OPERATION_GET_CLASS_INFO = 22,
			OPERATION_GET_METHODS_INFO = 23,
			OPERATION_GET_URLS = 24,
			OPERATION_STOP_URLS_CAPTURE = 25,
			OPERATION_POJO_INTROSPECTION= 26,
			OPERATION_URL_INTROSPECTION= 27,
			/// <summary>
			/// This member has no explicit value, so C# gives it the previous value plus one: 27 +
			/// 1 = 28, which fits between 27 and 29.
			/// </summary>
			OPERATION_URL_INTROSPECTION_PROFILING,
			OPERATION_LIVEMODE_BT_OVERVIEW = 29,
			DBMON_EXPLAIN_QUERY = 30,
			DBMON_GET_CACHED_EXPLAIN_PLAN = 31,
			DBMON_GET_LIVE_STATUS = 32,
			DBMON_GET_PROCESS_LIST = 33,
			DBMON_GET_OBJECTS = 34,
			DBMON_GET_DB_OBJECTS_TREE = 35,
			DBMON_GET_BLOCK_TREE = 36,
			DBMON_SEARCH_OBJECTS = 37,
			DBMON_GET_INSTANCE_METRICS = 38,
			DBMON_OBJECT_DETAILS = 39,
			DBMON_GET_SCHEMAS_FROM_DB = 40,
			DBMON_GET_LIVE_SESSION_DETAILS = 41,
			DBMON_TEST_CUSTOM_METRIC = 42,
			METRIC_STREAM = 43
		}

		/// <summary>
		/// The member names match the OPERATION_STATUS_SUCCESS, OPERATION_FAILED and
		/// OPERATION_IN_PROGRESS strings.
		/// </summary>
		public enum OPERATION_STATUS
		{
			SUCCESS = 0,
			FAILED = 1,
			IN_PROGRESS = 2
		}

		/// <summary>
		/// JMX and LOGS match the SESSION_TYPE_ strings; the other four session types have no
		/// string constant.
		/// </summary>
		public enum SESSION_TYPE
		{
			JMX = 0,
			LOGS = 1,
			BT_DISCOVERY = 2,
			METRIC_STREAM = 3,
			DBMON = 4,
			LIVE_MODE = 5
		}
	}
}
