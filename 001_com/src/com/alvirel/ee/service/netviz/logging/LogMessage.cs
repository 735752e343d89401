/*
 * Collects the fixed message templates that NetViz uses for logging reports, the flow group
 * registry, REST calls to the agent, socket collection and the config channel. Each template
 * starts with a component code and a step number, so log lines can be searched by code.
 * Placeholders {0}, {1} and so on are composite-format indices filled by string.Format, as
 * LogUtils does. A template needs as many arguments as its highest index plus one, or formatting
 * throws FormatException, while extra arguments are ignored. Because every value is const, it is
 * copied into each compiled caller, and an edit reaches other assemblies only once they are
 * rebuilt.
 */
using System;

namespace com.alvirel.ee.service.netviz.logging
{

	/// <summary>
	/// LogMessage holds all the NetViz Agent messages.
	/// These messages are mainly used for debug and tracing.
	/// </summary>
	public class LogMessage
	{
		/// <summary>
		/// The Report templates pair INIT lines that have no placeholders, so any arguments passed
		/// with them are dropped, with DETAILS lines that take a FlowGroup, link ids or a metric
		/// path.
		/// </summary>
		public const string NETVIZ_APP_FLOW_METRIC_REPORT_INIT = "NetViz-Report-001 : Reporting FlowGroup Level Metrics";
		/// <summary>
		/// Takes two arguments: {0} is the FlowGroup and {1} the link ids, each rendered through
		/// its ToString.
		/// </summary>
		public const string NETVIZ_APP_FLOW_METRIC_REPORT_FG_LINK_DETAILS = "NetViz-Report-002 : Reporting FlowGroup Metric for FG = {0}, linkIds = {1}";
		public const string NETVIZ_APP_METRIC_REPORT_INIT = "NetViz-Report-003 : Reporting App Level Metrics";
		/// <summary>
		/// This template and the next two share the code NetViz-Report-004, so a search by that
		/// code returns the general, pid and non-pid app metric lines together.
		/// </summary>
		public const string NETVIZ_APP_METRIC_REPORT_FG_DETAILS = "NetViz-Report-004 : Reporting App Level Metrics for FlowGroup = {0}";
		public const string NETVIZ_APP_METRIC_REPORT_FG_DETAILS_PID = "NetViz-Report-004 : Reporting App Level Metrics for pid FlowGroup = {0}";
		public const string NETVIZ_APP_METRIC_REPORT_FG_DETAILS_NON_PID = "NetViz-Report-004 : Reporting App Level Metrics for non pid FlowGroup = {0}";
		public const string NETVIZ_APP_METRIC_REPORT_METRIC_DETAILS = "NetViz-Report-005 : App Level Metric Reported :  Metric Path = {0}";
		public const string NETVIZ_LINK_METRIC_REPORT_INIT = "NetViz-Report-006 : Reporting Link Level Metrics";
		/// <summary>
		/// Same two-argument shape as Report-002, with {0} the FlowGroup and {1} the link ids, but
		/// for the link level stage.
		/// </summary>
		public const string NETVIZ_LINK_METRIC_REPORT_FG_LINK_DETAILS = "NetViz-Report-007 : Reporting Link Level Metrics for FlowGroup = {0}, LinkIds = {1}";
		public const string NETVIZ_LINK_METRIC_REPORT_METRIC_DETAILS = "NetViz-Report-008 : Link Level Metric Reported :  Metric Path = {0}";
		/// <summary>
		/// The Host templates use their own Host_ numbering rather than continuing the Report
		/// sequence.
		/// </summary>
		public const string NETVIZ_HOST_METRIC_REPORT_INIT = "NetViz-Report-Host_001 : Reporting Host Metric";
		public const string NETVIZ_HOST_METRIC_REPORT_DETAILS = "NetViz-Report-Host_002 : Host Metric Reported :  Metric Path = {0}";

