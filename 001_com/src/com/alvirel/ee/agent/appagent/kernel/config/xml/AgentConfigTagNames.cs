/*
 * Constant element and attribute names for the agent configuration XML, shared so parsing code
 * matches one spelling per tag. The root app-agent-configuration element holds
 * configuration-properties with property entries and an agent-services list of agent-service
 * elements, the same shape as the default document built in AgentDotNetConfigXML.
 */
using AlviRel.Log;

namespace com.alvirel.ee.agent.appagent.kernel.config.xml
{
	/// <summary>
	/// Helps while parsing config.xml.
	/// Used for various agent types or across agents.
	/// </summary>
	public class AgentConfigTagNames
	{
		public const string APP_AGENT_CONFIGURATION = "app-agent-configuration";
		/// <summary>
		/// Support && keep the XML format backwards compatible
		/// </summary>
		public const string CONFIGURATION = "configuration";

		public const string CONFIGURATION_PROPERTIES = "configuration-properties";
		public const string SERVICE_CONFIGURATION_PROPERTIES = "service-configuration-properties";
		public const string PROPERTY = "property";
		public const string AGENT_SERVICES = "agent-services";

		/// <summary>
		/// Children and attributes of one agent-service entry, such as its name, enabled flag and
		/// dependency lists.
		/// </summary>
		public const string AGENT_SERVICE = "agent-service";
		public const string NAME = "name";
		public const string ENABLED = "enabled";
		public const string MINIMUM_JAVA_VERSION = "minimum-java-version";
		public const string SERVICE_DEPENDENCIES = "service-dependencies";
		public const string OPTIONAL_SERVICE_DEPENDENCIES = "optional-service-dependencies";
		public const string IMPLEMENTATION_CLASS_NAME = "implementation-class-name";

		public const string SPI_CLASSPATH = "spi-classpath";
		public const string SERVICE_CLASSPATH = "service-classpath";
		public const string TYPE = "type";
		public const string KERNEL_PROPS = "kernel-properties";
		public const string CONTROLLER_CONNECTION_IDENTIFIER = "connection-identifier";
	}
}
