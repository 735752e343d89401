/*
 * Holds the built-in backend discovery defaults: lists of identity options per technology, a
 * BackendDiscoveryConfig for each technology and agent platform, and a table mapping exit-type
 * qualifiers to agent versions. The option arrays are built first, several platform fields alias
 * those same arrays, and the configs are built from the arrays. The version table is filled last,
 * from fixed entries plus entries added by reflection over GenericExitPointTypes. The public
 * getters return per-platform arrays of new configs made through deepCopy rather than the static
 * config objects themselves. Static field initializers run in textual order, so each field must
 * sit below every field its initializer reads.
 */
namespace com.alvirel.ee.controller {
	using com.alvirel.ee.util.collections;
	using com.alvirel.ee.util.csspecific.collections;
	using com.alvirel.ee.util.csspecific.frameworks;
	using com.alvirel.ee.util.enums;
	using com.alvirel.ee.controller.api.dto;
    using com.alvirel.ee.controller.api.dto.transactionmonitor;
	using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
	/// <summary>
	/// Static-only holder. Nothing here creates an instance, and every field is set once during
	/// type initialization. readonly fixes the field references only, so array elements and config
	/// objects can still be changed in place.
	/// </summary>
	internal class DefaultBackendDiscoveryConfigs {
		/// <summary>
		/// This one array instance is passed to nearly every option constructor below. It is
		/// declared first because an option initializer placed above it would receive null. Its
		/// value is the lowercase literal "true".
		/// </summary>
		public static readonly NameValuePair[] USE_COMPLETE_STRING = { new NameValuePair("use-entire-string", "true") };

		/// <summary>
		/// Six MQ identity fields, all in the two-argument form. The four-argument form used
		/// elsewhere adds a second pair array, or null, and a trailing false.
		/// </summary>
		public static readonly BackendIdentityOption[] JAVA_MQ_BACKEND_IDENTITY_OPTIONS = {
			new BackendIdentityOption("Destination", USE_COMPLETE_STRING),
			new BackendIdentityOption("DestinationType", USE_COMPLETE_STRING),
			new BackendIdentityOption("Host", USE_COMPLETE_STRING),
			new BackendIdentityOption("Port", USE_COMPLETE_STRING),
			new BackendIdentityOption("Major Version", USE_COMPLETE_STRING),
			new BackendIdentityOption("Vendor", USE_COMPLETE_STRING)
		};
		/// <summary>
		/// The Java JMS list uses only the two-argument form. The .NET JMS list below builds Host,
		/// DestinationType and Vendor with the trailing false and adds Host, which this list lacks.
		/// </summary>
		public static readonly BackendIdentityOption[] JAVA_JMS_BACKEND_IDENTITY_OPTIONS = {
			new BackendIdentityOption("Destination", USE_COMPLETE_STRING),
			new BackendIdentityOption("DestinationType", USE_COMPLETE_STRING),
			new BackendIdentityOption("Vendor", USE_COMPLETE_STRING)
		};

		 /// <summary>
		 /// Broker URL is the only Kafka entry built with the trailing false. Vendor and Topic Name
		 /// use the two-argument form.
		 /// </summary>
		 public static readonly BackendIdentityOption[] JAVA_KAFKA_BACKEND_IDENTITY_OPTIONS = {
			new BackendIdentityOption("Vendor", USE_COMPLETE_STRING),
			new BackendIdentityOption("Topic Name", USE_COMPLETE_STRING),
			new BackendIdentityOption("Broker URL", USE_COMPLETE_STRING, null, false),
		};

		/// <summary>
		/// Read only by axonServiceConfig, which registers it under the custom qualifier "Axon".
		/// </summary>
		public static readonly BackendIdentityOption[] JAVA_AXON_BACKEND_IDENTITY_OPTIONS = {
			new BackendIdentityOption("Vendor", USE_COMPLETE_STRING),
			new BackendIdentityOption("Bus Cluster Name", USE_COMPLETE_STRING),
			new BackendIdentityOption("Bus Connector Type", USE_COMPLETE_STRING)
		};

		/// <summary>
		/// Read by amazonSQSConfig under the qualifier "Amazon SQS".
		/// createAgentCompatibilityVersionMap also uses that exact string as a key, so the two
		/// literals must stay identical.
		/// </summary>
		public static readonly BackendIdentityOption[] JAVA_AMAZON_SQS_BACKEND_IDENTITY_OPTIONS = {
			new BackendIdentityOption("Destination", USE_COMPLETE_STRING),
			new BackendIdentityOption("DestinationType", USE_COMPLETE_STRING)
		};
		
		/// <summary>
		/// Object Key is the one S3 entry with the trailing false. The qualifier "Amazon S3" used
		/// with this list is also a key in the version map.
		/// </summary>
		public static readonly BackendIdentityOption[] JAVA_AMAZON_S3_BACKEND_IDENTITY_OPTIONS = {
			 new BackendIdentityOption("Bucket Name", USE_COMPLETE_STRING),
			 new BackendIdentityOption("Vendor", USE_COMPLETE_STRING),
			 new BackendIdentityOption("Object Key", USE_COMPLETE_STRING, null, false)
		};

		/// <summary>
		/// Two entries for SNS, both in the two-argument form, used by amazonSNSConfig under
		/// "Amazon SNS".
		/// </summary>
		public static readonly BackendIdentityOption[] JAVA_AMAZON_SNS_BACKEND_IDENTITY_OPTIONS = {
			 new BackendIdentityOption("Vendor", USE_COMPLETE_STRING),
			 new BackendIdentityOption("Topic ARN", USE_COMPLETE_STRING)
		};

		/// <summary>
		/// Used through amazonDynamoDBConfig, which both the Java and NodeJS getters include. An
		/// edit here therefore changes the defaults of both platforms.
		/// </summary>
		public static readonly BackendIdentityOption[] JAVA_AMAZON_DYNAMO_BACKEND_ID_OPTIONS = {
			 new BackendIdentityOption("Vendor", USE_COMPLETE_STRING),
			 new BackendIdentityOption("Service", USE_COMPLETE_STRING),
			 new BackendIdentityOption("Endpoint", USE_COMPLETE_STRING),
		};