		public const string NETVIZ_AGGREGATE_REPORT_INIT = "NetViz-Report-Strategy-001 : Report Metrics based on Aggregator Type";
		public const string NETVIZ_AGGREGATE_REPORT_AVG_TYPE = "NetViz-Report-Strategy-002 : Report Metrics based on Average Aggregator";
		public const string NETVIZ_AGGREGATE_REPORT_SUM_TYPE = "NetViz-Report-Strategy-003 : Report Metrics based on Sum Aggregator";
		/// <summary>
		/// Needs five arguments: the metric in {0}, then value, count, min and max. Strategy-005
		/// below needs only the metric and the value.
		/// </summary>
		public const string NETVIZ_AVG_REPORT_DETAILS = "NetViz-Report-Strategy-004 : Reporting metric={0} value={1}, count={2}, min={3}, max={4}";
		public const string NETVIZ_SUM_REPORT_DETAILS = "NetViz-Report-Strategy-005 : Reporting metric={0} value={1}";

		/// <summary>
		/// The Metrics templates up to -014 name the registry's structures, such as
		/// registeredNetworkLinksByFlowGroup, callChainSegmentsByFlowGroup, flowGroupIdByFlowGroup
		/// and requestPendingResponse. These names let a log line be tied to the map it reports on.
		/// </summary>
		public const string NETVIZ_FG_REGISTRY_REGISTER_REQ_PENDING = "NetViz-Metrics-001 : Given Call Chain Exist, Adding flowGroup to Registration Request";
		public const string NETVIZ_FG_REGISTRY_REGISTER_NEW_REQUEST = "NetViz-Metrics-002 : Creating new Registration Request, Adding flowGroup={0} and CallChainSegment={1}";
		public const string NETVIZ_FG_REGISTRY_PROCESS_RESP = "NetViz-Metrics-003 : Processing Registration Response={0}";
		/// <summary>
		/// {0} is the FlowGroup and {1} the link ids added for it.
		/// </summary>
		public const string NETVIZ_FG_REGISTRY_PROCESS_RESP_FG_EXIST = "NetViz-Metrics-004 : FlowGroup={0} Exists in registeredNetworkLinksByFlowGroup map, so Add linkIds={1}";
		public const string NETVIZ_FG_REGISTRY_PROCESS_RESP_NEW_ENTRY = "NetViz-Metrics-005 : FlowGroup={0} doesn't Exist in registeredNetworkLinksByFlowGroup map and new Entry";
		public const string NETVIZ_FG_REGISTRY_PROCESS_RESP_UPDATE_CC_FG_MAP = "NetViz-Metrics-006 : Update callChainSegmentsByFlowGroup with FlowGroup Id={0}";
		public const string NETVIZ_FG_REGISTRY_PROCESS_RESP_UPDATE_FG_FGID_MAP = "NetViz-Metrics-007 : Update flowGroupIdByFlowGroup with FlowGroup Id={0}";
		public const string NETVIZ_FG_REGISTRY_DRAIN_REQUEST = "NetViz-Metrics-008 : Registration Request drained = {0}";
		public const string NETVIZ_FG_REGISTRY_RM_UG_FG = "NetViz-Metrics-009 : Remove Unregistered FlowGroups";
		/// <summary>
		/// {0} is the FlowGroups removed and {1} the call chain segment that served as their key.
		/// </summary>
		public const string NETVIZ_FG_REGISTRY_RM_UN_FG_CC = "NetViz-Metrics-010 : FlowGroups={0} Removed with CallChainSegment={1} as key in requestPendingResponse";
		public const string NETVIZ_FG_REGISTRY_RM_CC = "NetViz-Metrics-011 : CallChainSegment={0} removed from requestPendingResponse";
		public const string NETVIZ_FG_REGISTRY_MOVE_REQUEST_PENDING_TO_SEND = "NetViz-Metrics-012 : Add new CallChainSegment={0} and Registration Request={1} to requestPendingResponse";
		public const string NETVIZ_FG_REGISTRY_MOVE_ADD_REQUEST = "NetViz-Metrics-013 : Add Registration Request={0} to requestPendingResponse";
		public const string NETVIZ_FG_REGISTRY_MOVE_REQUEST_CACHE_CLEAN = "NetViz-Metrics-014 : Clean up the requestsPendingRegistration cache";
		/// <summary>
		/// Shares the code NetViz-Metrics-015 with NETVIZ_METRIC_REPORT_DISABLED below, so a search
		/// by that code returns both.
		/// </summary>
		public const string NETVIZ_FG_REGISTRY_PROPERTIES = "NetViz-Metrics-015 : NetViz Flowgroup Registry Properties={0}";

