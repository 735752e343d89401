/*
 * Lists exit point type names as string constants. Some constants carry a GenericExitPointType
 * attribute giving a synchronous flag, a supported version and sometimes a delegate class name.
 * TransactionExitPointTypeHelperLanguageSpecific reads these fields by reflection. For each field
 * that has the attribute and a non-null value, it maps the string value to its synchronous flag.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor
{
	/// <summary>
	/// These are all the exit point types that are listed to be supported by the controller.
	/// </summary>
	internal class GenericExitPointTypes
	{
		/// <summary>
		/// Constants without the attribute are skipped by that reflective registration, so they
		/// produce no TypeFields entry there.
		/// </summary>
		public const string AMAZON_SQS = "Amazon SQS";
		public const string AMAZON_S3 = "Amazon S3";
		public const string AMAZON_SNS = "Amazon SNS";
		public const string AXON = "Axon";
		public const string KAFKA = "Kafka";
        public const string AZURE_SERVICE_BUS = "Azure Service Bus";
        public const string NSERVICEBUS = "NServiceBus";
		public const string REDIS_CACHE = "Redis Cache";
		public const string VERTX_MESSAGE = "Vertx-Msg";
		public const string COUCH_BASE = "Couchbase";
		public const string VERTX_MESSAGE_ASYNC = "Vertx-Msg-Async";
		/// <summary>
		/// The constant's string value becomes the map key, so changing the string changes the key
		/// the helper registers.
		/// </summary>
		[com.alvirel.ee.util.csspecific.frameworks.GenericExitPointType(isSynchronous = true, supportedVersion = "4.2.0.0", delegateClassName = "com.ralbevel.ee.agent.appagent.services.transactionmonitor.mongodb.MongoDBExitPointDelegate")]
		public const string MONGO_DB = "Mongo DB";
		/// <summary>
		/// This is the only entry here marked asynchronous, and it names no delegate class.
		/// </summary>
		[com.alvirel.ee.util.csspecific.frameworks.GenericExitPointType(isSynchronous = false, supportedVersion = "4.4.0.0")]
		public const string SERVICE_FABRIC = "Azure Service Fabric";
		[com.alvirel.ee.util.csspecific.frameworks.GenericExitPointType(isSynchronous = true, supportedVersion = "4.2.0.0", delegateClassName = "com.ralbevel.ee.agent.appagent.services.transactionmonitor.binary.remoting.cql.CQLExitPointDelegate")]
		public const string CASSANDRA = "Cassandra CQL";
        public const string MODULE = "MODULE";
		[com.alvirel.ee.util.csspecific.frameworks.GenericExitPointType(isSynchronous = true, supportedVersion = "4.2.0.0", delegateClassName = "com.ralbevel.ee.agent.appagent.services.transactionmonitor.jolt.JoltExitPointDelegate")]
		public const string JOLT = "Jolt";
		[com.alvirel.ee.util.csspecific.frameworks.GenericExitPointType(isSynchronous = true, supportedVersion = "4.2.0.0", delegateClassName = "com.ralbevel.ee.agent.appagent.services.transactionmonitor.amazon.AWSExitPointDelegate")]
		public const string AMAZON_WEB_SERVICES = "Amazon Web Services";
	}
}