		/// <summary>
		/// NODEJS_MONGO_BACKEND_IDENTITY_OPTIONS and PYTHON_MONGO_BACKEND_IDENTITY_OPTIONS are
		/// assigned this same array reference. Changing this initializer changes the Java, NodeJS
		/// and Python MongoDB defaults together.
		/// </summary>
		public static readonly BackendIdentityOption[] JAVA_MONGODB_BACKEND_IDENTITY_OPTIONS = {
			 new BackendIdentityOption("Host", USE_COMPLETE_STRING),
			 new BackendIdentityOption("Port", USE_COMPLETE_STRING),
			 new BackendIdentityOption("Database", USE_COMPLETE_STRING)
		};
	
		/// <summary>
		/// Holds the same three entries as the Java MongoDB list, but as a separate array. An edit
		/// to one list does not reach the other.
		/// </summary>
		public static readonly BackendIdentityOption[] DOTNET_MONGODB_BACKEND_IDENTITY_OPTIONS = {
			 new BackendIdentityOption("Host", USE_COMPLETE_STRING),
			 new BackendIdentityOption("Port", USE_COMPLETE_STRING),
			 new BackendIdentityOption("Database", USE_COMPLETE_STRING)
		};

		/// <summary>
		/// URL is the only entry in the two-argument form. Both contract entries carry the trailing
		/// false.
		/// </summary>
		public static readonly BackendIdentityOption[] DOTNET_SERVICE_FABRIC_BACKEND_IDENTITY_OPTIONS = {
			 new BackendIdentityOption("URL", USE_COMPLETE_STRING),
			 new BackendIdentityOption("OperationContract", USE_COMPLETE_STRING, null, false),
			 new BackendIdentityOption("ServiceContract", USE_COMPLETE_STRING, null, false)
		};

		/// <summary>
		/// Destination is the one entry here in the two-argument form. The other three carry the
		/// trailing false.
		/// </summary>
		public static readonly BackendIdentityOption[] DOTNET_JMS_BACKEND_IDENTITY_OPTIONS = {
			 new BackendIdentityOption("Host", USE_COMPLETE_STRING, null, false),
			 new BackendIdentityOption("Destination", USE_COMPLETE_STRING),
			 new BackendIdentityOption("DestinationType", USE_COMPLETE_STRING, null, false),
			 new BackendIdentityOption("Vendor", USE_COMPLETE_STRING, null, false)
		};

		/// <summary>
		/// PHP_WEBSERVICE_BACKEND_IDENTITY_OPTIONS aliases this array, so Java and PHP web service
		/// defaults share it. Only Service uses the two-argument form.
		/// </summary>
		public static readonly BackendIdentityOption[] JAVA_WEBSERVICE_BACKEND_IDENTITY_OPTIONS = {
			 new BackendIdentityOption("Service", USE_COMPLETE_STRING),
			 new BackendIdentityOption("URL", USE_COMPLETE_STRING, null, false),
			 new BackendIdentityOption("Operation", USE_COMPLETE_STRING, null, false),
            new BackendIdentityOption("Soap Action", USE_COMPLETE_STRING, null,false),
			 new BackendIdentityOption("Vendor", USE_COMPLETE_STRING, null, false),
		};
		
		/// <summary>
		/// Swaps the Java pattern: URL is in the two-argument form and Service carries the trailing
		/// false. There is no Vendor entry.
		/// </summary>
		public static readonly BackendIdentityOption[] DOTNET_WEBSERVICE_BACKEND_IDENTITY_OPTIONS = {
			 new BackendIdentityOption("Service", USE_COMPLETE_STRING, null, false),
			 new BackendIdentityOption("URL", USE_COMPLETE_STRING),
			 new BackendIdentityOption("Operation", USE_COMPLETE_STRING, null, false),
                         new BackendIdentityOption("Soap Action", USE_COMPLETE_STRING, null,false)
		};

		/// <summary>
		/// Matches the Java web service list except that Vendor is in the two-argument form. It is
		/// a separate array, so Java edits do not reach NodeJS.
		/// </summary>
		public static readonly BackendIdentityOption[] NODEJS_WEBSERVICE_BACKEND_IDENTITY_OPTIONS = {
			 new BackendIdentityOption("Service", USE_COMPLETE_STRING),
			 new BackendIdentityOption("URL", USE_COMPLETE_STRING, null, false),
			 new BackendIdentityOption("Operation", USE_COMPLETE_STRING, null, false),
			 new BackendIdentityOption("Soap Action", USE_COMPLETE_STRING, null,false),
			 new BackendIdentityOption("Vendor", USE_COMPLETE_STRING),
		};

		/// <summary>
		/// A single URL entry, used by rmiConfig.
		/// </summary>
		public static readonly BackendIdentityOption[] JAVA_RMI_BACKEND_IDENTITY_OPTIONS = {
			 new BackendIdentityOption("URL", USE_COMPLETE_STRING),
		};

		/// <summary>
		/// Unlike the shared default HTTP list, the URL entry here passes two pair arrays instead
		/// of USE_COMPLETE_STRING. The first sets use-segments to bool.TrueString, which yields
		/// "True" with a capital letter, and sets "/" as both split and merge delimiter. The second
		/// sets segment-type to first-n and segment-count to 2. These pairs are handed over as
		/// data; nothing in this class reads them.
		/// </summary>
		public static readonly BackendIdentityOption[] JAVA_HTTP_BACKEND_IDENTITY_OPTIONS = {
			 new BackendIdentityOption("Host", USE_COMPLETE_STRING),
			 new BackendIdentityOption("Port", USE_COMPLETE_STRING),
			 new BackendIdentityOption("URL", new [] { new NameValuePair("use-segments", bool.TrueString), new NameValuePair("split-delimiter", "/"), new NameValuePair("merge-delimiter", "/") }, new [] { new NameValuePair("segment-type", "first-n"), new NameValuePair("segment-count", "2") }, false),
			 new BackendIdentityOption("Query String", USE_COMPLETE_STRING, null, false),
		};

		/// <summary>
		/// Used by moduleConfig under the qualifier "MODULE", which is also a key in the version
		/// map.
		/// </summary>
		public static readonly BackendIdentityOption[] MODULE_BACKEND_IDENTITY_OPTIONS = {
			 new BackendIdentityOption("Mod Name", USE_COMPLETE_STRING),
			 new BackendIdentityOption("Version", USE_COMPLETE_STRING, null, false)
		};