		public const string NETVIZ_METRIC_REPORT_DISABLED = "NetViz-Metrics-015 : Reporter is disabled. Not uploading NetViz Metrics";
		/// <summary>
		/// Shaped for LogUtils.logException, where {0} gets the caller's message and {1} the
		/// exception's Message.
		/// </summary>
		public const string NETVIZ_METRIC_REPORT_EXCEPTION = "NetViz-Metrics-016 : {0}, Message = {1}";
		/// <summary>
		/// Shaped for LogUtils.logTime: {0} gets the elapsed clock difference and {1} the caller's
		/// message. With startTime 1000 and a clock reading of 1250, it logs "Took = 250, msec = "
		/// followed by the message.
		/// </summary>
		public const string NETVIZ_METRIC_REPORT_TIMER = "NetViz-Metrics-017 : Took = {0}, msec = {1}";

		/// <summary>
		/// {0} is the connection properties of the REST HTTP client used to reach the agent.
		/// </summary>
		public const string NETVIZ_AGENT_CONN_INIT = "NetViz-Rest-001 : REST HTTP client connection properties = {0} to NetViz Agent";

		public const string NETVIZ_AGENT_INFO_BASE_URL = "NetViz-Rest-002 : NetworkAgentInfo BaseUrl={0}";
		public const string NETVIZ_AGENT_INFO_PROPERTIES = "NetViz-Rest-003: NetVizAgentInfo Properties={0}";
		/// <summary>
		/// Shares the code NetViz-Rest-003 with NETVIZ_AGENT_INFO_PROPERTIES above, so a search by
		/// that code returns both.
		/// </summary>
		public const string NETVIZ_AGENT_REQ_FG_REQ = "NetViz-Rest-003 : FlowGroupMetrics request sent to NetViz Agent={0}";
		/// <summary>
		/// Fits logException when the URI is passed as its message argument: {0} then gets the URI
		/// and {1} the exception's Message. The other REQ_ERR templates below follow the same
		/// shape.
		/// </summary>
		public const string NETVIZ_AGENT_REQ_FG_REQ_ERR = "NetViz-Rest-004 : Error occurred trying to retrieve Network flows data using URI={0} . Exception : {1}";
		public const string NETVIZ_AGENT_REQ_FG_REQ_RESP = "NetViz-Rest-005 : FlowGroup Metrics received from NetViz Agent";
		/// <summary>
		/// The Error-{0} templates under codes -006, -014, -020 and -023 take one argument. Through
		/// logException that argument is the caller's message, and the exception text is dropped.
		/// </summary>
		public const string NETVIZ_AGENT_REQ_FG_REQ_EXP = "NetViz-Rest-006 : Error-{0}";
		/// <summary>
		/// {0} is the object that the protobuf FlowGroupMetrics was converted into, rendered
		/// through its ToString.
		/// </summary>
		public const string NETVIZ_AGENT_REQ_PROCESS = "NetViz-Rest-007 : Protobuf FlowGroupMetrics is converted to {0}";
		public const string NETVIZ_AGENT_REQ_FG_METRIC_URL = "NetViz-Rest-008 : FlowGroupMetric URL path = {0}";

		public const string NETVIZ_AGENT_REQ_HOST_METRIC_URL = "NetViz-Rest-009 : Host Metrics URL path = {0}";
		public const string NETVIZ_AGENT_REQ_PROCESS_HOST_METRICS = "NetViz-Rest-010 : Protobuf HostMetrics is converted to {0}";
		public const string NETVIZ_AGENT_REQ_HOST_REQ = "NetViz-Rest-011 : NetworkMetrics request sent to NetViz Agent={0}";
		public const string NETVIZ_AGENT_REQ_HOST_REQ_ERR = "NetViz-Rest-012 : Error occurred trying to retrieve Network metrics data using URI={0} . Exception : {1}";
		public const string NETVIZ_AGENT_REQ_HOST_REQ_RESP = "NetViz-Rest-013 : Network Host Metrics received from NetViz Agent";
		public const string NETVIZ_AGENT_REQ_HOST_REQ_EXP = "NetViz-Rest-014: Error-{0}";

