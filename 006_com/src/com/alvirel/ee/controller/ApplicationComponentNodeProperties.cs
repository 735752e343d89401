/*
 * Builds the catalogue of default per-node agent settings. Each setting is a string key constant
 * paired with a PropertyDefinition that holds a description, a PropertyType and a default kept as
 * a string. Some integer settings also carry lower and upper numeric bounds, again as strings.
 * Private static builder methods each append one group of settings to a shared IList<Property>.
 * getDefaultAgentConfiguration creates that list, runs four of the builders over it in a fixed
 * order and returns the entries as an array. The class keeps no state between calls, so every call
 * builds new definitions and properties from scratch.
 */
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.collections;


using System;
using System.Collections;
using System.Collections.Generic;

using System.Linq;


using Convert = System.Convert;

namespace com.alvirel.ee.controller
{
	/// <summary>
	/// Has only constant keys and static builder methods and no instance fields, so nothing here
	/// depends on creating an instance.
	/// </summary>
	internal class ApplicationComponentNodeProperties
	{
        /// <summary>
        /// The string values of these constants are the setting names placed on each
        /// PropertyDefinition. Changing a value renames the setting itself, not just the C#
        /// identifier. Keys from here down to CONFIG_POLL_INTERVAL are registered by
        /// addKernelProperties.
        /// </summary>
        public const System.String INTERCEPTOR_CALL_TRACING = "interceptor-call-tracing";
        /// <summary>
        /// Enable timing stats for interceptors
        /// </summary>
        public const System.String INTERCEPTOR_STATS_TRACKING_ENABLED = "interceptor-stats-tracking-enabled";
        /// <summary>
        /// Frequency (in seconds) for printing REST stats
        /// </summary>
        public const System.String REST_STATS_TRACKING_FREQUENCY_IN_SECONDS = "rest-stats-tracking-frequency-in-seconds";
        /// <summary>
        /// Timing stats for agent and controller rest communication
        /// </summary>
        public const System.String REST_STATS_TRACKING_ENABLED = "rest-stats-tracking-enabled";
        /// <summary>
        /// Registered in addKernelProperties as a BOOLEAN whose default comes from
        /// false.ToString().
        /// </summary>
        public const System.String DISABLE_AGENT = "disable-agent";
        /// <summary>
        /// Registered in addKernelProperties as an INTEGER with default "60" and lower bound "10";
        /// no upper bound is set.
        /// </summary>
        public const System.String CONFIG_POLL_INTERVAL = "config-poll-interval";

		/// <summary> If set to true, services using XML bindings that are pre-defined in the kernel core will be automatically instrumented</summary>
		public const System.String ENABLE_XML_BCI_RULES = "enable-xml-bci-rules";
		/// <summary>
		/// ENABLE_JSON_BCI_RULES and ENABLE_XML_BCI_RULES are the only two entries
		/// addBCIEngineServiceProperties adds, and both default to true.ToString().
		/// </summary>
		public const System.String ENABLE_JSON_BCI_RULES = "enable-json-bci-rules";
		/// <summary>
		/// Descriptions elsewhere mention this key as a literal, 'adaptive-callgraph-granularity',
		/// inside CALLGRAPH_GRANULARITY_IN_MS's text, so changing this value would not update that
		/// text.
		/// </summary>
		public const System.String ADAPTIVE_CALLGRAPH_GRANULARITY = "adaptive-callgraph-granularity";
        /// <summary> Maximum number of queries to capture in a snapshot</summary>
        public const System.String MAX_JDBC_CALLS_PER_SNAPSHOT = "max-jdbc-calls-per-snapshot";
        /// <summary> Maximum number of queries to capture in a callgraph</summary>
        public const System.String MAX_JDBC_CALLS_PER_CALLGRAPH = "max-jdbc-calls-per-callgraph";
		/// <summary> The time above which a sql query should be considered for adding to the callgraph</summary>
		public const System.String MIN_DURATION_FOR_JDBC_CALL_IN_MS = "min-duration-for-jdbc-call-in-ms";
        /// <summary> Do not show these packages / class names in the callgraphs captured on this node.</summary>
        public const System.String DONT_SHOW_PACKAGES = "dont-show-packages";
        /// <summary> Show the packages / class for in the callgraph for this business transaction, even if it is rolled up in the ignored call level set at the controller level.</summary>
        public const System.String SHOW_PACKAGES = "show-packages";
        /// <summary> Callgraph duration granularity</summary>
        public const System.String CALLGRAPH_GRANULARITY_IN_MS = "callgraph-granularity-in-ms";
        /// <summary> IF TRUE, capture request snapshots for all business transactions as part of a customer issue troubeleshooting exercise</summary>
        public const System.String ON_DEMAND_SNAPSHOTS = "on-demand-snapshots";
        /// <summary> Start a 2 minute snapshot call graph collection session on every startup</summary>
        public const System.String ENABLE_STARTUP_SNAPSHOT_POLICY = "enable-startup-snapshot-policy";

		/// <summary>
		/// Both API timeout keys are registered in addTransactionMonitoringServiceProperties as
		/// INTEGERs with default "300" and bounds "1" to "3600".
		/// </summary>
		public const System.String API_THREAD_ACTIVITY_TIMEOUT_IN_SECONDS = "api-thread-activity-timeout-in-seconds";
		public const System.String API_TRANSACTION_TIMEOUT_IN_SECONDS = "api-transaction-timeout-in-seconds";
		/// <summary>
		/// SLOW_REQUEST_DEVIATION and SLOW_REQUEST_THRESHOLD name each other by literal key text in
		/// their descriptions, so renaming either value leaves a stale reference in the other's
		/// text.
		/// </summary>
		public const System.String SLOW_REQUEST_DEVIATION = "slow-request-deviation";
		public const System.String SLOW_REQUEST_THRESHOLD = "slow-request-threshold";
        /// <summary>
        /// Registered as an INTEGER with default "100" and bounds "0" to "3600", like the threshold
        /// above it.
        /// </summary>
        public const System.String SLOW_REQUEST_MONITOR_INTERVAL = "slow-request-monitor-interval";
        /// <summary>
        /// The value differs from the identifier's word order
        /// ("min-load-per-minute-diagnostic-session-trigger"); its INTEGER definition gets default
        /// "10" and no numeric bounds at all.
        /// </summary>
        public const System.String MIN_LOAD_PER_MINUTE_DIAGNOSTIC_SESSION_TRIGGER = "min-load-per-minute-diagnostic-session-trigger";
		/// <summary>
		/// Its definition sets only an upper bound, "300", and no lower bound; the default "50"
		/// sits below that ceiling.
		/// </summary>
		public const System.String MAX_BUSINESS_TRANSACTIONS = "max-business-transactions";
		/// <summary>
		/// The three exit-call keys, this one, DISABLE_EXIT_CALL_CORRELATION and
		/// DISABLE_CUSTOM_EXIT_POINTS_FOR, are all STRING settings whose descriptions ask for a
		/// type name or a comma separated list of types.
		/// </summary>
		public const System.String DISABLE_EXIT_CALL_METRICS_FOR = "disable-exit-call-metrics-for";
		/// <summary>
		/// The four JDBC class-name keys are STRING settings in
		/// addTransactionMonitoringServiceProperties, each described as naming implementation
		/// classes of one java.sql interface.
		/// </summary>
		public const System.String JDBC_CALLABLE_STATEMENTS = "jdbc-callable-statements";
		public const System.String JDBC_PREPARED_STATEMENTS = "jdbc-prepared-statements";
		public const System.String JDBC_CONNECTIONS = "jdbc-connections";
		public const System.String JDBC_STATEMENTS = "jdbc-statements";
		/// <summary>
		/// Defaults to true.ToString(), unlike most BOOLEAN settings here, which default to false.
		/// </summary>
		public const System.String COLLECT_USER_DATA_SYNC = "collect-user-data-sync";
        /// <summary>
        /// Its definition sets the lowercase literal "false" as default rather than
        /// false.ToString(), which yields "False".
        /// </summary>
        public const System.String CAPTURE_RAW_SQL = "capture-raw-sql";
		/// <summary>
		/// Transaction correlation defaults to true.ToString(), while SOAP header correlation
		/// defaults to false.ToString().
		/// </summary>
		public const System.String ENABLE_TRANSACTION_CORRELATION = "enable-transaction-correlation";
		public const System.String ENABLE_SOAP_HEADER_CORRELATION = "enable-soap-header-correlation";

