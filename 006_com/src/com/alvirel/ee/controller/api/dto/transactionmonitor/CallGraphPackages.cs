/*
 * Builds a fixed table of package-prefix descriptor strings, each made of three comma-separated
 * key=value pairs: a prefix, a readable description and a system flag. Each public static readonly
 * field below is filled by one of the two createConfigString overloads when the class is first
 * initialized. The key names and the separator come from the constants at the top. The class only
 * produces these strings and does no parsing or prefix matching itself.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor
{
    using StringBuilder = System.Text.StringBuilder;

    /// <summary>
    /// Holds only constants and static members, so there is no instance state to manage.
    /// </summary>
    internal class CallGraphPackages
    {
        /// <summary>
        /// The key names are const and so fixed at compile time, which makes them safe to use while
        /// the static readonly fields below run their initializers in declaration order.
        /// </summary>
        public const string NAME = "name";
        public const string DESCRIPTION = "description";
        public const string SYSTEM = "system";
        public const string TRUE = "true";
        /// <summary>
        /// Placed between the three pairs. name and desc are appended unescaped, and none of the
        /// values in this class contains a comma.
        /// </summary>
        public const string SEPARATOR = ",";

        /// <summary>
        /// Entries built with the two-argument overload carry system=true; for example,
        /// createConfigString("org", d) yields name=org,description=&lt;d&gt;,system=true.
        /// </summary>
        public static readonly string JAVA_CORE_PACKAGE_PREFIX = createConfigString("java", "Core Java Libraries");
        public static readonly string JAVA_EXTENSION_PACKAGE_PREFIX = createConfigString("javax", "Java Extension/J2EE Libraries");
        public static readonly string COM_SUN_IMPLEMENTATION_CLASSES_PREFIX = createConfigString("com.sun", "Sun Reference Implementations/JDK Core Classes");
        public static readonly string SUN_IMPLEMENTATION_CLASSES_PREFIX = createConfigString("sun", "Sun Reference Implementations/JDK Core Classes");
        public static readonly string ORG_EXTENSION_PACKAGE_PREFIX = createConfigString("org", "Common Open Source Libraries like Apache's");
        public static readonly string BEA_SERVER_PACKAGE_PREFIX = createConfigString("com.bea", "BEA Core Classes");
        public static readonly string WEBLOGIC_SERVER_PACKAGE_PREFIX = createConfigString("com.weblogic", "Weblogic Server Core Classes");
        public static readonly string WEBLOGIC_SERVER_PACKAGE_PREFIX_2 = createConfigString("weblogic", "Weblogic Server Core Classes");
        public static readonly string IBM_PACKAGE_PREFIX = createConfigString("com.ibm", "IBM Core Classes including Websphere App Server");
        public static readonly string MYSQL_PACKAGE_PREFIX = createConfigString("com.mysql", "MYSQL Driver Implementation Classes");
        public static readonly string ORACLE_PACKAGE_PREFIX = createConfigString("com.oracle", "Oracle Core Classes");
        public static readonly string ORACLE_PACKAGE_PREFIX_2 = createConfigString("oracle", "Oracle Core Classes");
        public static readonly string MICROSOFT_JDBC_PACKAGE_PREFIX = createConfigString("com.microsoft.sqlserver", "MS SQL Server Driver Implementation Classes");
        public static readonly string OPENSYMPHONY_PACKAGE_PREFIX = createConfigString("com.opensymphony", "Opensymphony J2EE Components");
        public static readonly string TOPLINK_PACKAGE_PREFIX = createConfigString("persistence.antlr", "Toplink JPA Classes");
        public static readonly string SOURCE_FORGE_PROJECTS_PREFIX = createConfigString("net.sf", "Source Forge Project Classes");
        public static readonly string JROCKIT_CORE_PACKAGE_PREFIX = createConfigString("jrockit", "JRockit JVM implementation classes");
        public static readonly string KODO_JPA_PACKAGE_PREFIX = createConfigString("kodo", "Kodo JPA / JDO implementation classes");
        public static readonly string POINTBASE_PACKAGE_PREFIX = createConfigString("com.pointbase", "Pointbase Driver implementation classes");
        public static readonly string INFORMIX_CLASSES = createConfigString("com.informix", "Informix implementation Classes");
        public static readonly string SYBASE_JDBC2_CLASSES = createConfigString("com.sybase.jdbc2", "Sybase JDBC2 implementation Classes");
        public static readonly string SYBASE_JDBC3_CLASSES = createConfigString("com.sybase.jdbc3", "Sybase JDBC3 implementation Classes");
        public static readonly string SYBASE_JDBC4_CLASSES = createConfigString("com.sybase.jdbc4", "Sybase JDBC4 implementation Classes");
        /// <summary>
        /// From here on the three-argument overload is passed false, so these entries end in
        /// system=false. Several are longer prefixes that begin with a shorter prefix listed above
        /// as system=true, such as com.sun.jersey under com.sun or org.apache.kafka under org.
        /// </summary>
        public static readonly string JERSEY_PACKAGE_PREFIX = createConfigString("com.sun.jersey", "Jersey REST framework implementation classes", false);
        public static readonly string CASSANDRA_PACKAGE_PREFIX = createConfigString("org.apache.cassandra", "Apache Cassandra implementation classes", false);
        public static readonly string KAFKA_PACKAGE_PREFIX = createConfigString("org.apache.kafka", "Apache Kafka Classes", false);
        public static readonly string APACHE_HTTP_PACKAGE_PREFIX = createConfigString("org.apache.http", "Apache Http Classes", false);
        public static readonly string NING_ASYNC_HTTP_CLIENT_PACKAGE_PREFIX = createConfigString("org.asynchttpclient", "Ning Async Http Client Classes", false);
        public static readonly string OPEN_EJB = createConfigString("org.apache.openejb", "Apache OpenEJB Classes", false);
        public static readonly string APACHE_CAMEL_EXAMPLES = createConfigString("org.apache.camel.example", "Apache Camel example classes", false);
        public static readonly string APACHE_CAMEL_SEDA_INTERNALS = createConfigString("org.apache.camel.component.seda", "Apache Camel Seda internals", false);
        public static readonly string MULE_ESB_INTERNALS = createConfigString("org.mule.processor", "Mule ESB classes", false);
        public static readonly string JBOSS_ESB_INTERNALS = createConfigString("org.jboss.soa.esb.client", "JBoss ESB classes", false);
        public static readonly string SPRING_INTEGRATION_INTERNALS = createConfigString("org.springframework.integration", "Spring Integration classes", false);
        public static readonly string MONGO_CONNECTION_INTERNALS = createConfigString("com.mongodb.connection", "MongoDB wire protocol", false);
        public static readonly string WMQ_PACKAGE_PREFIX = createConfigString("com.ibm.mq", "IBM MQ Classes", false);
        public static readonly string ActiveMQ_PACKAGE_PREFIX = createConfigString("org.apache.activemq", "ActiveMQ Classes", false);
        public static readonly string IBM_BPM_PACKAGE_PREFIX = createConfigString("com.ibm.bpm", "IBM-BPM related Classes", false);
        public static readonly string IBM_BPE_PACKAGE_PREFIX = createConfigString("com.ibm.bpe", "IBM-BPM related Classes", false);
        public static readonly string IBM_WS_PACKAGE_PREFIX = createConfigString("com.ibm.ws", "IBM-BPM related Classes", false);


        /// <summary>
        /// Shorthand that marks the entry as a system package by forwarding true as isSystem.
        /// </summary>
        public static string createConfigString(string name, string desc)
        {
            return createConfigString(name, desc, true);
        }

        /// <summary>
        /// Assembles name=&lt;name&gt;,description=&lt;desc&gt;,system=&lt;flag&gt; in that fixed
        /// key order. A null name or desc is appended by StringBuilder as nothing, which leaves
        /// that value empty.
        /// </summary>
        public static string createConfigString(string name, string desc, bool isSystem)
        {
            // bool.ToString() yields True or False, so ToLowerInvariant is what produces the
            // lowercase true/false form that matches the TRUE constant.
            return new StringBuilder().Append(NAME).Append("=").Append(name).Append(SEPARATOR).Append(DESCRIPTION).Append("=").Append(desc).Append(SEPARATOR).Append(SYSTEM).Append("=").Append(isSystem.ToString().ToLowerInvariant()).ToString();
        }
    }
}