		public const string NETVIZ_AGENT_REQ_AI_URL = "NetViz-Rest-015: Agent Info URL path = {0}";
		public const string NETVIZ_AGENT_REQ_PROCESS_AI = "NetViz-Rest-016 : Protobuf Agent Wrapper Info is converted to {0}";
		public const string NETVIZ_AGENT_REQ_AI_REQ = "NetViz-Rest-017 : Agent Info request sent to NetViz Agent={0}";
		public const string NETVIZ_AGENT_REQ_AI_REQ_ERR = "NetViz-Rest-018 : Error occurred trying to retrieve Agent Info data using URI={0} . Exception : {1}";
		public const string NETVIZ_AGENT_REQ_AI_REQ_RESP = "NetViz-Rest-019 : Network Agent Info Wrapper received from NetViz Agent";
		public const string NETVIZ_AGENT_REQ_AI_REQ_EXP = "NetViz-Rest-020 : Error-{0}";

		public const string NETVIZ_AGENT_REQ_EVENTS_URL = "NetViz-Rest-021 : Events URL path = {0}";
		public const string NETVIZ_AGENT_REQ_EVENTS_REQ = "NetViz-Rest-022 : NetworkEvents request sent to NetViz Agent={0}";
		public const string NETVIZ_AGENT_REQ_EVENTS_REQ_EXP = "NetViz-Rest-023 : Error-{0}";
		public const string NETVIZ_AGENT_REQ_EVENTS_REQ_RESP = "NetViz-Rest-024 : Network Events Metrics received from NetViz Agent";
		public const string NETVIZ_AGENT_REQ_EVENTS_REQ_ERR = "NetViz-Rest-025 : Error occurred trying to retrieve Network Events data using URI={0} . Exception : {1}";
		public const string NETVIZ_AGENT_REQ_CONFIG = "NetViz-Rest-027 : Configuration request sent to NetViz Agent-{0}";
		public const string NETVIZ_AGENT_REQ_ERROR_CONFIG = "NetViz-Rest-028 : Error occurred trying to configure Agent Action using URI -{0} . Exception : {1}";
		public const string NETVIZ_AGENT_REQ_SUCCESS = "NetViz-Rest-029 : Successfully Send Agent Action Request-{0}";
		/// <summary>
		/// Needs three arguments, one more than LogUtils.logException supplies, so formatting it
		/// through that helper throws FormatException whenever debug logging is on.
		/// </summary>
		public const string NETVIZ_AGENT_REQ_ERROR = "NetViz-Rest-030 : Error-{0} , Triggering {1}-{2}";
		public const string NETVIZ_AGENT_REQ_CONFIG_STATUS = "NetViz-Rest-031 : Config Status request sent to NetViz Agent-{0}";
		public const string NETVIZ_AGENT_REQ_CONFIG_STATUS_EXP = "NetViz-Rest-032 : Error occurred trying to get config status using URI -{0} . Exception : {1}";
		public const string NETVIZ_AGENT_REQ_SUCCESS_CONFIG_STATUS = "NetViz-Rest-033 : Successfully got Config Status Response-{0}";
		/// <summary>
		/// {0} is the error and {1} the config status that was being fetched.
		/// </summary>
		public const string NETVIZ_AGENT_REQ_CONFIG_STATUS_ERR = "NetViz-Rest-034 : Error-{0} , While getting the config status-{1}";
		public const string NETVIZ_AGENT_REQ_TASK_RNR_FG_METRICS = "NetViz-Rest-035 : Sending flow group metrics request to NetViz Agent";
		/// <summary>
		/// The three TASK_RNR exception templates each take two arguments, {0} and {1}, for the
		/// future task being run.
		/// </summary>
		public const string NETVIZ_AGENT_REQ_TASK_RNR_INTPD = "NetViz-Rest-036 : InterruptedException Executing future task for {0}, {1}";
		public const string NETVIZ_AGENT_REQ_TASK_RNR_EXP = "NetViz-Rest-037 : ExecutionException Executing future task for {0}, {1}";
		public const string NETVIZ_AGENT_REQ_TASK_RNR_TIMEOUT = "NetViz-Rest-038 : TimeoutException Executing future task for {0}, {1}";
		public const string NETVIZ_AGENT_REQ_TASK_RNR_HOST_METRICS = "NetViz-Rest-039 : Sending Host group metrics request to NetViz Agent";
		public const string NETVIZ_AGENT_REQ_TASK_RNR_AI = "NetViz-Rest-040 : Sending  Agent Info request to NetViz Agent";
		public const string NETVIZ_AGENT_REQ_TASK_RNR_EVENTS = "NetViz-Rest-041 : Sending  Events request to NetViz Agent";
		public const string NETVIZ_AGENT_REQ_TASK_RNR_CONFIG = "NetViz-Rest-042 : Sending config to netviz-agent";
		public const string NETVIZ_AGENT_REQ_TASK_RNR_CONFIG_SATATUS = "NetViz-Rest-43 : Sending config status request to netviz-agent";

