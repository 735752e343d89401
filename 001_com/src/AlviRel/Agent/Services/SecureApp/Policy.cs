/*
 * Object model of the secure-app policy document, read through Newtonsoft.Json. Each section of
 * the document is its own class, and every property is bound to a snake_case key by JsonProperty,
 * so the key decides binding, not the property name. A key absent from the input leaves its
 * default: null for strings, arrays and sections, 0 for numbers, false for flags.
 * EventProcessingPolicy reads four values from the event_processing section.
 */
using Newtonsoft.Json;

namespace AlviRel.Agent.Services.SecureApp
{
    /// <summary>
    /// A missing section stays null, so code that reaches into it needs the section present.
    /// EventProcessingPolicy, for example, reads EventProcessingPolicy.EventBatchFlushSize
    /// directly.
    /// </summary>
    public class SecureAppPolicy
    {
        /// <summary>
        /// Kept as a string, so no numeric ordering of versions is implied here.
        /// </summary>
        [JsonProperty("version")]
        public string Version { get; set; }
        [JsonProperty("event_management_sql_injection")]
        public SqlInjection SqlInjectionPolicy { get; set; }
        [JsonProperty("event_management_serialization")]
        public Serialization SerializationPolicy { get; set; }
        [JsonProperty("event_management_exceptions")]
        public Exceptions ExceptionsPolicy { get; set; }
        [JsonProperty("event_management_permissions")]
        public EventManagementPermissions EventManagementPermissionsPolicy { get; set; }
        [JsonProperty("management_server")]
        public ManagementServer ManagementServerPolicy { get; set; }
        [JsonProperty("transaction_processing")]
        public TransactionProcessing TransactionProcessingPolicy { get; set; }
        [JsonProperty("event_processing")]
        public EventProcessing EventProcessingPolicy { get; set; }
        [JsonProperty("transaction_blocking_processing")]
        public TransactionBlockingProcessing TransactionBlockingProcessingPolicy { get; set; }
        [JsonProperty("vulnerability_assessment")]
        public VulnerabilityAssessment VulnerabilityAssessmentPolicy { get; set; }
    }

    public class SqlInjection
    {
        /// <summary>
        /// Given in seconds, as the key name states; it is 0 when absent.
        /// </summary>
        [JsonProperty("security_event_unsafe_query_frequency_seconds")]
        public int UnsafeQueryFrequencySeconds { get; set; }

        [JsonProperty("block")]
        public bool Block { get; set; }
    }

    public class Serialization
    {
        [JsonProperty("security_event_unsafe_serialization_frequency_seconds")]
        public int UnsafeSerializationFrequencySeconds { get; set; }

        /// <summary>
        /// Null when the key is absent and empty when the key holds [], so callers see the two
        /// cases differently.
        /// </summary>
        [JsonProperty("ignore_serialized_classes")]
        public string[] IgnoreSerializedClasses { get; set; }

        [JsonProperty("block")]
        public bool Block { get; set; }

        [JsonProperty("override_only")]
        public bool OverrideOnly { get; set; }

        [JsonProperty("active")]
        public bool Active { get; set; }
    }

    /// <summary>
    /// Paired include and exclude lists, matched by exception type, name or message text; each list
    /// is null when its key is absent.
    /// </summary>
    public class Exceptions
    {
        [JsonProperty("event_include_exception_class_type")]
        public string[] IncludeExceptionClassType { get; set; }

        [JsonProperty("event_exclude_exception_class_type")]
        public string[] ExcludeExceptionClassType { get; set; }

        [JsonProperty("event_include_exception_class_name")]
        public string[] IncludeExceptionClassName { get; set; }

        [JsonProperty("event_include_exception_msg_contains")]
        public string[] IncludeExceptionMessageContains { get; set; }

        [JsonProperty("event_exclude_exception_msg_contains")]
        public string[] ExcludeExceptionMessageContains { get; set; }
    }

    public class EventManagementPermissions
    {
        /// <summary>
        /// Given in seconds, as the key name states.
        /// </summary>
        [JsonProperty("event_permission_after_sec")]
        public int PermissionAfterSec { get; set; }

        [JsonProperty("event_stdout")]
        public bool EventStdOut { get; set; }

        [JsonProperty("event_track_learned_excludes")]
        public bool TrackLearnedExcludes { get; set; }

        [JsonProperty("event_permissions_log_file")]
        public string PermissionsLogFile { get; set; }

        /// <summary>
        /// Each array element is deserialized into an EventIncludePermissionFilter, whose own
        /// Filters array nests EventFilter objects one level deeper.
        /// </summary>
        [JsonProperty("event_include_permission_filter")]
        public EventIncludePermissionFilter[] IncludePermissionFilter { get; set; }

        [JsonProperty("event_exclude_permission_stack_filter")]
        public string[] ExcludePermissionStackFilter { get; set; }

        [JsonProperty("event_track_learned_events")]
        public bool TrackLearnedEvents { get; set; }