		/// <summary>
		/// Same entries and URL segment pairs as the Java HTTP list, but in separate arrays. Each
		/// list must be edited on its own.
		/// </summary>
		public static readonly BackendIdentityOption[] DOTNET_HTTP_BACKEND_IDENTITY_OPTIONS = {
			 new BackendIdentityOption("Host", USE_COMPLETE_STRING),
			 new BackendIdentityOption("Port", USE_COMPLETE_STRING),
			 new BackendIdentityOption("URL", new [] { new NameValuePair("use-segments", bool.TrueString), new NameValuePair("split-delimiter", "/"), new NameValuePair("merge-delimiter", "/") }, new [] { new NameValuePair("segment-type", "first-n"), new NameValuePair("segment-count", "2") }, false),
			 new BackendIdentityOption("Query String", USE_COMPLETE_STRING, null, false),
		};

		/// <summary>
		/// All six JDBC entries use the two-argument form. By contrast, the default DB lists build
		/// URL and Version with the trailing false.
		/// </summary>
		public static readonly BackendIdentityOption[] JAVA_JDBC_BACKEND_IDENTITY_OPTIONS = {
			 new BackendIdentityOption("URL", USE_COMPLETE_STRING),
			 new BackendIdentityOption("Host", USE_COMPLETE_STRING),
			 new BackendIdentityOption("Port", USE_COMPLETE_STRING),
			 new BackendIdentityOption("Database", USE_COMPLETE_STRING),
			 new BackendIdentityOption("Version", USE_COMPLETE_STRING),
			 new BackendIdentityOption("Vendor", USE_COMPLETE_STRING)
		};

		/// <summary>
		/// Option names are literal strings, so the lowercase "transport" here stays exactly as
		/// written.
		/// </summary>
		public static readonly BackendIdentityOption[] JAVA_THRIFT_BACKEND_IDENTITY_OPTIONS = {
			 new BackendIdentityOption("Host", USE_COMPLETE_STRING),
			 new BackendIdentityOption("Port", USE_COMPLETE_STRING),
			 new BackendIdentityOption("transport", USE_COMPLETE_STRING)
		};

		/// <summary>
		/// Shared through cassandraCQLServiceConfig by the Java and NodeJS getters. keyspace, Data
		/// Center and Rack carry the trailing false.
		/// </summary>
		public static readonly BackendIdentityOption[] JAVA_CASSANDRA_CQL_BACKEND_IDENTITY_OPTIONS = {
			 new BackendIdentityOption("Cluster Name", USE_COMPLETE_STRING),
			 new BackendIdentityOption("keyspace", USE_COMPLETE_STRING, null, false),
			 new BackendIdentityOption("Host", USE_COMPLETE_STRING),
			 new BackendIdentityOption("Port", USE_COMPLETE_STRING),
			 new BackendIdentityOption("Data Center", USE_COMPLETE_STRING, null, false),
			 new BackendIdentityOption("Rack", USE_COMPLETE_STRING, null, false)
		};

		/// <summary>
		/// Three entries, used by joltServiceConfig under the qualifier "Jolt".
		/// </summary>
		public static readonly BackendIdentityOption[] JAVA_JOLT_IDENTITY_OPTIONS = {
			 new BackendIdentityOption("Host", USE_COMPLETE_STRING),
			 new BackendIdentityOption("Port", USE_COMPLETE_STRING),
			 new BackendIdentityOption("Service", USE_COMPLETE_STRING)
		};

		 /// <summary>
		 /// Has the same two entries as the async Vertx list below, but they are separate arrays
		 /// with separate configs and qualifiers.
		 /// </summary>
		 public static readonly BackendIdentityOption[] JAVA_VERTX_MESSAGE_BACKEND_IDENTITY_OPTIONS = {
			new BackendIdentityOption("Address Type", USE_COMPLETE_STRING),
			new BackendIdentityOption("Address", USE_COMPLETE_STRING),
		};

		 /// <summary>
		 /// Used by vertxMessageAsyncServiceConfig under "Vertx-Msg-Async".
		 /// </summary>
		 public static readonly BackendIdentityOption[] JAVA_VERTX_ASYNC_MESSAGE_BACKEND_IDENTITY_OPTIONS = {
			new BackendIdentityOption("Address Type", USE_COMPLETE_STRING),
			new BackendIdentityOption("Address", USE_COMPLETE_STRING),
		};

		/// <summary>
		/// Host and Database use the two-argument form. Port, Vendor and ConnectionString carry the
		/// trailing false.
		/// </summary>
		public static readonly BackendIdentityOption[] DOTNET_ADO_BACKEND_IDENTITY_OPTIONS = {
			 new BackendIdentityOption("Host", USE_COMPLETE_STRING),
			 new BackendIdentityOption("Port", USE_COMPLETE_STRING, null, false),
			 new BackendIdentityOption("Database", USE_COMPLETE_STRING),
			 new BackendIdentityOption("Vendor", USE_COMPLETE_STRING, null, false),
			 new BackendIdentityOption("ConnectionString", USE_COMPLETE_STRING, null, false),
		};

		/// <summary>
		/// Seven WCF entries, of which only Remote Address uses the two-argument form.
		/// </summary>
		public static readonly BackendIdentityOption[] WCF_BACKEND_IDENTITY_OPTIONS = {
			 new BackendIdentityOption("Remote Address", USE_COMPLETE_STRING),
			 new BackendIdentityOption("OperationContract", USE_COMPLETE_STRING, null, false),
			 new BackendIdentityOption("ServiceContract", USE_COMPLETE_STRING, null, false),
			 new BackendIdentityOption("URL", USE_COMPLETE_STRING, null, false),
			 new BackendIdentityOption("Host", USE_COMPLETE_STRING, null, false),
			 new BackendIdentityOption("Port", USE_COMPLETE_STRING, null, false),
			 new BackendIdentityOption("Soap Action", USE_COMPLETE_STRING, null,false)
		};

		/// <summary>
		/// A single URL entry, used by dotNetRemotingConfig.
		/// </summary>
		public static readonly BackendIdentityOption[] DOTNET_REMOTING_BACKEND_IDENTITY_OPTIONS = {
			 new BackendIdentityOption("URL", USE_COMPLETE_STRING)
		};

		/// <summary>
		/// Private base HTTP list. Its URL entry uses USE_COMPLETE_STRING with the trailing false
		/// instead of segment pairs. It backs defaultHttpConfig and the PHP, NodeJS, Python and
		/// Ruby HTTP aliases.
		/// </summary>
		private static readonly BackendIdentityOption[] DEFAULT_HTTP_BACKEND_IDENTITY_OPTIONS = {
			 new BackendIdentityOption("Host", USE_COMPLETE_STRING),
			 new BackendIdentityOption("Port", USE_COMPLETE_STRING),
			 new BackendIdentityOption("URL", USE_COMPLETE_STRING, null, false),
			 new BackendIdentityOption("Query String", USE_COMPLETE_STRING, null, false),
		};