		/// <summary>
		/// Both JMX bean keys are STRING settings added only by addJMXServiceProperties, which
		/// gives a description to the minor-collection key alone.
		/// </summary>
		public const System.String JMX_GC_MAJOR_COLLECTION_BEAN = "jmx-gc-majorCollectionBean";
		public const System.String JMX_GC_MINOR_COLLECTION_BEAN = "jmx-gc-minorCollectionBean";
		/// <summary>
		/// Call tracer keys are added at the end of addDiagnosticsServiceProperties. The methods
		/// list's description refers to the enable flag by its literal key 'call-tracer-enable'.
		/// </summary>
		public const System.String CALL_TRACER_METHODS = "call-tracer-methods";
		public const System.String CALL_TRACER_ENABLE = "call-tracer-enable";

		/// <summary>
		/// The object-logging keys pair with MEMORY_MONITOR_ENABLE_OBJECT_LOGGING, a BOOLEAN
		/// default false. This key holds the comma separated object names as a STRING.
		/// </summary>
		public const System.String MEMORY_MONITOR_OBJECTS_TO_LOG = "memory-monitor-objects-to-log";

		public const System.String MEMORY_MONITOR_ENABLE_OBJECT_LOGGING = "memory-monitor-enable-object-logging";

		/// <summary>
		/// These memory monitor keys are STRING settings in addDiagnosticsServiceProperties. Their
		/// descriptions use the 'Class#member' form for method and field entries and plain class
		/// names for the class lists.
		/// </summary>
		public const System.String MEMORY_MONITOR_CLASSES = "memory-monitor-classes";
		public const System.String MEMORY_MONITOR_STATIC_FIELDS = "memory-monitor-static-fields";
		public const System.String MEMORY_MONITOR_CLASS_FILTER = "memory-monitor-class-filter";
        /// <summary> Comma separated list of methods that take no arguments and return a reference to an object to be monitored e.g. you have a global HashMap that is always accessible through a method.</summary>
        public const System.String MEMORY_MONITOR_METHODS = "memory-monitor-methods";
        /// <summary>
        /// The interval is an INTEGER with default "10" and lower bound "1". The enable flag is a
        /// BOOLEAN whose default is false.ToString().
        /// </summary>
        public const System.String MEMORY_MONITORING_INTERVAL_IN_MINUTES = "memory-monitoring-interval-in-minutes";
        public const System.String MEMORY_MONITORING_ENABLE = "memory-monitoring-enable";

		/// <summary>
		/// The three enable flags and the size, capture-period and age keys below are registered by
		/// addObjectMonitoringProperties. The flags come first, in the order size, instance,
		/// collection.
		/// </summary>
		public const System.String ENABLE_COLLECTION_MONITORING = "enable-collection-monitoring";
		public const System.String ENABLE_INSTANCE_MONITORING = "enable-instance-monitoring";
		public const System.String ENABLE_OBJECT_SIZE_MONITORING = "enable-object-size-monitoring";
		/// <summary>
		/// The value ends in "-in-mb" although the identifier ends in "_MB". The definition's
		/// description concatenates the MINIMUM_AGE_FOR_EVALUATION_IN_MINUTES constant into its
		/// text.
		/// </summary>
		public const System.String MINIMUM_SIZE_FOR_EVALUATION_MB = "minimum-size-for-evaluation-in-mb";
		public const System.String COLLECTION_CAPTURE_PERIOD_IN_MINUTES = "collection-capture-period-in-minutes";
		public const System.String MINIMUM_AGE_FOR_EVALUATION_IN_MINUTES = "minimum-age-for-evaluation-in-minutes";
		public const System.String EVALUATE_RUNTIME_BCI_RULES = "evaluate-runtime-bci-rules";
		public const System.String BCIFIXER_BATCH_TIME_LIMIT = "bcifixer-batch-time-limit";
		public const System.String BCIFIXER_BATCH_PERIOD = "bcifixer-batch-period";

        /// <summary> Threshold (in ms) above which an async message is reported in the Event Viewer. Default is 0.</summary>
        public const System.String END_TO_END_MESSAGE_LATENCY_THRESHOLD_MS = "end-to-end-message-latency-threshold-millis";
        /// <summary>
        /// Registered as a STRING. The description asks for the form ClassName/MethodName, with a
        /// slash between class and method.
        /// </summary>
        public const System.String ASYNC_TRANSACTION_DEMARCATOR = "async-transaction-demarcator";
		/// <summary>
		/// Registered in addObjectMonitoringProperties, after the three 30-minute defaults, with
		/// default "30" and the smallest lower bound in that group, "2".
		/// </summary>
		public const System.String LEAK_DIAGNOSTIC_INTERVAL_IN_MINUTES = "leak-diagnostic-interval-in-minutes";
        public const System.String ENABLE_LATENCY_MONITORING = "enable-latency-monitoring";
        /// <summary>
        /// The identifier says ERROR_CODES but the key text is
        /// "enable-default-http-error-code-reporter", and the definition is built with that text.
        /// </summary>
        public const System.String ENABLE_DEFAULT_HTTP_ERROR_CODES = "enable-default-http-error-code-reporter";
        public const String CAPTURE_ERROR_URLS = "capture-error-urls";
        /// <summary>
        /// The key text carries a trailing "-for" that the identifier lacks:
        /// "disable-exit-call-correlation-for".
        /// </summary>
        public const System.String DISABLE_EXIT_CALL_CORRELATION = "disable-exit-call-correlation-for";
        /// <summary>
        /// A BOOLEAN defaulting to false.ToString(). Its description ties it to the agent losing
        /// contact with the controller for a prolonged period.
        /// </summary>
        public const System.String DOWNSTREAM_TX_DETECTION_ENABLED = "downstream-tx-detection-enabled";

