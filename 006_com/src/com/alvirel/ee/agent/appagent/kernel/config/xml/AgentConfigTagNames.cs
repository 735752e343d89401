/*
 * Holds the element and attribute names of the agent configuration XML as shared string constants,
 * so parsing code refers to these names instead of repeating literals; the repository imports this
 * class under the alias BT.
 */
namespace com.alvirel.ee.agent.appagent.kernel.config.xml
{

	public class AgentConfigTagNames
	{

        public static readonly string APP_AGENT_CONFIGURATION = "app-agent-configuration";

		public static readonly string CONFIGURATION = "configuration";
		public static readonly string CONFIGURATION_PROPERTIES = "configuration-properties";
		public static readonly string SERVICE_CONFIGURATION_PROPERTIES = "service-configuration-properties";
		public static readonly string PROPERTY = "property";
		public static readonly string AGENT_SERVICES = "agent-services";
		public static readonly string AGENT_SERVICE = "agent-service";
		public static readonly string NAME = "name";
		public static readonly string ENABLED = "enabled";
		public static readonly string MINIMUM_JAVA_VERSION = "minimum-java-version";
		public static readonly string SERVICE_DEPENDENCIES = "service-dependencies";
		public static readonly string OPTIONAL_SERVICE_DEPENDENCIES = "optional-service-dependencies";
		public static readonly string IMPLEMENTATION_CLASS_NAME = "implementation-class-name";
		public static readonly string SPI_CLASSPATH = "spi-classpath";
		public static readonly string SERVICE_CLASSPATH = "service-classpath";
		public static readonly string TYPE = "type";
        /// <summary>
        /// Unlike the other values, this one is a mixed-case identifier rather than a hyphenated
        /// lowercase tag name.
        /// </summary>
        public static readonly string KERNEL_PROPS = "ADKernelProperties";
	}

}