		/// <summary>
		/// The default DB list with a URL entry. Only the PHP DB alias refers to it.
		/// </summary>
		private static readonly BackendIdentityOption[] DEFAULT_DB_BACKEND_IDENTITY_OPTIONS = {
			 new BackendIdentityOption("URL", USE_COMPLETE_STRING, null, false),
			 new BackendIdentityOption("Host", USE_COMPLETE_STRING),
			 new BackendIdentityOption("Port", USE_COMPLETE_STRING),
			 new BackendIdentityOption("Database", USE_COMPLETE_STRING),
			 new BackendIdentityOption("Version", USE_COMPLETE_STRING, null, false),
			 new BackendIdentityOption("Vendor", USE_COMPLETE_STRING)
		};

		/// <summary>
		/// Identical to the list above minus the URL entry. NodeJS, Python, Ruby and
		/// defaultDBConfig all point at this one array.
		/// </summary>
		private static readonly BackendIdentityOption[] DEFAULT_DB_BACKEND_IDENTITY_OPTIONS_NO_URL = {
			 new BackendIdentityOption("Host", USE_COMPLETE_STRING),
			 new BackendIdentityOption("Port", USE_COMPLETE_STRING),
			 new BackendIdentityOption("Database", USE_COMPLETE_STRING),
			 new BackendIdentityOption("Version", USE_COMPLETE_STRING, null, false),
			 new BackendIdentityOption("Vendor", USE_COMPLETE_STRING)
		};

		 /// <summary>
		 /// Shared by the PHP, NodeJS, Python and Ruby cache aliases.
		 /// </summary>
		 private static readonly BackendIdentityOption[] DEFAULT_CACHE_BACKEND_IDENTITY_OPTIONS = {
			new BackendIdentityOption("Server Pool", USE_COMPLETE_STRING),
			new BackendIdentityOption("Vendor", USE_COMPLETE_STRING)
		};

		/// <summary>
		/// All four entries use the two-argument form. In the PHP list below, Routing Key and
		/// Exchange carry the trailing false instead.
		/// </summary>
		public static readonly BackendIdentityOption[] JAVA_RABBITMQ_BACKEND_IDENTITY_OPTIONS = {
			 new BackendIdentityOption("Host", USE_COMPLETE_STRING),
			 new BackendIdentityOption("Port", USE_COMPLETE_STRING),
			 new BackendIdentityOption("Routing Key", USE_COMPLETE_STRING),
			 new BackendIdentityOption("Exchange", USE_COMPLETE_STRING)
		};

		/// <summary>
		/// A single Endpoint entry, used by webSocketConfig.
		/// </summary>
		public static readonly BackendIdentityOption[] JAVA_WEBSOCKET_BACKEND_IDENTITY_OPTIONS = {
			new BackendIdentityOption("Endpoint", USE_COMPLETE_STRING)
		};

		 /// <summary>
		 /// Reached only through PHP_RABBITMQ_BACKEND_IDENTITY_OPTIONS.
		 /// </summary>
		 private static readonly BackendIdentityOption[] DEFAULT_RABBITMQ_BACKEND_IDENTITY_OPTIONS = {
			new BackendIdentityOption("Host", USE_COMPLETE_STRING),
			new BackendIdentityOption("Port", USE_COMPLETE_STRING),
			new BackendIdentityOption("Routing Key", USE_COMPLETE_STRING, null, false),
			new BackendIdentityOption("Exchange", USE_COMPLETE_STRING, null, false)
		};

		/// <summary>
		/// Public, and used by couchbaseServiceConfig, which both the Java and NodeJS getters
		/// return.
		/// </summary>
		public static readonly BackendIdentityOption[] DEFAULT_COUCHBASE_BACKEND_IDENTITY_OPTIONS = {
			new BackendIdentityOption("Server Pool", USE_COMPLETE_STRING),
			new BackendIdentityOption("Vendor", USE_COMPLETE_STRING),
			new BackendIdentityOption("Bucket Name", USE_COMPLETE_STRING)
		};

        /// <summary>
        /// These aliases copy the array reference, not the contents. Each must stay below its
        /// source field; otherwise it is initialized while the source is still null.
        /// </summary>
        private static readonly BackendIdentityOption[] PHP_HTTP_BACKEND_IDENTITY_OPTIONS = DEFAULT_HTTP_BACKEND_IDENTITY_OPTIONS;
		private static readonly BackendIdentityOption[] PHP_DB_BACKEND_IDENTITY_OPTIONS = DEFAULT_DB_BACKEND_IDENTITY_OPTIONS;
		 private static readonly BackendIdentityOption[] PHP_CACHE_BACKEND_IDENTITY_OPTIONS = DEFAULT_CACHE_BACKEND_IDENTITY_OPTIONS;
		 private static readonly BackendIdentityOption[] PHP_WEBSERVICE_BACKEND_IDENTITY_OPTIONS = JAVA_WEBSERVICE_BACKEND_IDENTITY_OPTIONS;
		 private static readonly BackendIdentityOption[] PHP_RABBITMQ_BACKEND_IDENTITY_OPTIONS = DEFAULT_RABBITMQ_BACKEND_IDENTITY_OPTIONS;
	
		 /// <summary>
		 /// The NodeJS DB alias takes the no-URL DB list, while PHP at 248 takes the list with URL.
		 /// </summary>
		 private static readonly BackendIdentityOption[] NODEJS_HTTP_BACKEND_IDENTITY_OPTIONS = DEFAULT_HTTP_BACKEND_IDENTITY_OPTIONS;
		 private static readonly BackendIdentityOption[] NODEJS_DB_BACKEND_IDENTITY_OPTIONS = DEFAULT_DB_BACKEND_IDENTITY_OPTIONS_NO_URL;
		 private static readonly BackendIdentityOption[] NODEJS_MONGO_BACKEND_IDENTITY_OPTIONS = JAVA_MONGODB_BACKEND_IDENTITY_OPTIONS;
		 private static readonly BackendIdentityOption[] NODEJS_CACHE_BACKEND_IDENTITY_OPTIONS = DEFAULT_CACHE_BACKEND_IDENTITY_OPTIONS;