        /// <summary>
        /// LOG_REQUEST_PAYLOAD and FIND_ENTRY_POINTS are BOOLEAN settings that default to false.
        /// DISABLE_CUSTOM_EXIT_POINTS_FOR is a STRING list.
        /// </summary>
        public const System.String LOG_REQUEST_PAYLOAD = "log-request-payload";
        public const System.String FIND_ENTRY_POINTS = "find-entry-points";
        public const System.String DISABLE_CUSTOM_EXIT_POINTS_FOR = "disable-custom-exit-points-for";
        public const System.String MONITORED_APP_IS_CONTROLLER = "monitored-app-is-controller";

        /// <summary>
        /// The three REST keys are the last entries addTransactionMonitoringServiceProperties
        /// appends. All three are typed STRING, including the segment count.
        /// </summary>
        public const String REST_TRANSACTION_NAMING = "rest-transaction-naming";
        public const String REST_URI_SEGMENT_SCHEME = "rest-uri-segment-scheme";
        public const String REST_NUM_SEGMENTS = "rest-num-segments";

        /// <summary>
        /// Returns a newly built array of default settings on every call. The builders mutate only
        /// the local list, so callers may change the returned objects without affecting later
        /// calls.
        /// </summary>
        public static Property[] getDefaultAgentConfiguration ()
        {
            // The list is used only through Add in the builders, through Count, and by
            // CollectionHelper.collectionToArray.
            IList<Property> properties = new LinkedListImpl<Property>();
            // The builders run and append in this order: two BCI flags, nine snapshot settings, 28
            // transaction-monitoring settings and seven object-monitoring settings.
            addBCIEngineServiceProperties (properties);
            addSnapshotServiceProperties (properties);
            addTransactionMonitoringServiceProperties (properties);
            addObjectMonitoringProperties (properties);
            // properties.Count is read only after all four builders have run. With the builders as
            // written, the target array is sized 2 + 9 + 28 + 7 = 46.
            return CollectionHelper.collectionToArray<Property>(properties,
                                                                new Property[properties.Count]);
        }


        /// <summary>
        /// Appends seven settings: three BOOLEAN feature switches that default to false, followed
        /// by four INTEGER timing and size settings, each with a lower bound.
        /// </summary>
        private static void  addObjectMonitoringProperties(IList<Property> properties)
        {
            PropertyDefinition propDef = new PropertyDefinition ();
            propDef.setName (ENABLE_OBJECT_SIZE_MONITORING);
            propDef.setDescription ("Enables / Disables Object Size monitoring feature on this node. Doesn't need a restart for JVM version 1.6 upwards");
            propDef.setType (PropertyType.BOOLEAN);
            // bool.ToString() yields "False" with a capital letter, so every default built this
            // way reads "False" or "True".
            propDef.setDefaultStringValue (false.ToString ());
            // The Property starts with the definition's own default as its value. Because
            // getDefaultStringValue is read back here, setDefaultStringValue must run before this
            // Add. Every block in the class ends this way.
            properties.Add (new Property (propDef, propDef.getDefaultStringValue ()));

            propDef = new PropertyDefinition ();
            propDef.setName (ENABLE_INSTANCE_MONITORING);
            propDef.setDescription ("Enables / Disables Instance tracking feature on this node. Doesn't need a JVM restart.");
            propDef.setType (PropertyType.BOOLEAN);
            propDef.setDefaultStringValue (false.ToString ());
            properties.Add (new Property (propDef, propDef.getDefaultStringValue ()));

            propDef = new PropertyDefinition ();
            propDef.setName (ENABLE_COLLECTION_MONITORING);
            propDef.setDescription (
                    "Enables / Disables Collection monitoring feature on this node. Feature available only on JVMs versions 1.6 upwards and requires restart.");
            propDef.setType (PropertyType.BOOLEAN);
            propDef.setDefaultStringValue (false.ToString ());
            properties.Add (new Property (propDef, propDef.getDefaultStringValue ()));

            propDef = new PropertyDefinition ();
            // The description concatenates MINIMUM_AGE_FOR_EVALUATION_IN_MINUTES between square
            // brackets, so a renamed age key shows up in this text automatically.
            propDef.setName (MINIMUM_SIZE_FOR_EVALUATION_MB);
            propDef.setDescription (
                    "Minimum initial size in mega bytes for a collection to qualify to show up in Automatic Leak Detection tab. " +
                    "The collection must also survive for the period specified in property [" + MINIMUM_AGE_FOR_EVALUATION_IN_MINUTES + "]. Default value is 5 MB. ");
            propDef.setType (PropertyType.INTEGER);
            propDef.setDefaultStringValue ("5");
            // Bounds are passed as strings like the default: here the default "5" sits above the
            // lower bound "1", and no upper bound is set.
            propDef.setLowerNumericBound ("1");
            properties.Add (new Property (propDef, propDef.getDefaultStringValue ()));

            propDef = new PropertyDefinition ();
            propDef.setName (MINIMUM_AGE_FOR_EVALUATION_IN_MINUTES);
            propDef.setDescription ("Minimum age of the collection in minutes to qualify the collection as a Automatic Leak Detection candidate. The property takes effect after node restart.");
            propDef.setType (PropertyType.INTEGER);
            propDef.setDefaultStringValue ("30");
            // Default "30" with lower bound "5". The collection capture period below uses the same
            // pair of values.
            propDef.setLowerNumericBound ("5");
            properties.Add (new Property (propDef, propDef.getDefaultStringValue ()));

            propDef = new PropertyDefinition ();
            propDef.setName (COLLECTION_CAPTURE_PERIOD_IN_MINUTES);
            propDef.setDescription ("Total interval in minutes since server restart for which collections will be captured for leak evaluation. The property takes effect only after the node restart.");
            propDef.setType (PropertyType.INTEGER);
            propDef.setDefaultStringValue ("30");
            propDef.setLowerNumericBound ("5");
            properties.Add (new Property (propDef, propDef.getDefaultStringValue ()));

            propDef = new PropertyDefinition ();
            propDef.setName (LEAK_DIAGNOSTIC_INTERVAL_IN_MINUTES);
            propDef.setDescription ("Interval at which diagnostic data (content summary and activity trace) will be captured for leaking collections");
            propDef.setType (PropertyType.INTEGER);
            propDef.setDefaultStringValue ("30");
            // Lower bound "2" against default "30"; as with the rest of this group, no upper bound
            // is set.
            propDef.setLowerNumericBound ("2");
            properties.Add (new Property (propDef, propDef.getDefaultStringValue ()));
        }

