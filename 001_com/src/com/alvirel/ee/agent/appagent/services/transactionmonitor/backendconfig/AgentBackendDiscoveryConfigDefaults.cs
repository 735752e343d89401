/*
 * Builds a fixed set of default backend discovery configurations, one for each kind of outgoing
 * call the agent can track: Java and .NET web services, JDBC, ADO.NET, HTTP, RMI, Thrift, JMS, MQ,
 * RabbitMQ, WebSocket, the Amazon services, MongoDB, Couchbase, WCF, Remoting and Service Fabric.
 * The static constructor first fills identification-property maps that pair display labels with
 * property keys. It then wraps each controller-side default from DefaultBackendDiscoveryConfigs in
 * an AgentBackendDiscoveryConfig and calls init on it, passing identity options and the matching
 * map where the family has one. Last, it reflects over GenericExitPointTypes to build a read-only
 * lookup from each generic exit-point type string to its own initialized config. The static
 * getters hand out these prepared instances.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.rmi;
using com.alvirel.ee.controller;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.frameworks;
using com.alvirel.ee.util.enums;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig
{
    /// <summary>
    /// Every member is static, so the static constructor runs before the first access to any of
    /// them, and every getter sees fully built configs.
    /// </summary>
    public class AgentBackendDiscoveryConfigDefaults
    {
        /// <summary>
        /// Used only by the reflection loop in the static constructor, to warn about a generic
        /// exit-point field it could not process.
        /// </summary>
        private static ILogger logger = new LazyLogger("com.alvirel.AgentBackendDiscoveryDefaults");
        /// <summary>
        /// In each identification map the key is a display label such as "URL" and the value is a
        /// property name: either the name of an exit-call enum constant from EnumHelper, or a
        /// literal string. readonly fixes only the map reference; the entries are added in the
        /// static constructor.
        /// </summary>
        public static readonly ADMap<string, string> WEB_SERVICE_IDENTIFICATION_PROPERTIES_MAP = new ADHashMap<string, string>();
        public static readonly ADMap<string, string> DOTNET_WEB_SERVICE_IDENTIFICATION_PROPERTIES_MAP = new ADHashMap<string, string>();
        public static readonly ADMap<string, string> DOTNET_REMOTING_IDENTIFICATION_PROPERTIES_MAP = new ADHashMap<string, string>();
        public static readonly ADMap<string, string> DOTNET_SERVICE_FABRIC_IDENTIFICATION_PROPERTIES_MAP = new ADHashMap<string, string>();
        public static readonly ADMap<string, string> ADODOTNET_IDENTIFICATION_PROPERTIES_MAP = new ADHashMap<string, string>();
        public static readonly ADMap<string, string> DOTNET_WCF_SERVICE_IDENTIFICATION_PROPERTIES_MAP = new ADHashMap<string, string>();
        /// <summary>
        /// No entries are added to this map in the static constructor, so the Thrift config below
        /// receives it empty.
        /// </summary>
        public static readonly ADMap<string, string> THRIFT_IDENTIFICATION_PROPERTIES_MAP = new ADHashMap<string, string>();
        public static readonly ADMap<string, string> JDBC_IDENTIFICATION_PROPERTIES_MAP = new ADHashMap<string, string>();
        public static readonly ADMap<string, string> HTTP_IDENTIFICATION_PROPERTIES_MAP = new ADHashMap<string, string>();
        public static readonly ADMap<string, string> RMI_IDENTIFICATION_PROPERTIES_MAP = new ADHashMap<string, string>();
        public static readonly ADMap<string, string> JMS_IDENTIFICATION_PROPERTIES_MAP = new ADHashMap<string, string>();
        /// <summary>
        /// Filled from JMSExitCallConstants, like the JMS map, but with only the destination name
        /// and type and no vendor.
        /// </summary>
        public static readonly ADMap<string, string> AMAZON_SQS_IDENTIFICATION_PROPERTIES_MAP = new ADHashMap<string, string>();
        public static readonly ADMap<string, string> MONGODB_IDENTIFICATION_PROPERTIES_MAP = new ADHashMap<string, string>();
        public static readonly ADMap<string, string> DOTNET_JMS_IDENTIFICATION_PROPERTIES_MAP = new ADHashMap<string, string>();
        public static readonly ADMap<string, string> MQ_IDENTIFICATION_PROPERTIES_MAP = new ADHashMap<string, string>();
        public static readonly ADMap<string, string> RABBITMQ_IDENTIFICATION_PROPERTIES_MAP = new ADHashMap<string, string>();
        public static readonly ADMap<string, string> WEBSOCKET_IDENTIFICATION_PROPERTIES_MAP = new ADHashMap<string, string>();

        /// <summary>
        /// Each config field is assigned exactly once, in the static constructor. The getters below
        /// return these same instances, so every caller shares one object per backend family.
        /// </summary>
        internal static AgentBackendDiscoveryConfig DEFAULT_JAVA_WEB_SERVICE_CONFIG;

        internal static AgentBackendDiscoveryConfig DEFAULT_JAVA_JDBC_CONFIG;

        internal static AgentBackendDiscoveryConfig DEFAULT_JAVA_HTTP_CONFIG;

        internal static AgentBackendDiscoveryConfig DEFAULT_JAVA_RMI_CONFIG;

        internal static AgentBackendDiscoveryConfig DEFAULT_JAVA_THRIFT_CONFIG;

        internal static AgentBackendDiscoveryConfig DEFAULT_JAVA_JMS_CONFIG;

        internal static AgentBackendDiscoveryConfig DEFAULT_JAVA_AMAZON_SQS_CONFIG;

        /// <summary>
        /// Amazon S3, Amazon SNS, MongoDB and Couchbase are initialized with the parameterless
        /// init, so they get no identity options and no property map from this class.
        /// </summary>
        internal static AgentBackendDiscoveryConfig DEFAULT_JAVA_AMAZON_S3_CONFIG;

        internal static AgentBackendDiscoveryConfig DEFAULT_JAVA_AMAZON_SNS_CONFIG;

        internal static AgentBackendDiscoveryConfig DEFAULT_JAVA_MONGO_DB_CONFIG;

        internal static AgentBackendDiscoveryConfig DEFAULT_JAVA_MQ_CONFIG;

        internal static AgentBackendDiscoveryConfig DEFAULT_DOTNET_HTTP_CONFIG;

        internal static AgentBackendDiscoveryConfig DEFAULT_DOTNET_WEB_SERVICE_CONFIG;

        internal static AgentBackendDiscoveryConfig DEFAULT_DOTNET_JMS_CONFIG;

        internal static AgentBackendDiscoveryConfig DEFAULT_DOTNET_WCF_CONFIG;

        internal static AgentBackendDiscoveryConfig DEFAULT_DOTNET_REMOTING_CONFIG;

        internal static AgentBackendDiscoveryConfig DEFAULT_DOTNET_SERVICE_FABRIC_CONFIG;

        internal static AgentBackendDiscoveryConfig DEFAULT_ADODOTNET_CONFIG;

        internal static AgentBackendDiscoveryConfig DEFAULT_RABBITMQ_CONFIG;

        internal static AgentBackendDiscoveryConfig DEFAULT_WEBSOCKET_CONFIG;
        
        internal static AgentBackendDiscoveryConfig DEFAULT_JAVA_COUCHBASE_CONFIG;

        /// <summary>
        /// Starts out as an empty map and is replaced at the end of the static constructor with a
        /// read-only view of the fully built lookup.
        /// </summary>
        private static ADMap<string, AgentBackendDiscoveryConfig> genericExitPointVsConfig = new ADHashMap<string, AgentBackendDiscoveryConfig>();

        /// <summary>
        /// The identification maps are filled before any init call receives them, so each config
        /// sees complete maps when init runs. The generic exit-point lookup is built last, after
        /// all named defaults.
        /// </summary>
        static AgentBackendDiscoveryConfigDefaults()
        {
            // Each value is the enum-constant name from EnumHelper, so the label "Service" is
            // stored against the name of WebServiceExitCallConstants.SERVICE_NAME.
            WEB_SERVICE_IDENTIFICATION_PROPERTIES_MAP.put("Service", EnumHelper.getNameForEnumConstant(WebServiceExitCallConstants.SERVICE_NAME));
            WEB_SERVICE_IDENTIFICATION_PROPERTIES_MAP.put("URL", EnumHelper.getNameForEnumConstant(WebServiceExitCallConstants.TRANSPORT_URL));
            WEB_SERVICE_IDENTIFICATION_PROPERTIES_MAP.put("Operation", EnumHelper.getNameForEnumConstant(WebServiceExitCallConstants.OPERATION_NAME));
            WEB_SERVICE_IDENTIFICATION_PROPERTIES_MAP.put("Soap Action", EnumHelper.getNameForEnumConstant(WebServiceExitCallConstants.SOAP_ACTION));
            WEB_SERVICE_IDENTIFICATION_PROPERTIES_MAP.put("Vendor", EnumHelper.getNameForEnumConstant(WebServiceExitCallConstants.VENDOR_NAME));

            // DotNet web services
            DOTNET_WEB_SERVICE_IDENTIFICATION_PROPERTIES_MAP.put("Service", EnumHelper.getNameForEnumConstant(WebServiceExitCallConstants.SERVICE_NAME));
            // The .NET web-service map repeats the Java one with the same constants, minus the
            // "Vendor" entry.
            DOTNET_WEB_SERVICE_IDENTIFICATION_PROPERTIES_MAP.put("URL", EnumHelper.getNameForEnumConstant(WebServiceExitCallConstants.TRANSPORT_URL));
            DOTNET_WEB_SERVICE_IDENTIFICATION_PROPERTIES_MAP.put("Operation", EnumHelper.getNameForEnumConstant(WebServiceExitCallConstants.OPERATION_NAME));
            DOTNET_WEB_SERVICE_IDENTIFICATION_PROPERTIES_MAP.put("Soap Action", EnumHelper.getNameForEnumConstant(WebServiceExitCallConstants.SOAP_ACTION));

            // .NET WCF webservice
            DOTNET_WCF_SERVICE_IDENTIFICATION_PROPERTIES_MAP.put("Remote Address", "Remote Address");
            // The WCF entries use literal strings that are identical to their labels, rather than
            // enum-constant names.
            DOTNET_WCF_SERVICE_IDENTIFICATION_PROPERTIES_MAP.put("OperationContract", "OperationContract");
            DOTNET_WCF_SERVICE_IDENTIFICATION_PROPERTIES_MAP.put("ServiceContract", "ServiceContract");
            DOTNET_WCF_SERVICE_IDENTIFICATION_PROPERTIES_MAP.put("URL", "URL");
            DOTNET_WCF_SERVICE_IDENTIFICATION_PROPERTIES_MAP.put("Host", "Host");
            DOTNET_WCF_SERVICE_IDENTIFICATION_PROPERTIES_MAP.put("Port", "Port");
            DOTNET_WCF_SERVICE_IDENTIFICATION_PROPERTIES_MAP.put("Soap Action", "Soap Action");

            // .NET Remoting
            DOTNET_REMOTING_IDENTIFICATION_PROPERTIES_MAP.put("URL", "URL");

            // .NET Service fabric
            DOTNET_SERVICE_FABRIC_IDENTIFICATION_PROPERTIES_MAP.put("URL", "URL");
            // .NET Remoting has only a "URL" entry. Service Fabric pairs URL with the operation
            // and service contract, in the same literal label-equals-key style as WCF.
            DOTNET_SERVICE_FABRIC_IDENTIFICATION_PROPERTIES_MAP.put("OperationContract", "OperationContract");
            DOTNET_SERVICE_FABRIC_IDENTIFICATION_PROPERTIES_MAP.put("ServiceContract", "ServiceContract");

            // DotNet ADO.NET
            ADODOTNET_IDENTIFICATION_PROPERTIES_MAP.put("Host", "Host");
            // The ADO.NET entries are literal keys, unlike JDBC below, which takes its keys from
            // JDBCExitCallConstants.
            ADODOTNET_IDENTIFICATION_PROPERTIES_MAP.put("Port", "Port");
            ADODOTNET_IDENTIFICATION_PROPERTIES_MAP.put("Database", "Database");
            ADODOTNET_IDENTIFICATION_PROPERTIES_MAP.put("Vendor", "Vendor");
            ADODOTNET_IDENTIFICATION_PROPERTIES_MAP.put("ConnectionString", "ConnectionString");

            // JDBC
            JDBC_IDENTIFICATION_PROPERTIES_MAP.put("Host", EnumHelper.getNameForEnumConstant(JDBCExitCallConstants.HOST));
            // Some labels differ from their constants: "Database" is tied to SCHEMA and "Version"
            // to MAJOR_VERSION.
            JDBC_IDENTIFICATION_PROPERTIES_MAP.put("Port", EnumHelper.getNameForEnumConstant(JDBCExitCallConstants.PORT));
            JDBC_IDENTIFICATION_PROPERTIES_MAP.put("Database", EnumHelper.getNameForEnumConstant(JDBCExitCallConstants.SCHEMA));
            JDBC_IDENTIFICATION_PROPERTIES_MAP.put("Vendor", EnumHelper.getNameForEnumConstant(JDBCExitCallConstants.VENDOR));
            JDBC_IDENTIFICATION_PROPERTIES_MAP.put("Version", EnumHelper.getNameForEnumConstant(JDBCExitCallConstants.MAJOR_VERSION));
            JDBC_IDENTIFICATION_PROPERTIES_MAP.put("URL", EnumHelper.getNameForEnumConstant(JDBCExitCallConstants.URL));

            // HTTP
            HTTP_IDENTIFICATION_PROPERTIES_MAP.put("Host", EnumHelper.getNameForEnumConstant(HTTPExitCallConstants.HOST));
            // "URL" comes from the URI constant. This single map object is passed to both the Java
            // and the .NET HTTP configs, so any change to it reaches both.
            HTTP_IDENTIFICATION_PROPERTIES_MAP.put("Port", EnumHelper.getNameForEnumConstant(HTTPExitCallConstants.PORT));
            HTTP_IDENTIFICATION_PROPERTIES_MAP.put("URL", EnumHelper.getNameForEnumConstant(HTTPExitCallConstants.URI));
            HTTP_IDENTIFICATION_PROPERTIES_MAP.put("Query String", EnumHelper.getNameForEnumConstant(HTTPExitCallConstants.QUERY_STRING));

            // RMI
            RMI_IDENTIFICATION_PROPERTIES_MAP.put("Host", EnumHelper.getNameForEnumConstant<RMIExitCallConstants>(RMIExitCallConstants.HOST));
            // The explicit generic argument gives the same call as the inferred form on the next
            // line.
            RMI_IDENTIFICATION_PROPERTIES_MAP.put("Port", EnumHelper.getNameForEnumConstant<RMIExitCallConstants>(RMIExitCallConstants.PORT));
            RMI_IDENTIFICATION_PROPERTIES_MAP.put("URL", EnumHelper.getNameForEnumConstant(RMIExitCallConstants.URL));

            // JMS and Amazon SQS
            JMS_IDENTIFICATION_PROPERTIES_MAP.put("Destination", EnumHelper.getNameForEnumConstant(JMSExitCallConstants.DESTINATION_NAME));
            // Amazon SQS and .NET JMS reuse JMSExitCallConstants. SQS keeps only destination name
            // and type, while .NET JMS adds "Host" in front of the Java JMS set.
            JMS_IDENTIFICATION_PROPERTIES_MAP.put("DestinationType", EnumHelper.getNameForEnumConstant(JMSExitCallConstants.DESTINATION_TYPE));
            JMS_IDENTIFICATION_PROPERTIES_MAP.put("Vendor", EnumHelper.getNameForEnumConstant(JMSExitCallConstants.VENDOR));
            AMAZON_SQS_IDENTIFICATION_PROPERTIES_MAP.put("Destination", EnumHelper.getNameForEnumConstant(JMSExitCallConstants.DESTINATION_NAME));
            AMAZON_SQS_IDENTIFICATION_PROPERTIES_MAP.put("DestinationType", EnumHelper.getNameForEnumConstant(JMSExitCallConstants.DESTINATION_TYPE));
            DOTNET_JMS_IDENTIFICATION_PROPERTIES_MAP.put("Host", EnumHelper.getNameForEnumConstant(JMSExitCallConstants.HOST));
            DOTNET_JMS_IDENTIFICATION_PROPERTIES_MAP.put("Destination", EnumHelper.getNameForEnumConstant(JMSExitCallConstants.DESTINATION_NAME));
            DOTNET_JMS_IDENTIFICATION_PROPERTIES_MAP.put("DestinationType", EnumHelper.getNameForEnumConstant(JMSExitCallConstants.DESTINATION_TYPE));
            DOTNET_JMS_IDENTIFICATION_PROPERTIES_MAP.put("Vendor", EnumHelper.getNameForEnumConstant(JMSExitCallConstants.VENDOR));

            // MQ
            MQ_IDENTIFICATION_PROPERTIES_MAP.put("Destination", EnumHelper.getNameForEnumConstant(JMSExitCallConstants.DESTINATION_NAME));
            // MQ also draws on JMSExitCallConstants, adding Host, Port and "Major Version" to the
            // destination and vendor entries.
            MQ_IDENTIFICATION_PROPERTIES_MAP.put("DestinationType", EnumHelper.getNameForEnumConstant(JMSExitCallConstants.DESTINATION_TYPE));
            MQ_IDENTIFICATION_PROPERTIES_MAP.put("Host", EnumHelper.getNameForEnumConstant(JMSExitCallConstants.HOST));
            MQ_IDENTIFICATION_PROPERTIES_MAP.put("Port", EnumHelper.getNameForEnumConstant(JMSExitCallConstants.PORT));
            MQ_IDENTIFICATION_PROPERTIES_MAP.put("Major Version", EnumHelper.getNameForEnumConstant(JMSExitCallConstants.MAJOR_VERSION));
            MQ_IDENTIFICATION_PROPERTIES_MAP.put("Vendor", EnumHelper.getNameForEnumConstant(JMSExitCallConstants.VENDOR));

            // Rabbit MQ
            RABBITMQ_IDENTIFICATION_PROPERTIES_MAP.put("Host", "host");
            // The RabbitMQ values are lower-case literals that differ from their labels only in
            // case, for example "Routing Key" maps to "routing key", so lookups by value must use
            // the lower-case form.
            RABBITMQ_IDENTIFICATION_PROPERTIES_MAP.put("Port", "port");
            RABBITMQ_IDENTIFICATION_PROPERTIES_MAP.put("Routing Key", "routing key");
            RABBITMQ_IDENTIFICATION_PROPERTIES_MAP.put("Exchange", "exchange");

            //WebSocket
            WEBSOCKET_IDENTIFICATION_PROPERTIES_MAP.put("Endpoint", "endpoint");

            // Each default follows one pattern: wrap the matching DefaultBackendDiscoveryConfigs
            // entry in a new AgentBackendDiscoveryConfig, then call init with that family's
            // identity options and identification map.
            DEFAULT_JAVA_JDBC_CONFIG = new AgentBackendDiscoveryConfig(DefaultBackendDiscoveryConfigs.dbConfig);
            DEFAULT_JAVA_JDBC_CONFIG.init(DefaultBackendDiscoveryConfigs.JAVA_JDBC_BACKEND_IDENTITY_OPTIONS, JDBC_IDENTIFICATION_PROPERTIES_MAP);

            DEFAULT_ADODOTNET_CONFIG = new AgentBackendDiscoveryConfig(DefaultBackendDiscoveryConfigs.adoDotNetConfig);
            DEFAULT_ADODOTNET_CONFIG.init(DefaultBackendDiscoveryConfigs.DOTNET_ADO_BACKEND_IDENTITY_OPTIONS, ADODOTNET_IDENTIFICATION_PROPERTIES_MAP);

            DEFAULT_JAVA_HTTP_CONFIG = new AgentBackendDiscoveryConfig(DefaultBackendDiscoveryConfigs.httpConfig);
            // The Java HTTP config takes HTTP_IDENTIFICATION_PROPERTIES_MAP, the same map object
            // that the .NET HTTP config receives further down.
            DEFAULT_JAVA_HTTP_CONFIG.init(DefaultBackendDiscoveryConfigs.JAVA_HTTP_BACKEND_IDENTITY_OPTIONS, HTTP_IDENTIFICATION_PROPERTIES_MAP);


            DEFAULT_JAVA_RMI_CONFIG = new AgentBackendDiscoveryConfig(DefaultBackendDiscoveryConfigs.rmiConfig);
            DEFAULT_JAVA_RMI_CONFIG.init(DefaultBackendDiscoveryConfigs.JAVA_RMI_BACKEND_IDENTITY_OPTIONS, RMI_IDENTIFICATION_PROPERTIES_MAP);
            // The web-service config is built here, and its init call follows after the blank
            // line.
            DEFAULT_JAVA_WEB_SERVICE_CONFIG = new AgentBackendDiscoveryConfig(DefaultBackendDiscoveryConfigs.webServiceConfig);

            DEFAULT_JAVA_WEB_SERVICE_CONFIG.init(DefaultBackendDiscoveryConfigs.JAVA_WEBSERVICE_BACKEND_IDENTITY_OPTIONS, WEB_SERVICE_IDENTIFICATION_PROPERTIES_MAP);

            DEFAULT_DOTNET_WEB_SERVICE_CONFIG = new AgentBackendDiscoveryConfig(DefaultBackendDiscoveryConfigs.dotNetWebServiceConfig);
            DEFAULT_DOTNET_WEB_SERVICE_CONFIG.init(DefaultBackendDiscoveryConfigs.DOTNET_WEBSERVICE_BACKEND_IDENTITY_OPTIONS, DOTNET_WEB_SERVICE_IDENTIFICATION_PROPERTIES_MAP);

            DEFAULT_JAVA_JMS_CONFIG = new AgentBackendDiscoveryConfig(DefaultBackendDiscoveryConfigs.jmsServiceConfig);
            // Java JMS gets the three-entry JMS map. The .NET JMS config below uses its own map,
            // which also carries Host.
            DEFAULT_JAVA_JMS_CONFIG.init(DefaultBackendDiscoveryConfigs.JAVA_JMS_BACKEND_IDENTITY_OPTIONS, JMS_IDENTIFICATION_PROPERTIES_MAP);


            DEFAULT_JAVA_AMAZON_SQS_CONFIG = new AgentBackendDiscoveryConfig(DefaultBackendDiscoveryConfigs.amazonSQSConfig);
            // SQS is initialized with its own reduced map rather than the JMS one.
            DEFAULT_JAVA_AMAZON_SQS_CONFIG.init(DefaultBackendDiscoveryConfigs.JAVA_AMAZON_SQS_BACKEND_IDENTITY_OPTIONS, AMAZON_SQS_IDENTIFICATION_PROPERTIES_MAP);

            DEFAULT_JAVA_AMAZON_S3_CONFIG = new AgentBackendDiscoveryConfig(DefaultBackendDiscoveryConfigs.amazonS3Config);
            // Parameterless init: S3 gets no identity options or property map here.
            DEFAULT_JAVA_AMAZON_S3_CONFIG.init();

            DEFAULT_JAVA_AMAZON_SNS_CONFIG = new AgentBackendDiscoveryConfig(DefaultBackendDiscoveryConfigs.amazonSNSConfig);
            // SNS, like S3, uses the parameterless init.
            DEFAULT_JAVA_AMAZON_SNS_CONFIG.init();

            DEFAULT_JAVA_MONGO_DB_CONFIG = new AgentBackendDiscoveryConfig(DefaultBackendDiscoveryConfigs.mongoConfig);
            // MongoDB also uses the parameterless init, so MONGODB_IDENTIFICATION_PROPERTIES_MAP
            // is not handed to it here.
            DEFAULT_JAVA_MONGO_DB_CONFIG.init();

            DEFAULT_DOTNET_HTTP_CONFIG = new AgentBackendDiscoveryConfig(DefaultBackendDiscoveryConfigs.dotnethttpConfig);
            // .NET HTTP has its own identity options but shares the Java HTTP property map.
            DEFAULT_DOTNET_HTTP_CONFIG.init(DefaultBackendDiscoveryConfigs.DOTNET_HTTP_BACKEND_IDENTITY_OPTIONS, HTTP_IDENTIFICATION_PROPERTIES_MAP);

            DEFAULT_DOTNET_JMS_CONFIG = new AgentBackendDiscoveryConfig(DefaultBackendDiscoveryConfigs.dotNetJMSConfig);
            DEFAULT_DOTNET_JMS_CONFIG.init(DefaultBackendDiscoveryConfigs.DOTNET_JMS_BACKEND_IDENTITY_OPTIONS, DOTNET_JMS_IDENTIFICATION_PROPERTIES_MAP);

            DEFAULT_DOTNET_WCF_CONFIG = new AgentBackendDiscoveryConfig(DefaultBackendDiscoveryConfigs.dotNetWCFServiceConfig);
            // WCF takes WCF_BACKEND_IDENTITY_OPTIONS together with the literal-keyed WCF map.
            DEFAULT_DOTNET_WCF_CONFIG.init(DefaultBackendDiscoveryConfigs.WCF_BACKEND_IDENTITY_OPTIONS, DOTNET_WCF_SERVICE_IDENTIFICATION_PROPERTIES_MAP);

            DEFAULT_DOTNET_REMOTING_CONFIG = new AgentBackendDiscoveryConfig(DefaultBackendDiscoveryConfigs.dotNetRemotingConfig);
            DEFAULT_DOTNET_REMOTING_CONFIG.init(DefaultBackendDiscoveryConfigs.DOTNET_REMOTING_BACKEND_IDENTITY_OPTIONS, DOTNET_REMOTING_IDENTIFICATION_PROPERTIES_MAP);

            DEFAULT_DOTNET_SERVICE_FABRIC_CONFIG = new AgentBackendDiscoveryConfig(DefaultBackendDiscoveryConfigs.dotNetServiceFabricConfig);
            // Service Fabric gets the three-entry map filled above.
            DEFAULT_DOTNET_SERVICE_FABRIC_CONFIG.init(DefaultBackendDiscoveryConfigs.DOTNET_SERVICE_FABRIC_BACKEND_IDENTITY_OPTIONS, DOTNET_SERVICE_FABRIC_IDENTIFICATION_PROPERTIES_MAP);

            DEFAULT_JAVA_MQ_CONFIG = new AgentBackendDiscoveryConfig(DefaultBackendDiscoveryConfigs.mqServiceConfig);
            DEFAULT_JAVA_MQ_CONFIG.init(DefaultBackendDiscoveryConfigs.JAVA_MQ_BACKEND_IDENTITY_OPTIONS, MQ_IDENTIFICATION_PROPERTIES_MAP);

            DEFAULT_JAVA_THRIFT_CONFIG = new AgentBackendDiscoveryConfig(DefaultBackendDiscoveryConfigs.thriftServiceConfig);
            // Thrift is initialized with THRIFT_IDENTIFICATION_PROPERTIES_MAP, which has no
            // entries.
            DEFAULT_JAVA_THRIFT_CONFIG.init(DefaultBackendDiscoveryConfigs.JAVA_THRIFT_BACKEND_IDENTITY_OPTIONS, THRIFT_IDENTIFICATION_PROPERTIES_MAP);

            DEFAULT_RABBITMQ_CONFIG = new AgentBackendDiscoveryConfig(DefaultBackendDiscoveryConfigs.rabbitMQConfig);
            // RabbitMQ uses the options constant named for Java together with the
            // lower-case-valued map.
            DEFAULT_RABBITMQ_CONFIG.init(DefaultBackendDiscoveryConfigs.JAVA_RABBITMQ_BACKEND_IDENTITY_OPTIONS, RABBITMQ_IDENTIFICATION_PROPERTIES_MAP);

            DEFAULT_WEBSOCKET_CONFIG = new AgentBackendDiscoveryConfig(DefaultBackendDiscoveryConfigs.webSocketConfig);
            // WebSocket is initialized with its single-entry "Endpoint" map.
            DEFAULT_WEBSOCKET_CONFIG.init(DefaultBackendDiscoveryConfigs.JAVA_WEBSOCKET_BACKEND_IDENTITY_OPTIONS, WEBSOCKET_IDENTIFICATION_PROPERTIES_MAP);

            DEFAULT_JAVA_COUCHBASE_CONFIG = new AgentBackendDiscoveryConfig(DefaultBackendDiscoveryConfigs.couchbaseServiceConfig);
            // Couchbase uses the parameterless init, like S3, SNS and MongoDB.
            DEFAULT_JAVA_COUCHBASE_CONFIG.init();

            // The lookup is filled in this local map and published only at the end. The field
            // therefore changes from empty to complete in one assignment, and only in read-only
            // form.
            ADMap<string, AgentBackendDiscoveryConfig> genericExitPointVsConfig1 = new ADHashMap<string, AgentBackendDiscoveryConfig>();
            // The helper supplies the fields of GenericExitPointTypes. Each field's string value
            // is treated as a generic exit-point type name.
            var genericExitPointTypeFields = GenericExitPointTypeUtils.getGenericExitPointTypeFields(typeof(GenericExitPointTypes));
            // The list of default configs is fetched once here and rescanned for every field,
            // rather than being fetched again inside the loop.
            var defaultDiscoveryConfigs = AgentBackendDiscoveryConfigHelper.getDefaultBackendDiscoveryConfig();
            foreach (var f in genericExitPointTypeFields)
            {
                // The try covers one field at a time, so a failure on one field is logged and the
                // loop carries on with the next.
                try
                {
                    // A null target is passed, as for reading a static field.
                    object value = com.alvirel.ee.agent.util.reflect.ReflectionUtility.getValueFromField(f, null);
                    // Fields whose value is not a string are skipped and produce no entry.
                    if (value != null && value is string)
                    {
                        string genericExitPointType = (string)value;

                        // Every default config is checked against the current type. If several
                        // configs share that subtype, each of them is passed to put under the same
                        // key.
                        foreach (BackendDiscoveryConfig backendDiscoveryConfig in defaultDiscoveryConfigs)
                        {

                            // The string Equals is case-sensitive and is called on the non-null
                            // field value, so a config whose subtype is null simply does not match
                            // and throws nothing.
                            if (genericExitPointType.Equals(backendDiscoveryConfig.getExitPointSubType()))
                            {
                                // Each match gets its own new wrapper, initialized with the
                                // parameterless init like the other configs that have no property
                                // map.
                                var adaBackendDiscoveryConfig = new AgentBackendDiscoveryConfig(backendDiscoveryConfig);
                                adaBackendDiscoveryConfig.init();
                                genericExitPointVsConfig1.put(genericExitPointType, adaBackendDiscoveryConfig);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // The catch also covers init and put, so a failure there is logged with this
                    // same field message. Any configs for that field not yet processed are then
                    // skipped.
                    logger.Warn($"Could not access field {f}");
                }
            }

         
            // From here on, readers go through the read-only wrapper around the local map built
            // above.
            genericExitPointVsConfig = CollectionHelper.unmodifiableMap(genericExitPointVsConfig1);

        }

        /// <summary>
        /// Each getter returns the shared instance built in the static constructor, not a copy, so
        /// all callers of one getter hold the same object.
        /// </summary>
        public static AgentBackendDiscoveryConfig getDEFAULT_JAVA_WEB_SERVICE_CONFIG()
        {
            return DEFAULT_JAVA_WEB_SERVICE_CONFIG;
        }

        public static AgentBackendDiscoveryConfig getDEFAULT_DOTNET_WEB_SERVICE_CONFIG()
        {
            return DEFAULT_DOTNET_WEB_SERVICE_CONFIG;
        }

        public static AgentBackendDiscoveryConfig getDEFAULT_DOTNET_JMS_CONFIG()
        {
            return DEFAULT_DOTNET_JMS_CONFIG;
        }

        /// <summary>
        /// Returns the .NET HTTP config, whose property map is the same object as the Java HTTP
        /// config's.
        /// </summary>
        public static AgentBackendDiscoveryConfig getDEFAULT_DOTNET_HTTP_CONFIG()
        {
            return DEFAULT_DOTNET_HTTP_CONFIG;
        }

        public static AgentBackendDiscoveryConfig getDEFAULT_DOTNET_WCF_CONFIG()
        {
            return DEFAULT_DOTNET_WCF_CONFIG;
        }

        public static AgentBackendDiscoveryConfig getDEFAULT_DOTNET_REMOTING_CONFIG()
        {
            return DEFAULT_DOTNET_REMOTING_CONFIG;
        }

        public static AgentBackendDiscoveryConfig getDEFAULT_DOTNET_SERVICE_FABRIC_CONFIG()
        {
            return DEFAULT_DOTNET_SERVICE_FABRIC_CONFIG;
        }

        /// <summary>
        /// Returns the ADO.NET config built with the literal-keyed map.
        /// </summary>
        public static AgentBackendDiscoveryConfig getDEFAULT_ADODOTNET_CONFIG()
        {
            return DEFAULT_ADODOTNET_CONFIG;
        }

        public static AgentBackendDiscoveryConfig getDEFAULT_JAVA_JDBC_CONFIG()
        {
            return DEFAULT_JAVA_JDBC_CONFIG;
        }

        public static AgentBackendDiscoveryConfig getDEFAULT_JAVA_HTTP_CONFIG()
        {
            return DEFAULT_JAVA_HTTP_CONFIG;
        }

        public static AgentBackendDiscoveryConfig getDEFAULT_JAVA_RMI_CONFIG()
        {
            return DEFAULT_JAVA_RMI_CONFIG;
        }

        public static AgentBackendDiscoveryConfig getDEFAULT_JAVA_THRIFT_CONFIG()
        {
            // Returns the Thrift config, which was initialized with an empty identification map.
            return DEFAULT_JAVA_THRIFT_CONFIG;
        }

        public static AgentBackendDiscoveryConfig getDEFAULT_JAVA_JMS_CONFIG()
        {
            return DEFAULT_JAVA_JMS_CONFIG;
        }

        public static AgentBackendDiscoveryConfig getDEFAULT_JAVA_AMAZON_SQS_CONFIG()
        {
            return DEFAULT_JAVA_AMAZON_SQS_CONFIG;
        }

        public static AgentBackendDiscoveryConfig getDEFAULT_JAVA_AMAZON_S3_CONFIG()
        {
            // Returns the S3 config, initialized without identity options or property map.
            return DEFAULT_JAVA_AMAZON_S3_CONFIG;
        }

        public static AgentBackendDiscoveryConfig getDEFAULT_JAVA_AMAZON_SNS_CONFIG()
        {
            // Returns the SNS config, initialized without identity options or property map.
            return DEFAULT_JAVA_AMAZON_SNS_CONFIG;
        }

        public static AgentBackendDiscoveryConfig getDEFAULT_JAVA_MQ_CONFIG()
        {
            return DEFAULT_JAVA_MQ_CONFIG;
        }

        public static AgentBackendDiscoveryConfig getDEFAULT_RABBITMQ_CONFIG()
        {
            // Returns the RabbitMQ config, whose map values are lower-case forms of the labels.
            return DEFAULT_RABBITMQ_CONFIG;
        }

        public static AgentBackendDiscoveryConfig getDEFAULT_WEBSOCKET_CONFIG()
        {
            return DEFAULT_WEBSOCKET_CONFIG;
        }

        public static AgentBackendDiscoveryConfig getGenericExitDefaultDiscoveryConfig(string genericExitPointType)
        {
            // The keys are the string values of GenericExitPointTypes fields that matched a
            // default config's exit-point subtype exactly, case included. For example, if a field
            // holds X and a default config reports subtype X, passing X returns the wrapper
            // created for it in the reflection loop.
            return genericExitPointVsConfig.get(genericExitPointType);
        }
    }
}
