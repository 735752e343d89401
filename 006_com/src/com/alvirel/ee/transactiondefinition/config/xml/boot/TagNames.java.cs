/*
 * Holds string constants for element and attribute names in the transaction-definition XML
 * configuration. They are grouped by feature: business transactions, match types, request-data
 * checks, class matching, automatic discovery, web-service payloads, service end points and
 * hotspot settings.
 */
namespace com.alvirel.ee.transactiondefinition.config.xml.boot {

	public class TagNames {
		/// <summary>
		/// The public constructor allows instances and subclasses, though every member is a const
		/// and needs no instance.
		/// </summary>
		public TagNames()  {
		}

		/// <summary>
		/// Each const value is copied into referencing assemblies at compile time, so changing one
		/// means rebuilding those assemblies.
		/// </summary>
		public const string NAME = "name";
		public const string ID = "id";
		public const string VALUE = "value";
		public const string TYPE = "type";
		public const string BUSINESS_TRANSACTIONS = "business-transactions";
		public const string USER_DEFINED_BUSINESS_TRANSACTIONS = "user-defined-business-transactions";
		public const string BUSINESS_TRANSACTIONS_TIMESTAMP = "business-transactions-timestamp";
		public const string INVALID_BUSINESS_TRANSACTIONS = "invalid-business-transactions";
		public const string ENABLED = "enabled";
		public const string PRIORITY = "priority";
		/// <summary>
		/// ruleId is camelCase, unlike the hyphenated names around it, and XML names are
		/// case-sensitive, so the exact spelling matters.
		/// </summary>
		public const string RULE_ID = "ruleId";
		/// <summary>
		/// This is the four-letter text null, not a null reference.
		/// </summary>
		public const string NULL = "null";
		public const string EXCLUDES = "excludes";
		public const string EXCLUDE = "exclude";
		public const string EXCLUDED = "excluded";
		/// <summary>
		/// Also camelCase, like RULE_ID.
		/// </summary>
		public const string OVERRIDE_LOCKDOWN = "overrideLockdown";
		public const string CUSTOM = "custom";
		public const string TRANSACTION = "transaction";
		public const string TRANSACTIONS = "transactions";
		public const string LOGS = "logs";
		public const string TRANSACTION_GROUP = "transaction-group";
		public const string THREAD_TASKS = "thread-tasks";
		public const string ENTRY_POINT_TYPE = "entry-point-type";
		public const string DISCOVERED_BT_LIMIT = "discovered-bt-limit";
		public const string CLASS_NAME = "class-name";
		public const string METHOD_NAME = "method-name";

		// Common string constants used in MatcHType
		public const string STARTS_WITH = "startswith";
		/// <summary>
		/// Match-type values are lowercase with no separators, for example startswith rather than
		/// starts-with.
		/// </summary>
		public const string ENDS_WITH = "endswith";
		public const string CONTAINS = "contains";
		public const string EQUALS = "equals";
		public const string REGEX = "regex";
		public const string INLIST = "inlist";
		public const string INVERSE = "inverse";

		// http-request-match-match-rule
		public const string FILTER_TYPE = "filter-type";
		public const string FILTER_VALUE = "filter-value";
		public const string REGEX_GROUPS = "regex-groups";

		// string constants used in identifier config for request data
		public const string PARAMETER_CHECK_FOR_EXISTENCE = "check-for-existence";
		public const string PARAMETER_COMPARE_VALUE = "compare-value";
		public const string PARAMETER_CHECK_FOR_NON_EXISTENCE = "check-for-non-existence";

		// Common string constants used in POJOMatchType
		public const string FULLY_QUALIFIED_CLASS_NAME = "fully-qualified-class-name";
		public const string SIMPLE_CLASS_NAME = "simple-class-name";
		public const string MATCH_TYPE = "match-type";
		public const string AUTO = "auto";

		// automatic-transaction-discovery-config
		public const string AUTOMATIC_TRANSACTION_DISCOVERY = "automatic-transaction-discovery";
		/// <summary>
		/// The value is the bare word resolution, with no discovery prefix.
		/// </summary>
		public const string DISCOVERY_RESOLUTION = "resolution";
		public const string NAMING_SCHEME = "naming-scheme";

		// Webservice config serialization
		public const string PROPERTIES = "properties";
		public const string PROPERTY = "property";
		public const string XML_PAYLOAD = "xml-payload";
		public const string EVALUATION_TYPE = "evaluation-type";
		public const string X_PATH_CONFIG = "x-path-config";

		public const string OPTIONAL = "optional";
		public const string X_PATH_EXPRESSION = "x-path-expression";
		public const string XML_JAVA_BINDING_CONFIG = "xml-java-binding-config";
		public const string BINDING_CLASS_NAME = "binding-class-name";
		public const string BINDING_CLASS_GETTER = "binding-class-getter";
		public const string GENERIC_METHOD_CONFIG = "generic-method-config";
		public const string METHOD_CONFIG = "method-config";
		public const string PARAM_INDEX = "param-index";
		public const string PARAM_LENGTH = "param-length";
		public const string PARAM_GETTER = "param-getter";
		public const string RETURN_TYPE = "return-type";
		public const string USER_DEFINED_NAME = "user-defined-name";
		public const string OPERATION = "operation";
		public const string OPERATION_CONFIG = "operation-config";
		/// <summary>
		/// The gatherer-type values are the short words instance and param, not the constant names.
		/// </summary>
		public const string INSTANCE_GATHERER_TYPE = "instance";
		public const string PARAM_GATHERER_TYPE = "param";
		/// <summary>
		/// The value is getter-chain, which differs from the constant name.
		/// </summary>
		public const string GETTER_METHODS_CONFIG = "getter-chain";
		public const string FIELD_NAME_CONFIG = "field-name";

		/// <summary>
		/// The value, stop-agent-from-reporting, is longer than the constant name.
		/// </summary>
		public const string STOP_AGENT_REPORTING = "stop-agent-from-reporting";
		public const string MAX_METRIC_NAME_LENGTH = "max-metric-name-length";
		public const string HAS_AGENT_DEPLOYER_CONFIG = "has-agent-deployer-config";
		public const string DEPLOYER_ENV_NAME = "deployer-env-name";

		// Service discovery (BIQ)
		public const string SERVICE_END_POINTS = "service-end-points";
		public const string SERVICE_END_POINT = "service-end-point";
		public const string SERVICE_END_POINTS_TIMESTAMP = "service-end-points-timestamp";
		/// <summary>
		/// The value reads service-end-points-configurations, with plural points and no match word,
		/// unlike the constant name.
		/// </summary>
		public const string SERVICE_END_POINT_MATCH_CONFIGURATIONS = "service-end-points-configurations";

		public const string ENTITY_ID = "entity-id";
		public const string ENTITY_TYPE = "entity-type";

		// {call-graph ][
		public const string HOTSPOT_CONFIGURATION = "hspot-config";
		/// <summary>
		/// Keeps the shortened hspot spelling used by HOTSPOT_CONFIGURATION.
		/// </summary>
		public const string HOTSPOT_CONFIGURATION_TIMESTAMP = "hspot-config-timestamp";
		// {call-graph ]
	}
}
