/*
 * Describes one way of deriving a backend's identity from an exit call: a name, an enabled flag,
 * and two NameValuePair arrays, the naming options and the naming actions. The string constants
 * declared here supply keys and values for those pairs. Equals and GetHashCode compare and combine
 * the same four fields, and the hash is computed once and cached in two non-serialized volatile
 * fields. deepCopy gives a target its own NameValuePair copies. toAuditMap exposes the non-null
 * fields as a map for the Auditing interface.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition
{
	using System;
	using System.Collections.Generic;

	using ADMap = com.alvirel.ee.util.csspecific.collections.ADMap<string, object>;
	using ADTreeMap = com.alvirel.ee.util.csspecific.collections.ADTreeMap<string, object>;
	using EqualsUtil = com.alvirel.ee.util.collections.EqualsUtil;
	using HashCodeUtil = com.alvirel.ee.util.collections.HashCodeUtil;
	using CollectionHelper = com.alvirel.ee.util.collections.CollectionHelper;

	/// <summary>
	/// Defines a method to identify a backend given an exit point call.
	/// <para>
	/// It defines options that are provided for the user to choose from for creating a different options,
	/// together with the exact approach to apply to the generated set of strings (such as taking first N segments separated by
	/// dots).
	/// </para>
	/// </summary>
	public class BackendIdentityOption : APersistentObject, Auditing
	{
		private const long serialVersionUID = 1L;

		/// <summary>
		/// Keys for namingOptions entries, followed by the two boolean strings declared with them.
		/// </summary>
		public const string NAMING_OPTION_COMPLETE_STRING = "use-entire-string";
		public const string NAMING_OPTION_SEGMENTS = "use-segments";
		public const string NAMING_OPTION_GETTER_CHAIN = "use-getter-chain";
		public const string NAMING_OPTION_REGEXP = "use-regexp";
		public const string NAMING_OPTION_VALUE_TRUE = "true";
		public const string NAMING_OPTION_VALUE_FALSE = "false";

		/// <summary>
		/// Keys for namingActions entries, with the segment-type values first-n, last-n and custom
		/// declared among them.
		/// </summary>
		public const string NAMING_ACTION_GETTER_CHAIN = "getter-chain";
		public const string NAMING_ACTION_REGEXP = "regexp";
		public const string NAMING_ACTION_REGEXP_GROUPS = "regexp-groups";
		public const string NAMING_ACTION_SEGMENT_TYPE = "segment-type";
		public const string NAMING_OPTION_SEGMENT_FIRST_N = "first-n";
		public const string NAMING_OPTION_SEGMENT_LAST_N = "last-n";
		public const string NAMING_OPTION_SEGMENT_CUSTOM = "custom";
		public const string NAMING_ACTION_SEGMENT_COUNT = "segment-count";
		public const string NAMING_ACTION_SEGMENT_NUMBERS = "segment-numbers";
		public const string SPLIT_DELIMITER = "split-delimiter";
		public const string MERGE_DELIMITER = "merge-delimiter";

		/// <summary>
		/// Display names for built-in identity configurations, grouped by exit point family; they
		/// are plain strings, and nothing in this class checks a name against them.
		/// </summary>
		public const string DEFAULT_JDBC_CONFIGURATION = "Default JDBC configuration";
		public const string DEFAULT_HTTP_CONFIGURATION = "Default HTTP configuration";
		public const string DEFAULT_MODULE_CONFIGURATION = "Default Module configuration";
		public const string DEFAULT_WEBSERVICE_CONFIGURATION = "Default WebService configuration";
		public const string DEFAULT_RMI_CONFIGURATION = "Default RMI configuration";
		public const string DEFAULT_JMS_CONFIGURATION = "Default JMS configuration";
		public const string DEFAULT_KAFKA_CONFIGURATION = "Default Kafka configuration";
		public const string DEFAULT_AXON_CONFIGURATION = "Default Axon configuration";
		public const string DEFAULT_AMAZON_SQS_CONFIGURATION = "Default Amazon SQS configuration";
		public const string DEFAULT_AMAZON_S3_CONFIGURATION = "Default Amazon S3 configuration";
		public const string DEFAULT_AMAZON_SNS_CONFIGURATION = "Default Amazon SNS configuration";
		public const string DEFAULT_MONGO_DB_CONFIGURATION = "Default MongoDB configuration";
		public const string DEFAULT_THRIFT_CONFIGURATION = "Default Thrift configuration";
		public const string DEFAULT_COUCHBASE_CONFIGURATION = "Default Couchbase configuration";
		public const string DEFAULT_CASSANDRA_CQL_CONFIGURATION = "Default Cassandra CQL configuration";
		public const string DEFAULT_JOLT_CONFIGURATION = "Default Jolt configuration";
		public const string DEFAULT_VERTX_MESSAGE_CONFIGURATION = "Default Vertx Message configuration";
		public const string DEFAULT_VERTX_MESSAGE_ASYNC_CONFIGURATION = "Default Vertx Message Async configuration";
		public const string DEFAULT_MQ_CONFIGURATION = "Default MQ configuration";

		public const string DEFAULT_ADO_CONFIGURATION = "Default ADO.NET configuration";
		public const string DEFAULT_DOT_NET_WEBSERVICE_CONFIGURATION = "Default .NET WebService configuration";
		public const string DEFAULT_DOT_NET_JMS_CONFIGURATION = "Default .NET JMS configuration";
		public const string DEFAULT_DOT_NET_WCF_CONFIGURATION = "Default .NET WCF configuration";
		public const string DEFAULT_DOT_NET_HTTP_CONFIGURATION = "Default .NET HTTP configuration";
		public const string DEFAULT_DOT_NET_REMOTING_CONFIGURATION = "Default .NET Remoting configuration";
		public const string DEFAULT_DOT_NET_SERVICE_FABRIC_CONFIGURATION = "Default .NET Azure Service Fabric configuration";

		public const string DEFAULT_PHP_HTTP_CONFIGURATION = "Default PHP HTTP configuration";
		public const string DEFAULT_PHP_DB_CONFIGURATION = "Default PHP DB configuration";
		public const string DEFAULT_PHP_CACHE_CONFIGURATION = "Default PHP Cache configuration";
		public const string DEFAULT_PHP_RABBITMQ_CONFIGURATION = "Default PHP RabbitMQ configuration";
		public const string DEFAULT_PHP_WEBSERVICE_CONFIGURATION = "Default PHP WebService configuration";

		public const string DEFAULT_NODEJS_HTTP_CONFIGURATION = "Default NodeJS HTTP configuration";
		public const string DEFAULT_NODEJS_DB_CONFIGURATION = "Default NodeJS DB configuration";
		public const string DEFAULT_NODEJS_CACHE_CONFIGURATION = "Default NodeJS Cache configuration";
		public const string DEFAULT_NODEJS_MONGO_CONFIGURATION = "Default Nodejs MongoDB configuration";
		public const string DEFAULT_NODEJS_WEBSERVICE_CONFIGURATION = "Default Nodejs WebService configuration";

		public const string DEFAULT_PYTHON_HTTP_CONFIGURATION = "Default Python HTTP configuration";
		public const string DEFAULT_PYTHON_DB_CONFIGURATION = "Default Python DB configuration";
		public const string DEFAULT_PYTHON_CACHE_CONFIGURATION = "Default Python Cache configuration";
		public const string DEFAULT_PYTHON_MONGO_CONFIGURATION = "Default Python MongoDB configuration";

		public const string DEFAULT_RUBY_HTTP_CONFIGURATION = "Default Ruby HTTP configuration";
		public const string DEFAULT_RUBY_DB_CONFIGURATION = "Default Ruby DB configuration";
		public const string DEFAULT_RUBY_CACHE_CONFIGURATION = "Default Ruby Cache configuration";

		public const string DEFAULT_RABBITMQ_CONFIGURATION = "Default RabbitMQ configuration";

		public const string DEFAULT_WEBSOCKET_CONFIGURATION = "Default WebSocket configuration";

		public const string DEFAULT_DB_CONFIGURATION = "Default Database configuration";
		public const string DEFAULT_AWS_CONFIGURATION = "Default AWS configuration";

		// default identity configuration table [key, value] names
		public const string HOST = "Host";
		public const string PORT = "Port";
		public const string URL = "URL";
		public const string ConnectionString = "ConnectionString"; // used by both DB (ADO.NET) and Azure (ServiceFabric) exit points
		public const string DATABASE = "Database";
		public const string VENDOR = "Vendor";
		public const string VERSION = "Version";
		public const string SERVICE = "Service";
		public const string OPERATION = "Operation";
		public const string SOAP_ACTION = "Soap Action";
		public const string WCF_CLASS_NAME = "WCF Class Name";
		public const string WCF_SERVICE_CONTRACT = "ServiceContract";
		public const string WCF_OPERATION_CONTRACT = "OperationContract";
		public const string REMOTE_ADDRESS = "Remote Address";
		public const string DESTINATION = "Destination";
		public const string DESTINATION_TYPE = "DestinationType";
		public const string BROKER_URL = "Broker URL";
		public const string TOPIC_NAME = "Topic Name";
		public const string BUS_CLUSTER_NAME = "Bus Cluster Name";
		public const string BUS_CONNECTOR_TYPE = "Bus Connector Type";
		public const string ADDRESS = "Address";
		public const string ADDRESS_TYPE = "Address Type";
		public const string QUERY_STRING = "Query String";
		public const string MAJOR_VERSION = "Major Version";
		public const string TRANSPORT = "transport";
		public const string KEYSPACE = "keyspace";
		public const string SERVER_POOL = "Server Pool";
		public const string BUCKET_NAME = "Bucket Name";
		public const string OBJECT_KEY = "Object Key";
		public const string TOPIC_ARN = "Topic ARN";
		public const string CLUSTER_NAME = "Cluster Name";
		public const string CONFIG_NAME = "Configuration Name";
		public const string ROUTING_KEY = "Routing Key";
		public const string EXCHANGE = "Exchange";
		public const string ENDPOINT = "Endpoint";
		public const string MOD_NAME = "Mod Name";
		public const string DATA_CENTER = "Data Center";
		public const string RACK = "Rack";

		/// <summary>
		/// These fields are internal rather than private, so other code in the same assembly can
		/// change them directly without going through the setters.
		/// </summary>
		internal string name;
		/// <summary>
		/// Either array may be null: deepCopy and toAuditMap check for that, while GetHashCode and
		/// Equals pass the arrays to helper methods as they are.
		/// </summary>
		internal NameValuePair[] namingOptions;
		internal NameValuePair[] namingActions;
		internal bool enabled;
		/// <summary>
		/// Formatters that honor NonSerialized skip both cache fields, so a deserialized copy
		/// starts with hashValueDetermined false and recomputes its hash on first use.
		/// </summary>
		[NonSerialized]
		private volatile int hashValue;
		[NonSerialized]
		private volatile bool hashValueDetermined;

		/// <summary>
		/// An enabled option without special naming options.
		/// </summary>
		public BackendIdentityOption(string name, NameValuePair[] naming) : this(name, naming, null, true)
		{
		}

		/// <summary>
		/// Constructs a new identity option.
		/// </summary>
		/// <param name="name"> the name of the backend identity option.
		/// </param>
		/// <param name="naming"> list of namings.
		/// </param>
		/// <param name="subOptions"> list of special options for the <value>Naming</value>.
		/// </param>
		public BackendIdentityOption(string name, NameValuePair[] naming, NameValuePair[] subOptions) : this(name, naming, subOptions, true)
		{
		}

		/// <summary>
		/// Constructs a new identity option.
		/// </summary>
		/// <param name="name"> the name of the backend identity option.
		/// </param>
		/// <param name="naming"> list of namings.
		/// </param>
		/// <param name="subOptions"> list of special options for the <value>Naming</value>. </param>
		/// <param name="enabled"> if this backend identity option is enabled or disabled. </param>
		public BackendIdentityOption(string name, NameValuePair[] naming, NameValuePair[] subOptions, bool enabled)
		{
			// The naming parameter becomes namingOptions and subOptions becomes namingActions;
			// both arrays are kept by reference, not copied.
			this.name = name;
			this.namingOptions = naming;
			this.namingActions = subOptions;
			this.enabled = enabled;
		}

		/// <summary>
		/// Leaves name and both arrays null and enabled false, whereas every other constructor sets
		/// enabled to true unless told otherwise.
		/// </summary>
		public BackendIdentityOption()
		{ //empty constructor used for DB persistence
		}

		public override string ToString()
		{
			// Only the name is shown, so two options with the same name but different settings
			// print the same.
			return " Backend Identity " + name;
		}

		/// <param name="dto"> deep copy target object. </param>
		public virtual void deepCopy(BackendIdentityOption dto)
		{
			// The name string is shared with the target, which is fine because strings cannot
			// change; each NameValuePair below goes into a new instance through its own deepCopy,
			// so the target shares no pairs with this object.
			dto.setName(name);
			List<NameValuePair> convertedKeyValuePair;
			// A null array is skipped, so the target keeps whatever it already held in that field;
			// a target made with the no-argument constructor keeps null there.
			if (namingOptions != null)
			{
				convertedKeyValuePair = new List<NameValuePair>();
				foreach (NameValuePair nameValuePair in namingOptions)
				{
					NameValuePair newNameValuePair = new NameValuePair();
					nameValuePair.deepCopy(newNameValuePair);
					convertedKeyValuePair.Add(newNameValuePair);
				}
				dto.setNamingOptions(CollectionHelper.collectionToArray(convertedKeyValuePair, new NameValuePair[convertedKeyValuePair.Count]));
				convertedKeyValuePair.Clear();
			}
			if (namingActions != null)
			{
				convertedKeyValuePair = new List<NameValuePair>();
				foreach (NameValuePair nameValuePair in namingActions)
				{
					NameValuePair newNameValuePair = new NameValuePair();
					nameValuePair.deepCopy(newNameValuePair);
					convertedKeyValuePair.Add(newNameValuePair);
				}
				dto.setNamingActions(CollectionHelper.collectionToArray(convertedKeyValuePair, new NameValuePair[convertedKeyValuePair.Count]));
			}
			dto.setEnabled(enabled);
		}

		/// <returns> the name of this identity option. </returns>
		public virtual string getName()
		{
			return name;
		}

		/// <param name="name"> the name of this identity option.
		/// </param>
		public virtual void setName(string name)
		{
			this.name = name;
		}

		/// <returns> the naming option(s). </returns>
		public virtual NameValuePair[] getNamingOptions()
		{
			return namingOptions;
		}

		/// <param name="namingOptions"> the naming option(s). </param>
		public virtual void setNamingOptions(NameValuePair[] namingOptions)
		{
			this.namingOptions = namingOptions;
		}

		/// <returns> the naming actions(s). </returns>
		public virtual NameValuePair[] getNamingActions()
		{
			return namingActions;
		}

		/// <param name="namingActions"> the naming action(s). </param>
		public virtual void setNamingActions(NameValuePair[] namingActions)
		{
			this.namingActions = namingActions;
		}

		/// <returns> if the backend identity option is enabled or disabled. </returns>
		public virtual bool isEnabled()
		{
			return enabled;
		}

		/// <param name="enabled"> if the backend identity option is enabled or disabled. </param>
		public virtual void setEnabled(bool enabled)
		{
			this.enabled = enabled;
		}

		/// <summary>
		/// Returns the raw field, which is 0 until GetHashCode has run or setHashValue has stored a
		/// value; it does not trigger the calculation.
		/// </summary>
		public virtual int getHashValue()
		{
			return hashValue;
		}

		public virtual void setHashValue(int hashValue)
		{
			this.hashValue = hashValue;
		}

		public virtual bool isHashValueDetermined()
		{
			return hashValueDetermined;
		}

		/// <summary>
		/// Setting this to false makes the next GetHashCode recompute from the current fields; none
		/// of the other setters in this class reset it.
		/// </summary>
		public virtual void setHashValueDetermined(bool hashValueDetermined)
		{
			this.hashValueDetermined = hashValueDetermined;
		}

		public override int GetHashCode()
		{
			// The hash is computed on the first call and then cached, so later changes to name,
			// enabled or either array do not change the returned value until hashValueDetermined
			// is set back to false.
			if (!hashValueDetermined)
			{
				// The parts are combined with XOR, the enabled-and-name hash first and then the
				// two array hashes. If both arrays hash to the same number, say 0x3C, they cancel
				// out and the result is just the enabled-and-name part. Swapping the arrays
				// between the two fields also gives the same hash, while Equals still tells those
				// objects apart.
				hashValue = HashCodeUtil.calculateHashCode2(System.Convert.ToBoolean(enabled), name);
				hashValue ^= HashCodeUtil.calculateHashCodeForArray(namingOptions);
				hashValue ^= HashCodeUtil.calculateHashCodeForArray(namingActions);
				hashValueDetermined = true;
			}
			return hashValue;
		}

		public override bool Equals(object o)
		{
			// The same reference returns true at once, without comparing any fields.
			if ((object)this == o)
			{
				return true;
			}
			// A subclass instance passes this type test, and a null o fails it and falls through
			// to false.
			if (o is BackendIdentityOption)
			{
				BackendIdentityOption otherBackendIdentityOption = (BackendIdentityOption)o;
				// The four fields compared here are exactly those GetHashCode combines, so two
				// equal objects whose hashes are computed fresh get the same value.
				return this.enabled == otherBackendIdentityOption.enabled && EqualsUtil.safeCompareObjects(this.name, otherBackendIdentityOption.name) && EqualsUtil.safeCompareArrays(this.namingOptions, otherBackendIdentityOption.namingOptions) && EqualsUtil.safeCompareArrays(this.namingActions, otherBackendIdentityOption.namingActions);
			}
			return false;
		}

		public virtual ADMap toAuditMap()
		{
			// Only non-null fields are added, so a missing key means that field was null; enabled
			// is always present because it is a bool. The arrays go in as the same array objects,
			// not copies.
			ADMap attributes = new ADTreeMap();
			if (namingActions != null)
			{
				attributes.put("namingActions", namingActions);
			}
			if (namingOptions != null)
			{
				attributes.put("namingOptions", namingOptions);
			}
			if (name != null)
			{
				attributes.put("name", name);
			}
			attributes.put("enabled", enabled);
			return attributes;
		}
	}

}