		/// <summary>
		/// {0} is the name of the system property that enables socket stats collection.
		/// </summary>
		public const string NETVIZ_SOCKET_COLL_DISABLED = "NetViz-Socket-001 : Socket stats collection is disabled. Please enable socket stats by setting {0} system property";
		public const string NETVIZ_SOCKET_COLL_SYS_PROP_DISABLED = "NetViz-Socket-002 : System property value {0} is set to false. Service will be disabled.";
		public const string NETVIZ_SOCKET_COLL_SYS_PROP_MISSING = "NetViz-Socket-003 : Service properties missing for SocketCollectorService. Service will be disabled.";
		public const string NETVIZ_SOCKET_COLL_PROP_DISABLED = "NetViz-Socket-004 : Property={0} was not found in service properties file. Service will be disabled.";
		public const string NETVIZ_SOCKET_COLL_DS_STATE = "NetViz-Socket-005 : NetViz Dynamic service state is set to {0}";
		public const string NETVIZ_SOCKET_COLL_REST_TIMEOUT = "NetViz-Socket-006 : rest timeout configured to {0}";
		public const string NETVIZ_SOCKET_COLL_ASYNC_TIMEOUT = "NetViz-Socket-007 : async request timeout configured to {0}";
		/// <summary>
		/// {0} and {1} are two property names, the first of which may not exceed the second.
		/// SOCKET_COLL_PROP_DETAILS takes the adopted value in {0} and the property name in {1}.
		/// </summary>
		public const string NETVIZ_SOCKET_COLL_PROP_VALUE = "NetViz-Socket-008 : Value for {0} cannot be more than value for {1}";
		public const string NETVIZ_SOCKET_COLL_PROP_DETAILS = "NetViz-Socket-009 : using {0} as new value for {1}";
		public const string NETVIZ_SOCKET_COLL_REST_ADDR = "NetViz-Socket-010 : {0} is used for NetViz Agent REST address";
		/// <summary>
		/// {0} and {1} render as an address:port pair, for example "localhost:3892".
		/// </summary>
		public const string NETVIZ_SOCKET_COLL_REST_PORT_ADDR = "NetViz-Socket-011 : NetVizAgentInfo initialized with {0}:{1}";

		public const string NETVIZ_SOCKET_COLL_INIT_REQ = "NetViz-Socket-012 : Initialized NetVizAgentInfo and NetVizAgentConnector";
		public const string NETVIZ_SOCKET_COLL_ENABLE_ERR = "NetViz-Socket-013 : Failed to hot enable SocketCollectService {0}";
		public const string NETVIZ_SOCKET_COLL_STATUS = "NetViz-Socket-015 : SocketCollectorService started successfully";
		public const string NETVIZ_SOCKET_COLL_RESTART_CONF_CHANGE = "NetViz-Socket-016 : restarting SocketCollectorService because service props have changed";
		public const string NETVIZ_SOCKET_COLL_START = "NetViz-Socket-017 : Attempting to start SocketCollectorService";