        /// <summary>
        /// Plain count; 0 when absent.
        /// </summary>
        [JsonProperty("event_max_track_learned_events")]
        public int MaxTrackLearnedEvents { get; set; }

        [JsonProperty("event_auto_write_learned_excludes")]
        public bool AutoWriteLearnedExcludes { get; set; }

        [JsonProperty("event_track_learned_events_lean_mode")]
        public bool TrackLearnedEventsLeanMode { get; set; }

        [JsonProperty("event_track_learned_events_record_stack")]
        public bool TrackLearnedEventsRecordStack { get; set; }
    }

    public class EventIncludePermissionFilter
    {
        [JsonProperty("permission")]
        public string Permission { get; set; }

        /// <summary>
        /// An array despite the singular name, so one permission can list several actions.
        /// </summary>
        [JsonProperty("action")]
        public string[] Action { get; set; }

        [JsonProperty("filters")]
        public EventFilter[] Filters { get; set; }
    }

    /// <summary>
    /// One filter entry, with include and exclude lists for targets, stacks, headers, parameters
    /// and threads, plus its own block flag, active flag and message. Each list is null when its
    /// key is absent.
    /// </summary>
    public class EventFilter
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("exclude_targets")]
        public string[] ExcludeTargets { get; set; }

        [JsonProperty("include_targets")]
        public string[] IncludeTargets { get; set; }

        [JsonProperty("exclude_stacks")]
        public string[] ExcludeStacks { get; set; }

        [JsonProperty("include_stacks")]
        public string[] IncludeStacks { get; set; }

        [JsonProperty("exclude_headers")]
        public string[] ExcludeHeaders { get; set; }

        [JsonProperty("include_headers")]
        public string[] IncludeHeaders { get; set; }

        [JsonProperty("exclude_parameters")]
        public string[] ExcludeParameters { get; set; }

        [JsonProperty("include_parameters")]
        public string[] IncludeParameters { get; set; }

        [JsonProperty("exclude_threads")]
        public string[] ExcludeThreads { get; set; }

        [JsonProperty("include_threads")]
        public string[] IncludeThreads { get; set; }

        [JsonProperty("block")]
        public bool Block { get; set; }

        [JsonProperty("active")]
        public bool Active { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }
    }

    public class ManagementServer
    {
        /// <summary>
        /// Both heartbeat values are in seconds, as their keys state.
        /// </summary>
        [JsonProperty("management_server_heartbeat_sec")]
        public int HeartbeatSec { get; set; }

        [JsonProperty("management_server_heartbeat_start_sec")]
        public int ManagementServerHeartbeatStartSec { get; set; }
    }

    public class TransactionProcessing
    {
        [JsonProperty("exclude_transaction_content_type")]
        public string[] ExcludeTransactionContentType { get; set; }

        [JsonProperty("exclude_transaction_url")]
        public string[] ExcludeTransactionUrl { get; set; }

        [JsonProperty("exclude_transaction_servlet_filter")]
        public bool ExcludeTransactionServletFilter { get; set; }

        [JsonProperty("check_these_user_roles")]
        public string[] CheckTheseUserRoles { get; set; }

        /// <summary>
        /// Typed object[], so elements come out as Json.NET objects or primitives rather than a
        /// fixed class, and callers must inspect them.
        /// </summary>
        [JsonProperty("add_security_headers")]
        public object[] AddSecurityHeaders { get; set; }

        [JsonProperty("check_security_headers")]
        public string[] CheckSecurityHeaders { get; set; }

        /// <summary>
        /// Single header names as strings, not arrays, unlike most lists in this section.
        /// </summary>
        [JsonProperty("caldenex_request_control_header")]
        public string CaldenexRequestControlHeader { get; set; }

        [JsonProperty("caldenex_event_id_headers")]
        public string CaldenexEventIdHeaders { get; set; }

        /// <summary>
        /// The three frequency values in this section are all in seconds.
        /// </summary>
        [JsonProperty("security_event_unsafe_cookie_frequency_seconds")]
        public int SecurityEventUnsafeCookieFrequencySeconds { get; set; }

        [JsonProperty("exclude_cookies")]
        public object[] ExcludeCookies { get; set; }

        [JsonProperty("security_event_non_encrypted_http_frequency_seconds")]
        public int SecurityEventNonEncryptedHttpFrequencySeconds { get; set; }

        [JsonProperty("block_non_encrypted_http")]
        public bool BlockNonEncryptedHttp { get; set; }

        [JsonProperty("security_event_unauthenticated_user_frequency_seconds")]
        public int SecurityEventUnauthenticatedUserFrequencySeconds { get; set; }

        [JsonProperty("block_unauthenticated_user")]
        public bool BlockUnauthenticatedUser { get; set; }
    }

    /// <summary>
    /// Of these members, EventProcessingPolicy reads only the flush size, flush time,
    /// retransmission queue size and stack flag.
    /// </summary>
    public class EventProcessing
    {
        [JsonProperty("event_batch_flush_size")]
        public int EventBatchFlushSize { get; set; }

        /// <summary>
        /// In milliseconds; EventProcessingPolicy turns it into a TimeSpan.
        /// </summary>
        [JsonProperty("event_batch_flush_time_msec")]
        public int EventBatchFlushTimeMsec { get; set; }

        [JsonProperty("event_thread_pool_size")]
        public int EventThreadPoolSize { get; set; }

        [JsonProperty("event_retransmission_queue_size")]
        public int EventRetransmissionQueueSize { get; set; }

        /// <summary>
        /// Untyped elements, like the other object[] members here.
        /// </summary>
        [JsonProperty("event_beacons")]
        public object[] EventBeacons { get; set; }

        [JsonProperty("event_add_id_header")]
        public bool EventAddIdHeader { get; set; }

        [JsonProperty("event_log")]
        public bool EventLog { get; set; }

        [JsonProperty("event_provide_stack")]
        public bool EventProvideStack { get; set; }

        [JsonProperty("event_exclude_threads")]
        public object[] EventExcludeThreads { get; set; }

        [JsonProperty("event_callback_dir")]
        public string EventCallbackDir { get; set; }

        [JsonProperty("event_callback_load")]
        public string EventCallbackLoad { get; set; }

        [JsonProperty("event_add_http_headers")]
        public bool EventAddHttpHeaders { get; set; }

        [JsonProperty("event_add_http_params")]
        public bool EventAddHttpParams { get; set; }

        [JsonProperty("event_allow_non_transactions")]
        public bool EventAllowNonTransactions { get; set; }

        [JsonProperty("non_transactions_thread_filter")]
        public object[] NonTransactionsThreadFilter { get; set; }

        [JsonProperty("event_reporting_retries")]
        public int EventReportingRetries { get; set; }

        /// <summary>
        /// In milliseconds, while EventFrequencySeconds below is in seconds.
        /// </summary>
        [JsonProperty("event_reporting_retry_interval_msec")]
        public int EventReportingRetryIntervalMilliSec { get; set; }

        [JsonProperty("event_wait_first_transaction")]
        public bool EventWaitFirstTransaction { get; set; }

        [JsonProperty("event_max_add_content_size")]
        public int EventMaxAddContentSize { get; set; }

        [JsonProperty("event_frequency_seconds")]
        public int EventFrequencySeconds { get; set; }
    }

    /// <summary>
    /// Blocking settings: an erase-stack flag, three blocklists of strings and a single blocklist
    /// URL.
    /// </summary>
    public class TransactionBlockingProcessing
    {
        /// <summary>
        /// Bound to the JSON key event_block_erase_stack and typed bool. A numeric value there is
        /// coerced to bool, so 0 becomes false and any other number true.
        /// </summary>
        [JsonProperty("event_block_erase_stack")]
        public bool EventBlockEraseStack { get; set; }

        [JsonProperty("event_block_client_ips")]
        public string[] EventBlockClientIps { get; set; }

        [JsonProperty("event_block_talos_ips")]
        public string[] EventBlockTalosIps { get; set; }

        [JsonProperty("event_block_inbound_urls")]
        public string[] EventBlockInboundUrls { get; set; }

        /// <summary>
        /// A single URL string, unlike the other blocking members, which are arrays.
        /// </summary>
        [JsonProperty("event_apply_talos_ip_blocklist_url")]
        public string EventApplyTalosIpBlocklistUrl { get; set; }
    }

    public class VulnerabilityAssessment
    {
        [JsonProperty("enabled")]
        public bool Enabled { get; set; }

        [JsonProperty("show_all_jars")]
        public bool ShowAllJars { get; set; }

        /// <summary>
        /// Units differ between the two audit timings: this one is in minutes and the next in
        /// seconds.
        /// </summary>
        [JsonProperty("audit_delta_minutes")]
        public int AuditDeltaMinutes { get; set; }

        [JsonProperty("audit_first_audit_seconds")]
        public int AuditFirstAuditSeconds { get; set; }

        [JsonProperty("exclude_class")]
        public string[] ExcludeClass { get; set; }

        [JsonProperty("exclude_loader")]
        public string[] ExcludeLoader { get; set; }

        /// <summary>
        /// Plain thread count; 0 when absent.
        /// </summary>
        [JsonProperty("processing_threads")]
        public int ProcessingThreads { get; set; }

        /// <summary>
        /// In milliseconds, as the key name states.
        /// </summary>
        [JsonProperty("processing_throttle_msec")]
        public int ProcessingThrottleMilliSec { get; set; }

        /// <summary>
        /// Null when absent, like every other string array here.
        /// </summary>
        [JsonProperty("ssl_cipher_blocklist")]
        public string[] SslCipherBlocklist { get; set; }

        [JsonProperty("ssl_protocol_blocklist")]
        public string[] SslProtocolBlocklist { get; set; }
    }
}