		/// <summary>
		/// Appends ten settings: memory monitoring enable and interval first, then six STRING or
		/// BOOLEAN entries that describe what to monitor and log, then the two call tracer
		/// settings.
		/// </summary>
		private static void addDiagnosticsServiceProperties(IList<Property> properties)
		{
			// One local is reassigned to a new PropertyDefinition at the start of each block, and
			// every block sets name, description, type and default before adding.
			PropertyDefinition propDef;

			propDef = new PropertyDefinition();
            propDef.setName(MEMORY_MONITORING_ENABLE);
			propDef.setDescription("Enables Memory monitoring feature on this node. This flag can be used for global enable / disable of the feature.");
			propDef.setType(PropertyType.BOOLEAN);
			propDef.setDefaultStringValue(false.ToString());
			properties.Add(new Property(propDef, propDef.getDefaultStringValue()));

			propDef = new PropertyDefinition();
			// An INTEGER with default "10" and lower bound "1"; it is the only numeric setting in
			// this method.
			propDef.setName(MEMORY_MONITORING_INTERVAL_IN_MINUTES);
			propDef.setDescription("Interval in minutes at which monitored object's size will be calculated and reported. ");
			propDef.setType(PropertyType.INTEGER);
			propDef.setDefaultStringValue("10");
			propDef.setLowerNumericBound("1");
			properties.Add(new Property(propDef, propDef.getDefaultStringValue()));

            propDef = new PropertyDefinition();
            propDef.setName(MEMORY_MONITOR_METHODS);
            // The description is one long string joined from several literals. It names other
            // settings by their literal keys, 'memory-monitor-class-filter' and
            // 'memory-monitor-static-fields', not through the constants.
            propDef.setDescription("Comma separated list of object accessor methods, whose return value needs to be monitored, typically static methods or singleton accessor methods,\n"+
                                   "e.g. com.Foo.MyCache#getMyCache, com.Foo.AnotherCache#getAnotherCache. New definitions can be added, exiting ones can be removed without needing to restart" +
                                   " If the return value is implementation of an interface, " +
                "then all classes implementing the interface will be identified as candidate for memory server JVM for JVM Versions 1.6 or higher. " +
                "The class objects identified from return value can be filtered by adding class names to  'memory-monitor-class-filter' property. Refer to the property description below. " +
                                   "Static fields are not included in size computation. Use 'memory-monitor-static-fields' to track static objects");
            propDef.setType(PropertyType.STRING);
            propDef.setDefaultStringValue("");
            properties.Add(new Property(propDef, propDef.getDefaultStringValue()));

            propDef = new PropertyDefinition();
            // The description's worked example names two classes out of twenty, showing that this
            // comma separated list narrows the classes found through 'memory-monitor-methods'.
            propDef.setName(MEMORY_MONITOR_CLASS_FILTER);
            propDef.setDescription(
                "A comma separated list of fully qualified class names to filter the list of classes that needs to be monitored based on the return value of 'memory-monitor-methods', " +
                "e.g. If the defined method returns 20 different implementations of an ICache interface but only two implementations of ICache needs to be monitored then set the fully qualified class names 'com.foo.ACache, com.foo.BCache' " +
                "You may add or remove new class names without needing to restart server JVM");
            propDef.setType(PropertyType.STRING);
            propDef.setDefaultStringValue("");
            properties.Add(new Property(propDef, propDef.getDefaultStringValue()));

            propDef = new PropertyDefinition();
            propDef.setName(MEMORY_MONITOR_STATIC_FIELDS);
            propDef.setDescription(
                                   "Comma separated list of fully qualified class name and static field name(s) that needs to be monitored, " +
                                   "e.g. com.Foo.MyCache#myHashMap, com.Foo.AnotherCache#myOtherHashTable. " +
                                   "New Fields can be added or removed without server JVM restart.");
            propDef.setType (PropertyType.STRING);
            propDef.setDefaultStringValue("");
            properties.Add (new Property (propDef, propDef.getDefaultStringValue ()));

            propDef = new PropertyDefinition ();
            propDef.setName (MEMORY_MONITOR_CLASSES);
            propDef.setDescription (
                                   "A comma seprate list of fully qualified class names. All instances of these class objects will be monitored, e.g. com.Foo.MyCache, com.Foo.AnotherCache. " +
                                   "New class names can be added only in servers running JDK 1.6 and upwards.");
            propDef.setType (PropertyType.STRING);
            propDef.setDefaultStringValue ("");
            properties.Add (new Property (propDef, propDef.getDefaultStringValue ()));

            propDef = new PropertyDefinition ();
            // A BOOLEAN defaulting to false.ToString(). Its description caps logging at 20 maps
            // per monitored object.
            propDef.setName (MEMORY_MONITOR_ENABLE_OBJECT_LOGGING);
            propDef.setDescription (
                    "Enable logging of objects being monitored. Map<> objects contained in each of the object (upto 20 maps / object) will be logged in a file " +
                    "named by the object name in the agent logs directory. ");
            propDef.setType (PropertyType.BOOLEAN);
            propDef.setDefaultStringValue (false.ToString ());
            properties.Add (new Property (propDef, propDef.getDefaultStringValue ()));

            propDef = new PropertyDefinition ();
            propDef.setName (MEMORY_MONITOR_OBJECTS_TO_LOG);
            propDef.setDescription (
                    "A comma separated list of object names (as shown in metric browser) that needs to be monitored. ");
            propDef.setType (PropertyType.STRING);
            propDef.setDefaultStringValue ("");
            properties.Add (new Property (propDef, propDef.getDefaultStringValue ()));


			propDef = new PropertyDefinition();
			propDef.setName(CALL_TRACER_ENABLE);
			propDef.setDescription("Enable or disable call tracer feature. This feature enables tracing calls to specific class and methods, doesn't need a JVM restart to take effect");
			propDef.setType(PropertyType.BOOLEAN);
			propDef.setDefaultStringValue(false.ToString());
			properties.Add(new Property(propDef, propDef.getDefaultStringValue()));

            propDef = new PropertyDefinition();
            // The description states that traces keep being collected while 'call-tracer-enable'
            // is true, so the two entries are read together.
            propDef.setName(CALL_TRACER_METHODS);
            propDef.setDescription(
                                   "Comma separated list of fully qualified class name and method name(s) whose caller needs to be traced, " +
                                   "e.g. com.Foo.MyCache#getMyCache, com.Foo.AnotherCache#getAnotherCache. New definitions can be added without the need for JVM restart for JVMs 1.6 upwards. " +
                                   "Traces are sent every minute as an APPLICATION_INFO event viewable on Event viewer. " +
                "Data will be collected as long as 'call-tracer-enable' is set to true. It is recommended to set call-tracer-enable to false or delete the call-trace methods after necessary data is obtained.");
            propDef.setType (PropertyType.STRING);
            propDef.setDefaultStringValue("");
            properties.Add (new Property (propDef, propDef.getDefaultStringValue ()));
		}

