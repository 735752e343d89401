/*
 * Gathers many named integer size limits and a default bounds policy in one internal class.
 */
namespace com.alvirel.ee.util.collections.bounded
{
	
	internal class BoundedCollectionLimits
	{
		
		/// <summary>
		/// Static readonly rather than const, because C# does not allow a const of a nullable enum
		/// type. Being static readonly, it is read at run time instead of being compiled into
		/// callers.
		/// </summary>
		public static readonly BoundsPolicy? DEFAULT_BOUNDS_POLICY = BoundsPolicy.WARN_IF_BOUND_EXCEEDED;
		/// <summary>
		/// These are const, so their values are compiled into each caller. Changing one only takes
		/// effect where the calling code is rebuilt.
		/// </summary>
		public const int ASYNC_THREAD_DUMP_TASK_HANDLER_THREAD_DUMP_SAMPLES_LIMIT = 200;
		public const int SNAPSHOT_QUEUE_SNAPSHOTS_LIMIT = 500;
		public const int BT_LOGGER_DISCOVERED_BTS_LIMIT = 500;
		public const int BT_LOGGER_EXCLUDED_BTS_LIMIT = 500;
		public const int BT_LOGGER_DROPPED_BTS_LIMIT = 500;
		public const int BUSINESS_TRANSACTION_REGISTRY_OVERFLOW_TRANSACTIONS_LIMIT = 2000;
		public const int BUSINESS_TRANSACTION_REGISTRY_BLACKLISTED_TRANSACTIONS_LIMIT = 1000;
		public const int ERROR_HANDLER_ERROR_OBJECTS_LIMIT = 2000;
		public const int REMOTE_ACTOR_OBJECTS_LIMIT = 2000;
		public const int ERROR_HANDLER_THREAD_ERROR_OBJECTS_LIMIT = 2000;
		public const int NEW_TRANSACTION_DELEGATE_INTERNAL_DISABLED_TRANSACTIONS_LIMIT = 2000;
		public const int NEW_TRANSACTION_ID_MANAGER_TX_IDENTIFIER_TO_CTC_LIMIT = 2000;
		public const int NEW_TRANSACTION_WATCHMAN_MONITORED_TRANSACTIONS_LIMIT = 10000;
		public const int TRANSACTION_ID_MANAGER_TRANSACTION_ID_TO_ORIGINATING_CTC_MAP_LIMIT = 10000;
		public const int TRANSACTION_MONITOR_HELPER_LS_FORKED_JOB_INSTANCES_LIMIT = 10000;
		public const int TRANSACTION_MONITOR_HELPER_LS_FORKED_INSTANCES_LIMIT = 10000;
		public const int TRANSACTION_RESOLVER_MATCHED_NAMES_LIMIT = 1;
		public const int BT_PERFORMANCE_DATA_HOLDER_REGISTERED_EXIT_CALL_AGGREGATORS_LIMIT = 5000;
		public const int BT_PERFORMANCE_DATA_HOLDER_UNREGISTERED_EXIT_CALL_AGGREGATORS_LIMIT = 5000;
		public const int TRANSACTION_DELEGATE_INTERNAL_DISABLED_TRANSACTIONS_LIMIT = 5000;
		public const int TRANSACTION_WATCHMAN_MONITORED_TRANSACTIONS_LIMIT = 10000;
		public const int MULTI_THREADED_TRANSACTION_CORRELATION_MAP_LIMIT = 10000;
		public const int SLOW_AND_STALL_REQUEST_MONITOR_INFLIGHT_TRANSACTIONS_LIMIT = 2000;
		/// <summary>
		/// The three ERROR_DETAIL limits are separate constants that happen to share the value 40.
		/// Changing one leaves the others as they are.
		/// </summary>
		public const int ERROR_DETAIL_ERROR_IDS_LIMIT = 40;
		public const int ERROR_DETAIL_ERROR_LIMIT = 40;
		public const int ERROR_DETAIL_STACK_TRACES_LIMIT = 40;
		public const int ENTRY_SNAPSHOT_GUIDS_LIMIT = 1000;
		public const int CRC_AUTOPURGE_QUEUE_LIMIT = 500;
		public const int ERROR_PROCESSOR_NON_STACK_TRACE_ERROR_LIMIT = 5000;
		public const int TRANSACTION_REGISTRY_ALL_REGISTERED_TRANSACTIONS_LIMIT = 2500;
		public const int TRANSACTION_REGISTRY_REMOTE_REGISTERED_TRANSACTIONS_LIMIT = 2000;
		
		//Transient bt capture limit
		public const int TRANSIENT_BT_LIMIT = 2000;
		
		//default for transient url capture limit
		public const int TRANSIENT_URL_CAPTURE_LIMIT_DEFAULT = 1000;
		
		public const int MAX_INTROSPECTION_DATA_LIMIT_DEFAULT = 200;
		
		public const int MAX_INTROSPECTION_PROFILE_DATA_LIMIT_DEFAULT = 200;
		
		public const int INTROSPECTION_RECORDS_HARD_LIMIT_PER_OPERATION = 1000;


        public const int CROSS_APP_METRIC_REPORTER_LIMIT = 50;

        public const int CONFIGURATION_CONTEXT_REREGISTRATION_EVENT_LIMIT = 5;

        public const int HOTSPOT_SNAPSHOTS_LIMIT = 1000;

        public const int ASYNC2_CONCURRENT_TRANSACTION_LIMIT = 500;

        public const int AKKA_METRICS_AGGREGATORS_LIMIT = 2000;
    }
}