		 /// <summary>
		 /// Python reuses the same shared arrays as NodeJS, including the Java MongoDB list.
		 /// </summary>
		 private static readonly BackendIdentityOption[] PYTHON_HTTP_BACKEND_IDENTITY_OPTIONS = DEFAULT_HTTP_BACKEND_IDENTITY_OPTIONS;
		 private static readonly BackendIdentityOption[] PYTHON_DB_BACKEND_IDENTITY_OPTIONS = DEFAULT_DB_BACKEND_IDENTITY_OPTIONS_NO_URL;
		 private static readonly BackendIdentityOption[] PYTHON_CACHE_BACKEND_IDENTITY_OPTIONS = DEFAULT_CACHE_BACKEND_IDENTITY_OPTIONS;
		 private static readonly BackendIdentityOption[] PYTHON_MONGO_BACKEND_IDENTITY_OPTIONS = JAVA_MONGODB_BACKEND_IDENTITY_OPTIONS;

		 /// <summary>
		 /// Ruby has HTTP, DB and cache aliases only; there is no MongoDB entry.
		 /// </summary>
		 private static readonly BackendIdentityOption[] RUBY_HTTP_BACKEND_IDENTITY_OPTIONS = DEFAULT_HTTP_BACKEND_IDENTITY_OPTIONS;
		 private static readonly BackendIdentityOption[] RUBY_DB_BACKEND_IDENTITY_OPTIONS = DEFAULT_DB_BACKEND_IDENTITY_OPTIONS_NO_URL;
		 private static readonly BackendIdentityOption[] RUBY_CACHE_BACKEND_IDENTITY_OPTIONS = DEFAULT_CACHE_BACKEND_IDENTITY_OPTIONS;