		/// <summary>
		/// Appends two STRING settings with empty defaults, minor-collection bean first, then
		/// major-collection bean.
		/// </summary>
		private static void addJMXServiceProperties(IList<Property> properties)
		{
			PropertyDefinition propDef;
			propDef = new PropertyDefinition();
			propDef.setName(JMX_GC_MINOR_COLLECTION_BEAN);
			propDef.setDescription("set the jmx ");
			propDef.setType(PropertyType.STRING);
			propDef.setDefaultStringValue("");
			properties.Add(new Property(propDef, propDef.getDefaultStringValue()));

			propDef = new PropertyDefinition();
			propDef.setName(JMX_GC_MAJOR_COLLECTION_BEAN);
			propDef.setType(PropertyType.STRING);
			propDef.setDefaultStringValue("");
			properties.Add(new Property(propDef, propDef.getDefaultStringValue()));
		}

		/// <summary>
		/// Appends 28 settings. It groups correlation flags, JDBC class lists, exit-call switches,
		/// business transaction and slow-request limits, API timeouts, error reporting, async
		/// latency, diagnostics flags and REST naming.
		/// </summary>
		private static void addTransactionMonitoringServiceProperties(IList<Property> properties)
		{
			PropertyDefinition propDef;

			propDef = new PropertyDefinition();
			propDef.setName(ENABLE_TRANSACTION_CORRELATION);
			propDef.setDescription("Disable/enable transaction correlation, default value is true, doesn't require restart");
			propDef.setType(PropertyType.BOOLEAN);
			propDef.setDefaultStringValue(true.ToString());
			properties.Add(new Property(propDef, propDef.getDefaultStringValue()));

			propDef = new PropertyDefinition();
			propDef.setName(ENABLE_SOAP_HEADER_CORRELATION);
			propDef.setDescription("Disable/enable web service transaction correlation, default value is false, doesn't require restart");
			propDef.setType(PropertyType.BOOLEAN);
			propDef.setDefaultStringValue(false.ToString());
			properties.Add(new Property(propDef, propDef.getDefaultStringValue()));
			propDef = new PropertyDefinition();
			propDef.setName(COLLECT_USER_DATA_SYNC);
			propDef.setDescription("Collect user data from diagnostic pojo data collectors synchronously,  default value is true, doesn't require restart");
			propDef.setType(PropertyType.BOOLEAN);
			propDef.setDefaultStringValue(true.ToString());
			properties.Add(new Property(propDef, propDef.getDefaultStringValue()));

            propDef = new PropertyDefinition();
            // The default here is set before the type, the reverse of the usual order; both
            // setters run before Add reads the default.
            propDef.setName(CAPTURE_RAW_SQL);
            propDef.setDescription("Capture Raw SQLs for this node. eg. select * from user where ssn = '123-123-1234'");
            propDef.setDefaultStringValue("false");
            propDef.setType(PropertyType.BOOLEAN);
            properties.Add(new Property(propDef, propDef.getDefaultStringValue()));

			propDef = new PropertyDefinition();
			propDef.setName(JDBC_STATEMENTS);
			propDef.setDescription("Implementation classes of the java.sql.Statement interface");
			propDef.setDefaultStringValue("");
			propDef.setType(PropertyType.STRING);
			properties.Add(new Property(propDef, propDef.getDefaultStringValue()));

			propDef = new PropertyDefinition();
			propDef.setName(JDBC_CONNECTIONS);
			propDef.setDescription("Implementation classes of the java.sql.Connection interface");
			propDef.setType(PropertyType.STRING);
			propDef.setDefaultStringValue("");
			properties.Add(new Property(propDef, propDef.getDefaultStringValue()));

			propDef = new PropertyDefinition();
			propDef.setName(JDBC_PREPARED_STATEMENTS);
			propDef.setDescription("Implementation classes of the java.sql.PreparedStatement interface");
			propDef.setType(PropertyType.STRING);
			propDef.setDefaultStringValue("");
			properties.Add(new Property(propDef, propDef.getDefaultStringValue()));

			propDef = new PropertyDefinition();
			propDef.setName(JDBC_CALLABLE_STATEMENTS);
			propDef.setDescription("Implementation classes of the java.sql.CallableStatement interface");
			propDef.setType(PropertyType.STRING);
			propDef.setDefaultStringValue("");
			properties.Add(new Property(propDef, propDef.getDefaultStringValue()));

			propDef = new PropertyDefinition();
			// The description's text is joined from three literals, each starting with a space, so
			// the stored text contains double spaces at the joins.
			propDef.setName(DISABLE_EXIT_CALL_METRICS_FOR);
			propDef.setDescription("Disable exit call monitoring for a specific type i.e JDBC, HTTP, JMS, WEB_SERVICE. If set the average data (calls /min, Avg response time for the specific exit call type will not "
				+ " be collected. However on a snapshot all details will be collected. "
				+ " Set this if the app makes a large number of exit calls per transaction and the avg metrics is not important. By default all exit call metrics are enabled.");
			propDef.setDefaultStringValue("");
			propDef.setType(PropertyType.STRING);
			properties.Add(new Property(propDef, propDef.getDefaultStringValue()));

			propDef = new PropertyDefinition();
			propDef.setName(DISABLE_EXIT_CALL_CORRELATION);
			propDef.setDescription("Disable exit call correlation for a specific type i.e HTTP, JMS, RMI. By default all exit call correlation are enabled.");
			propDef.setDefaultStringValue("");
			propDef.setType(PropertyType.STRING);
			properties.Add(new Property(propDef, propDef.getDefaultStringValue()));

            propDef = new PropertyDefinition();
            propDef.setName(DISABLE_CUSTOM_EXIT_POINTS_FOR);
            propDef.setDescription("Disable Out of the box custom exit points by specifying the type here, e.g. ehcache "
                + "For multiple, use a comma separated list from the following SAP,Mail,LDAP,MongoDB");
            propDef.setType(PropertyType.STRING);
            propDef.setDefaultStringValue("");
            properties.Add(new Property(propDef, propDef.getDefaultStringValue()));

			propDef = new PropertyDefinition();
			// Only setUpperNumericBound is called, so this INTEGER has a ceiling of "300" and no
			// floor.
			propDef.setName(MAX_BUSINESS_TRANSACTIONS);
			propDef.setDescription("Number of business transactions discovered once an agent is started. "
				+ "This is done to prevent business transaction metric explosion as an unsuitable discovery scheme can potentially produce thousands of transactions, Default value is 50.");
			propDef.setType(PropertyType.INTEGER);
			propDef.setDefaultStringValue("50");
			propDef.setUpperNumericBound("300");
			properties.Add(new Property(propDef, propDef.getDefaultStringValue()));

			propDef = new PropertyDefinition();
            // No bounds are set on this INTEGER, unlike the slow-request settings that follow.
            propDef.setName(MIN_LOAD_PER_MINUTE_DIAGNOSTIC_SESSION_TRIGGER);
			propDef.setDescription("Number of requests per Business Transaction to evaluate before triggering a diagnostic session. This is to prevent diagnostic sessions when there is not enough load. ");
			propDef.setType(PropertyType.INTEGER);
			propDef.setDefaultStringValue("10");
			properties.Add(new Property(propDef, propDef.getDefaultStringValue()));

			propDef = new PropertyDefinition();
			// For example, with defaults a request becomes a candidate once it exceeds 500 ms and
			// is more than 200 ms (SLOW_REQUEST_DEVIATION) above the average. The default 500 lies
			// inside the 0 to 3600 bounds.
			propDef.setName(SLOW_REQUEST_THRESHOLD);
			propDef.setType(PropertyType.INTEGER);
			propDef.setDescription("In flight requests taking more time than this threshold (in ms) and with a deviation greater than 'slow-request-deviation' from the current average response time will be monitored to capture hotspots. ");
			propDef.setDefaultStringValue("500");
			propDef.setLowerNumericBound("0");
			propDef.setUpperNumericBound("3600");
			properties.Add(new Property(propDef, propDef.getDefaultStringValue()));
			propDef = new PropertyDefinition();
			// Checked every 100 ms by default, with the same 0 to 3600 bounds as the threshold.
			propDef.setName(SLOW_REQUEST_MONITOR_INTERVAL);
			propDef.setType(PropertyType.INTEGER);
			propDef.setDescription("In flight requests are checked for slowness in intervals (in ms) specified by this property.");
			propDef.setDefaultStringValue("100");
			propDef.setLowerNumericBound("0");
			propDef.setUpperNumericBound("3600");
			properties.Add(new Property(propDef, propDef.getDefaultStringValue()));

			propDef = new PropertyDefinition();
			propDef.setName(SLOW_REQUEST_DEVIATION);
			propDef.setType(PropertyType.INTEGER);
            propDef.setDescription("Value (in ms) for the deviation from the current average response time, used for evaluation of slow inflight transactions. Also see 'slow-request-threshold' property for more details.");
			propDef.setDefaultStringValue("200");
			// The lower bound here is "10" rather than "0", so the deviation's range is 10 to 3600
			// around its default of 200.
			propDef.setLowerNumericBound("10");
			propDef.setUpperNumericBound("3600");
			properties.Add(new Property(propDef, propDef.getDefaultStringValue()));
			propDef = new PropertyDefinition();
			// Both API timeouts share bounds "1" to "3600" and the same default string, "300".
			propDef.setName(API_TRANSACTION_TIMEOUT_IN_SECONDS);
			propDef.setType(PropertyType.INTEGER);
			propDef.setDescription("Timeout value in seconds for global transactions "
				+ "initiated by alvirel api. The endTransaction api "
				+ " will be invoked after the specified timeout period. Default value is 15 seconds");
			propDef.setDefaultStringValue("300");
			propDef.setLowerNumericBound("1");
			propDef.setUpperNumericBound("3600");
			properties.Add(new Property(propDef, propDef.getDefaultStringValue()));

			propDef = new PropertyDefinition();
			propDef.setName(API_THREAD_ACTIVITY_TIMEOUT_IN_SECONDS);
			propDef.setType(PropertyType.INTEGER);
			propDef.setDescription("Timeout value in seconds for threads participating in a global transaction "
				+ "added by alvirel api.  The removeCurrentThread api"
				+ " will be invoked after the specified timeout period. Default value is 10 seconds");
			propDef.setDefaultStringValue("300");
			propDef.setLowerNumericBound("1");
			propDef.setUpperNumericBound("3600");
			properties.Add(new Property(propDef, propDef.getDefaultStringValue()));

            propDef = new PropertyDefinition();
            propDef.setName(ENABLE_DEFAULT_HTTP_ERROR_CODES);
            propDef.setDescription(
                "Disable/enable automatic HTTP error code reporting for error codes between 400 - 505, default TRUE.");
            propDef.setType(PropertyType.BOOLEAN);
            propDef.setDefaultStringValue(true.ToString());
            properties.Add(new Property(propDef, propDef.getDefaultStringValue()));

            propDef = new PropertyDefinition();
            // A BOOLEAN that defaults to true.ToString(); the description reports error URLs as
            // events every 15 minutes.
            propDef.setName(CAPTURE_ERROR_URLS);
            propDef.setDescription(
                "Disable/enable capturing the URLs causing HTTP errors. The URLs are reported as ERROR events " +
                "every 15 minutes, viewable through Event Viewer. Default TRUE. " +
                        "JVM needs restart if re-transformation is not supported for the JVM version. ");
            propDef.setType(PropertyType.BOOLEAN);
            propDef.setDefaultStringValue(true.ToString());
            properties.Add(new Property(propDef, propDef.getDefaultStringValue()));

            propDef = new PropertyDefinition();
            propDef.setName(END_TO_END_MESSAGE_LATENCY_THRESHOLD_MS);
            propDef.setDescription(
                "Enable end to end message latency monitoring for distributed asynchronouse systems by setting up " +
                "a threshold any message taking more than the threshold is viewable through Event Viewer.");
            propDef.setType(PropertyType.INTEGER);
            // The default "0" equals the lower bound "0"; the upper bound "36000" is ten times the
            // ceiling used for the slow-request settings.
            propDef.setDefaultStringValue("0");
            propDef.setLowerNumericBound("0");
            propDef.setUpperNumericBound("36000");
            properties.Add(new Property(propDef, propDef.getDefaultStringValue()));

            propDef = new PropertyDefinition();
            // A STRING with an empty default. The description's example foo/bar splits at the
            // slash into class foo and method bar.
            propDef.setName(ASYNC_TRANSACTION_DEMARCATOR);
            propDef.setDescription(
                "This Class Name/method name combination marks the end of an async " +
                "distributed transaction \n" +
                "Use the format ClassName/Method Name e.g. foo/bar where foo is class name and bar is method name");
            propDef.setType(PropertyType.STRING);
            propDef.setDefaultStringValue("");
            properties.Add(new Property(propDef, propDef.getDefaultStringValue()));

            propDef = new PropertyDefinition();
            // Defaults to false.ToString(); the description's text joins "false." and "Set" with
            // no space between them.
            propDef.setName(DOWNSTREAM_TX_DETECTION_ENABLED);
            propDef.setDescription("If the agent cannot reach the controller for a prolonged period, it turns off most services, " +
                                   "and notifies the continuing tiers that upstream transaction was detected and is not being monitored. " +
                                   "Defaults to false." +
                                   "Set this to true if you wish the continuing tiers to detect thier own transactions in the event of network failure on the upstream tiers.");
            propDef.setType(PropertyType.BOOLEAN);
            propDef.setDefaultStringValue(false.ToString());
            properties.Add(new Property(propDef, propDef.getDefaultStringValue()));

            propDef = new PropertyDefinition();
            propDef.setName(FIND_ENTRY_POINTS);
            propDef.setDescription("When there is a chance that not all traffic/no traffic is being detected as business transactions, " +
                                    "turn this flag on to log all potential entry points that are hitting instrumented exit points or " +
                                    "loggers to the BusinessTransactions log file.");
            propDef.setType(PropertyType.BOOLEAN);
            propDef.setDefaultStringValue(false.ToString());
            properties.Add(new Property(propDef, propDef.getDefaultStringValue()));

            propDef = new PropertyDefinition();
            propDef.setName(LOG_REQUEST_PAYLOAD);
            propDef.setDescription("Turn this on to log request payload(HTTP parameters/cookies/session keys etc) as part of a request snapshot. ");
            propDef.setType(PropertyType.BOOLEAN);
            propDef.setDefaultStringValue(false.ToString());
            properties.Add(new Property(propDef, propDef.getDefaultStringValue()));


            propDef = new PropertyDefinition();
            // The three REST entries are the last ones this method appends.
            propDef.setName (REST_TRANSACTION_NAMING);
            propDef.setDescription ("Controls how JAX-RS transactions are named. Does not need a restart ");
            // The default is a template string stored verbatim; the brace-delimited placeholders
            // are not interpreted here.
            propDef.setDefaultStringValue ("{class-annotation}/{method-annotation}.{http-method}");
            propDef.setType(PropertyType.STRING);
            properties.Add(new Property(propDef, propDef.getDefaultStringValue()));

            propDef = new PropertyDefinition();
            propDef.setName(REST_URI_SEGMENT_SCHEME);
            propDef.setDescription("Segment scheme to process the URI of JAX-RS transactions. Does not need a restart ");
            propDef.setDefaultStringValue("first-n-segments");
            propDef.setType(PropertyType.STRING);
            properties.Add(new Property(propDef, propDef.getDefaultStringValue()));

            propDef = new PropertyDefinition();
            // Typed STRING with default "2", so no numeric bounds are attached to this count.
            propDef.setName (REST_NUM_SEGMENTS);
            propDef.setDescription ("Number of segments to be used by rest-uri-segment-scheme. Does not need a restart ");
            propDef.setDefaultStringValue("2");
            propDef.setType(PropertyType.STRING);
            properties.Add(new Property(propDef, propDef.getDefaultStringValue()));
        }