		public const string NETVIZ_SOCKET_COLL_STOP = "NetViz-Socket-018 : Stopping SocketCollectorService";
		public const string NETVIZ_SOCKET_COLL_HOT_DISABLE = "NetViz-Socket-019 : Hot Disabling SocketCollectService";
		public const string NETVIZ_SOCKET_COLL_HOT_ENABLE = "NetViz-Socket-020 : Hot Enabling SocketCollectService";
		/// <summary>
		/// {0} is the error and {1} the socket context, the same order the exit error template
		/// uses.
		/// </summary>
		public const string NETVIZ_SOCKET_EVENT_START = "NetViz-Socket-021 : Error={0} registering the socket event for handleEntryCall. context = {1}";

		public const string NETVIZ_SOCKET_EVENT_EXIT = "NetViz-Socket-023 : Exit Call socket context = {0}";
		public const string NETVIZ_SOCKET_EVENT_EXIT_ERR = "NetViz-Socket-024 : Error={0} registering the socket event for handleExitCall. context = {1}";
		public const string NETVIZ_SOCKET_EVENT_SNAPSHOT_ERR = "NetViz-Socket-025 : Network snapshots are not supported yet";

		public const string NETVIZ_SOCKET_EVENT_CONN_ERR = "NetViz-Socket-026 : Error handling SocketConnected event {0}, errorMessage = {1}";
		/// <summary>
		/// Its text matches NETVIZ_SOCKET_EVENT_CONN_ERR word for word, so only the constant used
		/// at the call site separates the two.
		/// </summary>
		public const string NETVIZ_SOCKET_EVENT_CONN_ACPT_ERR = "NetViz-Socket-027 : Error handling SocketConnected event {0}, errorMessage = {1}";
		/// <summary>
		/// {0} is the FlowGroup and {1} the call chain segment; the Exit template below uses the
		/// same order.
		/// </summary>
		public const string NETVIZ_SOCKET_EVENT_REG_ENTRY = "NetViz-Socket-028 : AppFlow for Entry - flowGroup={0}, callChainSegment={1}";
		public const string NETVIZ_SOCKET_EVENT_REG_EXIT = "NetViz-Socket-029 : AppFlow for Exit - flowGroup={0}, callChainSegment={1}";
		public const string NETVIZ_SOCKET_EVENT_REG_EXIT_ERR = "NetViz-Socket-030 : Couldn't register AppFlow for Exit - flowGroup={0}, due to invalid appContext";
		/// <summary>
		/// {0} and {1} are the from and to component IDs for the AppContext that could not be
		/// created.
		/// </summary>
		public const string NETVIZ_SOCKET_EVENT_CREATE_CCS_ERR = "NetViz-Socket-031 : Error creating AppContext for fromComponentID={0}, toComponentID={1}";

		public const string NETVIZ_SOCKET_EVENT_NOTIFY_ENTRY_CALL = "NetViz-Socket-032 : Socket Entry Call - context = {0}";

		public const string NETVIZ_SOCKET_EVENT_NOTIFY_EXIT_CALL = "NetViz-Socket-034 : Socket Exit Call - context = {0}";

		public const string NETVIZ_SOCKET_EVENT_NOTIFY_CONN = "NetViz-Socket-036 : Socket connect - event = {0}";

		public const string NETVIZ_SOCKET_EVENT_NOTIFY_ACPT = "NetViz-Socket-037 : Socket accepted - event = {0}";

		public const string NETVIZ_SOCKET_EVENT_NOTIFY_CLOSED = "NetViz-Socket-038 : Socket closed - event = {0}";

        /// <summary>
        /// {0} is the failure reason, shown inside square brackets.
        /// </summary>
        public const string NETVIZ_CONFIG_FAILED_WAITING = "NetViz-ConfigChannel-039 : NetViz configuration retrieval failed with reason [{0}] and waiting";

        /// <summary>
        /// {0} is the attempt count and {1} the maximum, so 5 and 3 render "Number of tries [5 ]
        /// exceeded maximum allowed [3]".
        /// </summary>
        public const string NETVIZ_CONFIG_MAX_FAILED_ATTEMPTS = "NetViz-ConfigChannel-040 : Number of tries [{0} ] exceeded maximum allowed [{1}]. Disabling config requests.";

        public const string NETVIZ_CONFIG_RESPONSE_ERROR = "NetViz-ConfigChannel-041 : NetViz configuration response parsing failed with reason [{0}]";


	}
}