		public static string getSupportedAgentVersion(string exitTypeQualifier) {
			return exitTypeQualifierVsSupportedAgentVersion.get(exitTypeQualifier);
		}
	    /// <summary>
	    /// Runs once, from the initializer at 401. It puts fixed qualifier-to-version entries into
	    /// a new ADHashMap, lets GenericExitPointTypeUtils add more, then wraps the result with
	    /// CollectionHelper.unmodifiableMap.
	    /// </summary>
	    private static ADMap<string, string> createAgentCompatibilityVersionMap() {
		    ADMap<string, string> result = new ADHashMap<string, string>();
		    // The key for the enum-based entries is the name EnumHelper.getName returns for the
		    // constant. It is not a literal like the custom entries below.
		    TransactionExitPointType? type = TransactionExitPointType.RABBITMQ;
		    string rabbitMQ = EnumHelper.getName((int) type.Value, type);
            result.put(rabbitMQ, "3.7.8.0");

            // The same nullable variable is reused for the second enum-based key.
            type = TransactionExitPointType.WEBSOCKET;
            string websocket = EnumHelper.getName((int) type.Value, type);
            result.put(websocket, "3.9.0.0");

            // Each literal key here must match, character for character, the qualifier string
            // given to the matching CUSTOM config below ("Amazon SQS", "MODULE", "Amazon S3",
            // "Amazon SNS", "Mongo DB", "Couchbase").
            string amazonSQS = "Amazon SQS";
            result.put(amazonSQS, "4.1.0.0");

            string module = "MODULE";
            result.put(module, "4.1.0.0");

            string amazonS3 = "Amazon S3";
            result.put(amazonS3, "4.2.0.0");

            string amazonSNS = "Amazon SNS";
            result.put(amazonSNS, "4.2.0.0");

            string mongoDB = "Mongo DB";
            result.put(mongoDB, "4.2.0.0");

            string couchbase = "Couchbase";
            result.put(couchbase, "4.4.1.0");

            // Every field that getGenericExitPointTypeFields returns for GenericExitPointTypes is
            // passed with the same map. The generic entries are therefore added after the fixed
            // ones above.
            foreach (System.Reflection.FieldInfo field in GenericExitPointTypeUtils.getGenericExitPointTypeFields(
	                             typeof(GenericExitPointTypes))) {

                GenericExitPointTypeUtils.addGenericExitPointSupportedVersionToMap(field, result);
            }
            // The map is returned through the unmodifiable wrapper, and that wrapper is what the
            // static field keeps.
            return CollectionHelper.unmodifiableMap(result);
	    }
		/// <summary>
		/// Configs without a qualifier pass the display name, the exit type name, the options and
		/// three flags. Every config in this class passes the flags as either true, true, true or
		/// true, false, false; the JDBC one uses the second pattern.
		/// </summary>
		public static readonly BackendDiscoveryConfig dbConfig = new BackendDiscoveryConfig("Default JDBC configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.JDBC, TransactionExitPointType.JDBC), JAVA_JDBC_BACKEND_IDENTITY_OPTIONS, true, false, false);
		/// <summary>
		/// Shares the display name "Default HTTP configuration" with defaultHttpConfig. The two
		/// differ only in their option list: this one uses the segmented URL entry.
		/// </summary>
		public static readonly BackendDiscoveryConfig httpConfig = new BackendDiscoveryConfig("Default HTTP configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.HTTP, TransactionExitPointType.HTTP), JAVA_HTTP_BACKEND_IDENTITY_OPTIONS, true, true, true);
		/// <summary>
		/// Uses the private base HTTP list and is returned only by getDefaultConfigs.
		/// </summary>
		public static readonly BackendDiscoveryConfig defaultHttpConfig = new BackendDiscoveryConfig("Default HTTP configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.HTTP, TransactionExitPointType.HTTP), DEFAULT_HTTP_BACKEND_IDENTITY_OPTIONS, true, true, true);
	
		public static readonly BackendDiscoveryConfig rmiConfig = new BackendDiscoveryConfig("Default RMI configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.RMI, TransactionExitPointType.RMI), JAVA_RMI_BACKEND_IDENTITY_OPTIONS, true, true, true);

		public static readonly BackendDiscoveryConfig webServiceConfig = new BackendDiscoveryConfig("Default WebService configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.WEB_SERVICE, TransactionExitPointType.WEB_SERVICE), JAVA_WEBSERVICE_BACKEND_IDENTITY_OPTIONS, true, true, true);

		/// <summary>
		/// CUSTOM configs take an extra qualifier string after the exit type name. Every CUSTOM
		/// config here passes one, and no other config does.
		/// </summary>
		public static readonly BackendDiscoveryConfig amazonSQSConfig = new BackendDiscoveryConfig("Default Amazon SQS configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.CUSTOM, TransactionExitPointType.CUSTOM), "Amazon SQS",  JAVA_AMAZON_SQS_BACKEND_IDENTITY_OPTIONS, true, true, true);
	
		/// <summary>
		/// Shares its display name and the qualifier "Mongo DB" with dotNetMongoConfig. The two are
		/// built from different option arrays with equal entries.
		/// </summary>
		public static readonly BackendDiscoveryConfig mongoConfig = new BackendDiscoveryConfig("Default MongoDB configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.CUSTOM, TransactionExitPointType.CUSTOM), "Mongo DB",  JAVA_MONGODB_BACKEND_IDENTITY_OPTIONS, true, false, false);

		public static readonly BackendDiscoveryConfig amazonSNSConfig = new BackendDiscoveryConfig("Default Amazon SNS configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.CUSTOM, TransactionExitPointType.CUSTOM), "Amazon SNS",  JAVA_AMAZON_SNS_BACKEND_IDENTITY_OPTIONS, true, false, false);
		
		public static readonly BackendDiscoveryConfig jmsServiceConfig = new BackendDiscoveryConfig("Default JMS configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.JMS, TransactionExitPointType.JMS), JAVA_JMS_BACKEND_IDENTITY_OPTIONS, true, true, true);

		/// <summary>
		/// "Kafka" has no fixed entry in the version map. Any version for it would have to come
		/// from the GenericExitPointTypes loop.
		/// </summary>
		public static readonly BackendDiscoveryConfig kafkaServiceConfig = new BackendDiscoveryConfig("Default Kafka configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.CUSTOM, TransactionExitPointType.CUSTOM), "Kafka", JAVA_KAFKA_BACKEND_IDENTITY_OPTIONS, true, true, true);

		public static readonly BackendDiscoveryConfig axonServiceConfig = new BackendDiscoveryConfig("Default Axon configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.CUSTOM, TransactionExitPointType.CUSTOM), "Axon", JAVA_AXON_BACKEND_IDENTITY_OPTIONS, true, true, true);

		public static readonly BackendDiscoveryConfig amazonS3Config = new BackendDiscoveryConfig("Default Amazon S3 configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.CUSTOM, TransactionExitPointType.CUSTOM), "Amazon S3", JAVA_AMAZON_S3_BACKEND_IDENTITY_OPTIONS, true, false, false);

		/// <summary>
		/// The qualifier "Amazon Web Services" and the display name "Default AWS configuration"
		/// differ from the field name. Lookups must use the qualifier string as written.
		/// </summary>
		public static readonly BackendDiscoveryConfig amazonDynamoDBConfig = new BackendDiscoveryConfig("Default AWS configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.CUSTOM, TransactionExitPointType.CUSTOM), "Amazon Web Services",  JAVA_AMAZON_DYNAMO_BACKEND_ID_OPTIONS, true, false, false);

		public static readonly BackendDiscoveryConfig mqServiceConfig = new BackendDiscoveryConfig("Default MQ configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.MQ, TransactionExitPointType.MQ), JAVA_MQ_BACKEND_IDENTITY_OPTIONS, true, true, true);
	
		public static readonly BackendDiscoveryConfig couchbaseServiceConfig = new BackendDiscoveryConfig("Default Couchbase configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.CUSTOM, TransactionExitPointType.CUSTOM), "Couchbase", DEFAULT_COUCHBASE_BACKEND_IDENTITY_OPTIONS, true, false, false);
	
		public static readonly BackendDiscoveryConfig cassandraCQLServiceConfig = new BackendDiscoveryConfig("Default Cassandra CQL configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.CUSTOM, TransactionExitPointType.CUSTOM), "Cassandra CQL",  JAVA_CASSANDRA_CQL_BACKEND_IDENTITY_OPTIONS, true, true, true);

		public static readonly BackendDiscoveryConfig joltServiceConfig = new BackendDiscoveryConfig("Default Jolt configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.CUSTOM, TransactionExitPointType.CUSTOM), "Jolt",  JAVA_JOLT_IDENTITY_OPTIONS, true, true, true);

		 public static readonly BackendDiscoveryConfig vertxMessageServiceConfig = new BackendDiscoveryConfig("Default Vertx Message configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.CUSTOM, TransactionExitPointType.CUSTOM), "Vertx-Msg",  JAVA_VERTX_MESSAGE_BACKEND_IDENTITY_OPTIONS, true, true, true);

		 public static readonly BackendDiscoveryConfig vertxMessageAsyncServiceConfig = new BackendDiscoveryConfig("Default Vertx Message Async configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.CUSTOM, TransactionExitPointType.CUSTOM), "Vertx-Msg-Async",  JAVA_VERTX_ASYNC_MESSAGE_BACKEND_IDENTITY_OPTIONS, true, true, true);

		public static readonly BackendDiscoveryConfig thriftServiceConfig = new BackendDiscoveryConfig("Default Thrift configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.THRIFT, TransactionExitPointType.THRIFT), JAVA_THRIFT_BACKEND_IDENTITY_OPTIONS, true, true, true);

		/// <summary>
		/// The .NET counterpart of httpConfig, built from the separate segmented .NET HTTP list.
		/// </summary>
		public static readonly BackendDiscoveryConfig dotnethttpConfig = new BackendDiscoveryConfig("Default .NET HTTP configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.HTTP, TransactionExitPointType.HTTP), DOTNET_HTTP_BACKEND_IDENTITY_OPTIONS, true, true, true);

		public static readonly BackendDiscoveryConfig adoDotNetConfig = new BackendDiscoveryConfig("Default ADO.NET configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.ADODOTNET, TransactionExitPointType.ADODOTNET),DOTNET_ADO_BACKEND_IDENTITY_OPTIONS, true, false, false);

		public static readonly BackendDiscoveryConfig dotNetWebServiceConfig = new BackendDiscoveryConfig("Default .NET WebService configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.WEB_SERVICE, TransactionExitPointType.WEB_SERVICE), DOTNET_WEBSERVICE_BACKEND_IDENTITY_OPTIONS, true, true, true);

		public static readonly BackendDiscoveryConfig dotNetJMSConfig = new BackendDiscoveryConfig("Default .NET JMS configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.JMS, TransactionExitPointType.JMS), DOTNET_JMS_BACKEND_IDENTITY_OPTIONS, true, true, true);

		public static readonly BackendDiscoveryConfig dotNetWCFServiceConfig = new BackendDiscoveryConfig("Default .NET WCF configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.WCF, TransactionExitPointType.WCF), WCF_BACKEND_IDENTITY_OPTIONS,true,true,true);

		public static readonly BackendDiscoveryConfig dotNetRemotingConfig = new BackendDiscoveryConfig("Default .NET Remoting configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.DOTNETRemoting, TransactionExitPointType.DOTNETRemoting), DOTNET_REMOTING_BACKEND_IDENTITY_OPTIONS,true,true,true);

		 /// <summary>
		 /// Same name, qualifier and flags as mongoConfig, but built on the .NET option array.
		 /// </summary>
		 public static readonly BackendDiscoveryConfig dotNetMongoConfig = new BackendDiscoveryConfig("Default MongoDB configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.CUSTOM, TransactionExitPointType.CUSTOM), "Mongo DB",  DOTNET_MONGODB_BACKEND_IDENTITY_OPTIONS, true, false, false);

		public static readonly BackendDiscoveryConfig dotNetServiceFabricConfig = new BackendDiscoveryConfig("Default .NET Azure Service Fabric configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.CUSTOM, TransactionExitPointType.CUSTOM), "Azure Service Fabric", DOTNET_SERVICE_FABRIC_BACKEND_IDENTITY_OPTIONS, true, true, true);

		/// <summary>
		/// The PHP configs take their options through the aliases, so each one shares an array with
		/// other platforms.
		/// </summary>
		public static readonly BackendDiscoveryConfig phpHttpConfig = new BackendDiscoveryConfig("Default PHP HTTP configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.HTTP, TransactionExitPointType.HTTP), PHP_HTTP_BACKEND_IDENTITY_OPTIONS, true, true, true);
		
		/// <summary>
		/// The PHP, NodeJS, Python, Ruby and default DB configs use the DB exit type, while Java
		/// uses JDBC and .NET uses ADODOTNET.
		/// </summary>
		public static readonly BackendDiscoveryConfig phpDBConfig = new BackendDiscoveryConfig("Default PHP DB configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.DB, TransactionExitPointType.DB), PHP_DB_BACKEND_IDENTITY_OPTIONS, true, false, false);

		public static readonly BackendDiscoveryConfig phpCacheConfig = new BackendDiscoveryConfig("Default PHP Cache configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.CACHE, TransactionExitPointType.CACHE), PHP_CACHE_BACKEND_IDENTITY_OPTIONS, true, false, false);

		public static readonly BackendDiscoveryConfig phpWebServiceConfig = new BackendDiscoveryConfig("Default PHP WebService configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.WEB_SERVICE, TransactionExitPointType.WEB_SERVICE), PHP_WEBSERVICE_BACKEND_IDENTITY_OPTIONS, true, true, true);

		 public static readonly BackendDiscoveryConfig phpRabbitMQConfig = new BackendDiscoveryConfig("Default PHP RabbitMQ configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.RABBITMQ, TransactionExitPointType.RABBITMQ), PHP_RABBITMQ_BACKEND_IDENTITY_OPTIONS, true, true, true);

		/// <summary>
		/// NodeJS HTTP points at the private base HTTP list, the same array used by PHP, Python and
		/// Ruby.
		/// </summary>
		public static readonly BackendDiscoveryConfig nodeJSHttpConfig = new BackendDiscoveryConfig("Default NodeJS HTTP configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.HTTP, TransactionExitPointType.HTTP), NODEJS_HTTP_BACKEND_IDENTITY_OPTIONS, true, true, true);

		public static readonly BackendDiscoveryConfig nodeJSDBConfig = new BackendDiscoveryConfig("Default NodeJS DB configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.DB, TransactionExitPointType.DB), NODEJS_DB_BACKEND_IDENTITY_OPTIONS, true, false, false);

		public static readonly BackendDiscoveryConfig nodeJSCacheConfig = new BackendDiscoveryConfig("Default NodeJS Cache configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.CACHE, TransactionExitPointType.CACHE), NODEJS_CACHE_BACKEND_IDENTITY_OPTIONS, true, false, false);

		public static readonly BackendDiscoveryConfig nodejsMongoConfig = new BackendDiscoveryConfig("Default Nodejs MongoDB configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.CUSTOM, TransactionExitPointType.CUSTOM), "Mongo DB",  NODEJS_MONGO_BACKEND_IDENTITY_OPTIONS, true, false, false);

		public static readonly BackendDiscoveryConfig nodejsWebServiceConfig = new BackendDiscoveryConfig("Default Nodejs WebService configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.WEB_SERVICE, TransactionExitPointType.WEB_SERVICE), NODEJS_WEBSERVICE_BACKEND_IDENTITY_OPTIONS, true, true, true);

		/// <summary>
		/// Python configs follow the NodeJS choices but have no web service entry.
		/// </summary>
		public static readonly BackendDiscoveryConfig pythonHttpConfig = new BackendDiscoveryConfig("Default Python HTTP configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.HTTP, TransactionExitPointType.HTTP), PYTHON_HTTP_BACKEND_IDENTITY_OPTIONS, true, true, true);

		public static readonly BackendDiscoveryConfig pythonDBConfig = new BackendDiscoveryConfig("Default Python DB configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.DB, TransactionExitPointType.DB), PYTHON_DB_BACKEND_IDENTITY_OPTIONS, true, false, false);

		public static readonly BackendDiscoveryConfig pythonCacheConfig = new BackendDiscoveryConfig("Default Python Cache configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.CACHE, TransactionExitPointType.CACHE), PYTHON_CACHE_BACKEND_IDENTITY_OPTIONS, true, false, false);

		public static readonly BackendDiscoveryConfig pythonMongoConfig = new BackendDiscoveryConfig("Default Python MongoDB configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.CUSTOM, TransactionExitPointType.CUSTOM), "Mongo DB", PYTHON_MONGO_BACKEND_IDENTITY_OPTIONS, true, false, false);

		/// <summary>
		/// Ruby gets HTTP, DB and cache configs only.
		/// </summary>
		public static readonly BackendDiscoveryConfig rubyHttpConfig = new BackendDiscoveryConfig("Default Ruby HTTP configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.HTTP, TransactionExitPointType.HTTP), RUBY_HTTP_BACKEND_IDENTITY_OPTIONS, true, true, true);

		public static readonly BackendDiscoveryConfig rubyDBConfig = new BackendDiscoveryConfig("Default Ruby DB configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.DB, TransactionExitPointType.DB), RUBY_DB_BACKEND_IDENTITY_OPTIONS, true, false, false);

		public static readonly BackendDiscoveryConfig rubyCacheConfig = new BackendDiscoveryConfig("Default Ruby Cache configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.CACHE, TransactionExitPointType.CACHE), RUBY_CACHE_BACKEND_IDENTITY_OPTIONS, true, false, false);

	    /// <summary>
	    /// Uses the no-URL DB list, the same array behind the NodeJS, Python and Ruby DB aliases.
	    /// </summary>
	    public static readonly BackendDiscoveryConfig defaultDBConfig = new BackendDiscoveryConfig("Default Database configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.DB, TransactionExitPointType.DB), DEFAULT_DB_BACKEND_IDENTITY_OPTIONS_NO_URL, true, false, false);

		 /// <summary>
		 /// Built on the Java RabbitMQ list, where every entry uses the two-argument form.
		 /// </summary>
		 public static readonly BackendDiscoveryConfig rabbitMQConfig = new BackendDiscoveryConfig("Default RabbitMQ configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.RABBITMQ, TransactionExitPointType.RABBITMQ), JAVA_RABBITMQ_BACKEND_IDENTITY_OPTIONS, true, true, true);

		public static readonly BackendDiscoveryConfig moduleConfig = new BackendDiscoveryConfig("Default Module configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.CUSTOM, TransactionExitPointType.CUSTOM), "MODULE", MODULE_BACKEND_IDENTITY_OPTIONS, true, true, true);

		/// <summary>
		/// Uses the true, false, false flag pattern, and it appears only in the Java getter.
		/// </summary>
		public static readonly BackendDiscoveryConfig webSocketConfig = new BackendDiscoveryConfig("Default WebSocket configuration", EnumHelper.getNameForEnumConstant((int) TransactionExitPointType.WEBSOCKET, TransactionExitPointType.WEBSOCKET), JAVA_WEBSOCKET_BACKEND_IDENTITY_OPTIONS, true, false, false);

		/// <summary>
		/// Declared after all configs. An initializer placed above this line that called
		/// getSupportedAgentVersion would find the field still null.
		/// </summary>
		private static readonly ADMap<string, string> exitTypeQualifierVsSupportedAgentVersion = createAgentCompatibilityVersionMap();


		/// <summary>
		/// Returns 21 new configs on each call, in the order listed. The array and every element
		/// are fresh objects created by deepCopy.
		/// </summary>
		public static BackendDiscoveryConfig[] getJavaDefaultConfigs() {
			return new BackendDiscoveryConfig[] { deepCopy(dbConfig), deepCopy(httpConfig), deepCopy(rmiConfig), deepCopy(webServiceConfig), deepCopy(jmsServiceConfig), 
                deepCopy(mqServiceConfig),deepCopy(thriftServiceConfig), deepCopy(cassandraCQLServiceConfig), deepCopy(rabbitMQConfig), deepCopy(webSocketConfig),
                deepCopy(amazonSQSConfig),deepCopy(amazonS3Config), deepCopy(amazonSNSConfig), deepCopy(mongoConfig),
                deepCopy(amazonDynamoDBConfig), deepCopy(joltServiceConfig), deepCopy(kafkaServiceConfig), deepCopy(vertxMessageServiceConfig),deepCopy(vertxMessageAsyncServiceConfig),deepCopy(axonServiceConfig), deepCopy(couchbaseServiceConfig) };
		}
		/// <summary>
		/// Eight .NET configs, each copied.
		/// </summary>
		public static BackendDiscoveryConfig[] getDOTNetDefaultConfigs() {
			return new BackendDiscoveryConfig[] { deepCopy(dotnethttpConfig), deepCopy(adoDotNetConfig), deepCopy(dotNetWebServiceConfig), deepCopy(dotNetJMSConfig), deepCopy(dotNetWCFServiceConfig),
			                                      deepCopy(dotNetRemotingConfig), deepCopy(dotNetMongoConfig), deepCopy(dotNetServiceFabricConfig) };
		}

		/// <summary>
		/// Five PHP configs, each copied.
		/// </summary>
		public static BackendDiscoveryConfig[] getPHPDefaultConfigs() {
			return new BackendDiscoveryConfig[] { deepCopy(phpDBConfig), deepCopy(phpHttpConfig), deepCopy(phpCacheConfig), deepCopy(phpWebServiceConfig), deepCopy(phpRabbitMQConfig) };
		}

		/// <summary>
		/// Eight configs. Three of them (DynamoDB, Couchbase, Cassandra CQL) are the same static
		/// objects the Java getter copies, so editing them changes both platforms.
		/// </summary>
		public static BackendDiscoveryConfig[] getNodeJSDefaultConfigs() {
			return new BackendDiscoveryConfig[] { deepCopy(nodeJSDBConfig), deepCopy(nodeJSHttpConfig), deepCopy(nodeJSCacheConfig), deepCopy(nodejsMongoConfig), deepCopy(amazonDynamoDBConfig), deepCopy(couchbaseServiceConfig), deepCopy(cassandraCQLServiceConfig), deepCopy(nodejsWebServiceConfig) };
		}

		/// <summary>
		/// Four Python configs, each copied.
		/// </summary>
		public static BackendDiscoveryConfig[] getPythonDefaultConfigs() {
			return new BackendDiscoveryConfig[] { deepCopy(pythonDBConfig), deepCopy(pythonHttpConfig), deepCopy(pythonCacheConfig), deepCopy(pythonMongoConfig) };
		}
		
		/// <summary>
		/// Three Ruby configs, each copied.
		/// </summary>
		public static BackendDiscoveryConfig[] getRubyDefaultConfigs() {
			return new BackendDiscoveryConfig[] { deepCopy(rubyDBConfig), deepCopy(rubyHttpConfig), deepCopy(rubyCacheConfig) };
		}

		/// <summary>
		/// Two fallback configs: the no-URL DB config and the base HTTP config.
		/// </summary>
		public static BackendDiscoveryConfig[] getDefaultConfigs() {
		    return new BackendDiscoveryConfig[] { deepCopy(defaultDBConfig), deepCopy(defaultHttpConfig) };
		}

		/// <summary>
		/// A one-element array holding a copy of moduleConfig.
		/// </summary>
		public static BackendDiscoveryConfig[] getNativeWebServerDefaultConfigs() {
			return new BackendDiscoveryConfig[] { deepCopy(moduleConfig) };
		}

		/// <summary>
		/// Creates an empty BackendDiscoveryConfig and asks the source to fill it through its own
		/// deepCopy method. Every getter therefore hands out new objects on each call, and what
		/// gets duplicated is decided by that instance method.
		/// </summary>
		private static BackendDiscoveryConfig deepCopy(BackendDiscoveryConfig source) {
			BackendDiscoveryConfig target = new BackendDiscoveryConfig();
			source.deepCopy(target);
			return target;
		}
	}
}