		/// <summary>
		/// Appends nine settings: two BOOLEAN snapshot switches, call graph granularity, show and
		/// hide package lists, three JDBC capture limits and the adaptive granularity flag.
		/// </summary>
		private static void addSnapshotServiceProperties(IList<Property> properties)
		{
			PropertyDefinition propDef;

			propDef = new PropertyDefinition();
			propDef.setName(ENABLE_STARTUP_SNAPSHOT_POLICY);
			propDef.setDescription("Disable/enable the policy for startup request snapshots which will mean snapshots will be collected for all BTs for"
				+ "all invocations for the first 2 minutes of an application server start. Default value is false.");
			propDef.setType(PropertyType.BOOLEAN);
			propDef.setDefaultStringValue(false.ToString());
			properties.Add(new Property(propDef, propDef.getDefaultStringValue()));


			propDef = new PropertyDefinition();
			propDef.setName(ON_DEMAND_SNAPSHOTS);
			propDef.setDescription("Collect snapshots for all business transactions executed in this node. Default value is false. Does not need a restart.");
			propDef.setType(PropertyType.BOOLEAN);
			propDef.setDefaultStringValue(false.ToString());
			properties.Add(new Property(propDef, propDef.getDefaultStringValue()));

			propDef = new PropertyDefinition();
			propDef.setName(CALLGRAPH_GRANULARITY_IN_MS);
			propDef.setDescription("Granularity for call graphs only for this node. The global configuration will be ignored if this is used. " +
                "The value is ignored if 'adaptive-callgraph-granularity' is set to true. " +
                "A value of zero (default) implies the global configuration (from Configuration --> Callgraph Settings) will be used. Does not need a restart");
			propDef.setType(PropertyType.INTEGER);
			// Default "0" equals the lower bound, and per the description a zero defers to the
			// global call graph settings. The upper bound comes from Convert.ToString(5000), which
			// gives "5000".
			propDef.setDefaultStringValue("0");
			propDef.setLowerNumericBound("0");
			propDef.setUpperNumericBound((System.Convert.ToString(5000)));
			properties.Add(new Property(propDef, propDef.getDefaultStringValue()));

			propDef = new PropertyDefinition();
			// SHOW_PACKAGES and DONT_SHOW_PACKAGES are STRING lists with empty defaults, added
			// back to back.
			propDef.setName(SHOW_PACKAGES);
            propDef.setDescription("Show these packages / class names in addition to the ones configured in the global callgraph configuration, for the callgraphs captured on this node. Does not need a restart");
			propDef.setDefaultStringValue("");
			propDef.setType(PropertyType.STRING);
			properties.Add(new Property(propDef, propDef.getDefaultStringValue()));

			propDef = new PropertyDefinition();
			propDef.setName(DONT_SHOW_PACKAGES);
			propDef.setDescription("Do not show these packages / class names in addition to the ones configured in the global callgraph configuration, for the callgraphs captured on this node. Does not need a restart");
			propDef.setDefaultStringValue("");
			propDef.setType(PropertyType.STRING);
			properties.Add(new Property(propDef, propDef.getDefaultStringValue()));

			propDef = new PropertyDefinition();
			propDef.setName(MIN_DURATION_FOR_JDBC_CALL_IN_MS);
			propDef.setDescription("JDBC call taking more time than the specified time (in milliseconds) " +
                "will be captured in Callgraph. The quesry will continue to show up in request snapshot. Setting this value too low (< 10ms) may affect application response times. Does not need a restart");
			propDef.setType(PropertyType.INTEGER);
            // Convert here is System.Convert through the alias in the using directives;
            // Convert.ToString(10) yields the same "10" a literal would.
            propDef.setDefaultStringValue (Convert.ToString(10));
			propDef.setLowerNumericBound("0");
			properties.Add(new Property(propDef, propDef.getDefaultStringValue()));

			propDef = new PropertyDefinition();
			// Bounds "1" to "1000" with default "100". The per-snapshot limit below allows up to
			// "5000" with default "500".
			propDef.setName(MAX_JDBC_CALLS_PER_CALLGRAPH);
			propDef.setDescription("Maximum number of sql queries " +
                " that will be reported per callgraph. Note - Only queries taking more time than 'min-duration-for-jdbc-callsample' wil be reported. Does not need a restart");
			propDef.setType(PropertyType.INTEGER);
			propDef.setDefaultStringValue("100");
			propDef.setLowerNumericBound("1");
			propDef.setUpperNumericBound("1000");
			properties.Add(new Property(propDef, propDef.getDefaultStringValue()));

			propDef = new PropertyDefinition();
			propDef.setName(MAX_JDBC_CALLS_PER_SNAPSHOT);
			propDef.setDescription("Maximum number of unique sql queries " +
                "that will be reported per snapshot. Does not need a restart");
			propDef.setType(PropertyType.INTEGER);
			propDef.setDefaultStringValue("500");
			propDef.setLowerNumericBound("1");
			propDef.setUpperNumericBound("5000");
			properties.Add(new Property(propDef, propDef.getDefaultStringValue()));

			propDef = new PropertyDefinition();
			// A BOOLEAN defaulting to false.ToString(). CALLGRAPH_GRANULARITY_IN_MS's description
			// says its own value is ignored when this flag is true.
			propDef.setName(ADAPTIVE_CALLGRAPH_GRANULARITY);
			propDef.setDescription("Callgraph granularity based on average response time for the business transaction in last 1 minute. " +
                "The following distribution is used. Granularity of 10ms for avg response time of <= 10 seconds; 50 ms for 10 to 60 secs; 100 ms for 60 to 600 secs; 200ms for > 600 seconds");
			propDef.setType(PropertyType.BOOLEAN);
			propDef.setDefaultStringValue(false.ToString());
			properties.Add(new Property(propDef, propDef.getDefaultStringValue()));
		}

		/// <summary>
		/// Appends exactly two BOOLEAN settings, JSON rules then XML rules, both defaulting to
		/// true.ToString().
		/// </summary>
		private static void addBCIEngineServiceProperties(IList<Property> properties)
		{
			PropertyDefinition propDef;

			propDef = new PropertyDefinition();
			propDef.setName(ENABLE_JSON_BCI_RULES);
			propDef.setDescription(" set this property to true to enable JSON Byte Code Instrumentation rules 'org.json.JSONObject'.'get/getString', default value is 'true', needs JVM restart. ");
			propDef.setType(PropertyType.BOOLEAN);
			propDef.setDefaultStringValue(true.ToString());
			properties.Add(new Property(propDef, propDef.getDefaultStringValue()));

			propDef = new PropertyDefinition();
			propDef.setName(ENABLE_XML_BCI_RULES);
			propDef.setDescription(" set this property to true to enable Java XML Binding and DOM Parser Byte Code Instrumentation rules, default value is 'true', needs JVM restart. ");
			propDef.setType(PropertyType.BOOLEAN);
			propDef.setDefaultStringValue(true.ToString());
			properties.Add(new Property(propDef, propDef.getDefaultStringValue()));

		}

		/// <summary> Builds the default settings for the kernel, to be used when onboarding a new application / node(s)</summary>
		private static void addKernelProperties(IList<Property> properties)
		{
			// Appends six kernel settings: the poll interval, the agent disable switch, REST
			// timing flag and frequency, interceptor timing flag and interceptor call tracing.
			PropertyDefinition propDef;

			propDef = new PropertyDefinition();
			propDef.setName(CONFIG_POLL_INTERVAL);
			propDef.setDescription("Interval in seconds for the agent to poll for the new configuration from the controller. Needs a restart");
			propDef.setType(PropertyType.INTEGER);
			propDef.setDefaultStringValue("60");
			propDef.setLowerNumericBound("10");
			// Default "60" against lower bound "10"; no upper bound is set.
			properties.Add(new Property(propDef, propDef.getDefaultStringValue()));

			propDef = new PropertyDefinition();
			propDef.setName(DISABLE_AGENT);
			propDef.setDescription("Stops the agent from monitoring the server. Does not need a restart");
			propDef.setType(PropertyType.BOOLEAN);
			propDef.setDefaultStringValue(false.ToString());
			properties.Add(new Property(propDef, propDef.getDefaultStringValue()));

			propDef = new PropertyDefinition();
			propDef.setName(REST_STATS_TRACKING_ENABLED);
			propDef.setDescription("Timing stats for agent and controller rest communication. Does not need a restart");
			propDef.setType(PropertyType.BOOLEAN);
			propDef.setDefaultStringValue(false.ToString());
			properties.Add(new Property(propDef, propDef.getDefaultStringValue()));

			propDef = new PropertyDefinition();
			propDef.setName(REST_STATS_TRACKING_FREQUENCY_IN_SECONDS);
			propDef.setType(PropertyType.INTEGER);
			propDef.setDescription("Frequency for printing REST stats. Does not need a restart");
			propDef.setDefaultStringValue("60");
			// The REST stats frequency's lower bound "30" is half its default "60".
			propDef.setLowerNumericBound("30");
			properties.Add(new Property(propDef, propDef.getDefaultStringValue()));

			propDef = new PropertyDefinition();
			propDef.setName(INTERCEPTOR_STATS_TRACKING_ENABLED);
			propDef.setDescription("Enable timing stats for interceptors. Does not need a restart");
			propDef.setType(PropertyType.BOOLEAN);
			propDef.setDefaultStringValue(false.ToString());
			properties.Add(new Property(propDef, propDef.getDefaultStringValue()));

			propDef = new PropertyDefinition();
			// A STRING with an empty default, the only non-numeric, non-BOOLEAN setting in this
			// group.
			propDef.setName(INTERCEPTOR_CALL_TRACING);
			propDef.setDescription("To log where a specified interceptor is being called from periodically. Does not need a restart ");
			propDef.setDefaultStringValue("");
			propDef.setType(PropertyType.STRING);
			properties.Add(new Property(propDef, propDef.getDefaultStringValue()));
		}
	}
}
