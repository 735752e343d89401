using System;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor
{
	using GenericEntryPointType = com.alvirel.ee.util.csspecific.annotations.GenericEntryPointType;

	/// <summary>
	/// String identifiers of entrypoint types as defined in the core that "pair up" with their closest enum match
	/// from TransactionEntryPointType and for which the agent will have an EntryPointDelegate defined.
	/// 
	/// So each field here represents an entrypoint that the agent can detect and handle, and is not just a leaked string
	/// from the controller without any agent support. TransactionEntryPointTypeString lists all entrypoints that
	/// the agent can process, and then this set is limited to certain types based on the agent configuration as
	/// determined by the controller and applied via TransactionEntryPointTypeHelper. There is a window wherein the agent
	/// will detect an entrypoint not relevant to its current configuration before the configuration has time to sync
	/// and prevent this.
	/// 
	/// All 'generic' string fields are also defined in the relevant frameworks classes, eg, TransactionExitPointTypeString.
	/// </summary>
	internal class TransactionEntryPointTypeString
	{

		/// <summary>
		/// Each field's string value is used as its map key at startup, and the attribute supplies
		/// its flags. All of these fields are legacy types, so setting one of them as a
		/// ServiceEndpointMatchConfig string also sets the obsolete enum.
		/// </summary>
		[GenericEntryPointType(isLegacyType = true, agentTypes = "javaAgent", supportedVersion = "3.7.0.0")]
		public static readonly string BINARY_REMOTING = "BINARY_REMOTING";
		[GenericEntryPointType(isLegacyType = true, agentTypes = "javaAgent", supportedVersion = "3.7.0.0")]
		public static readonly string SERVLET = "SERVLET";
		[GenericEntryPointType(isLegacyType = true, agentTypes = "javaAgent", supportedVersion = "3.7.0.0")]
		public static readonly string STRUTS_ACTION = "STRUTS_ACTION";
		/// <summary>
		/// Auto discovery is turned off for this type, as it is for EJB, POJO, DOTNET_REMOTING and
		/// POCO.
		/// </summary>
		[GenericEntryPointType(isLegacyType = true, isAutoDiscoveryEnabled = false, agentTypes = "javaAgent", supportedVersion = "3.7.0.0")]
		public static readonly string SPRING_BEAN = "SPRING_BEAN";
		[GenericEntryPointType(isLegacyType = true, isAutoDiscoveryEnabled = false, agentTypes = "javaAgent", supportedVersion = "3.7.0.0")]
		public static readonly string EJB = "EJB";
		[GenericEntryPointType(isLegacyType = true, isAutoDiscoveryEnabled = false, agentTypes = "javaAgent", supportedVersion = "3.7.0.0")]
		public static readonly string POJO = "POJO";
		[GenericEntryPointType(isLegacyType = true, agentTypes = "javaAgent", supportedVersion = "3.7.0.0")]
		public static readonly string JMS = "JMS";
		[GenericEntryPointType(isLegacyType = true, agentTypes = "javaAgent", supportedVersion = "3.7.0.0")]
		public static readonly string WEB_SERVICE = "WEB_SERVICE";
		[GenericEntryPointType(isLegacyType = true, agentTypes = "dotNetAgent", supportedVersion = "3.7.0.0")]
		public static readonly string ASP_DOTNET = "ASP_DOTNET";
		[GenericEntryPointType(isLegacyType = true, isAutoDiscoveryEnabled = false, agentTypes = "dotNetAgent", supportedVersion = "3.7.0.0")]
		public static readonly string DOTNET_REMOTING = "DOTNET_REMOTING";
		[GenericEntryPointType(isLegacyType = true, agentTypes = "dotNetAgent", supportedVersion = "3.7.0.0")]
		public static readonly string ASP_DOTNET_WEB_SERVICE = "ASP_DOTNET_WEB_SERVICE";
		[GenericEntryPointType(isLegacyType = true, agentTypes = "dotNetAgent", supportedVersion = "3.7.0.0")]
		public static readonly string WCF = "WCF";
		[GenericEntryPointType(isLegacyType = true, agentTypes = "dotNetAgent", supportedVersion = "3.7.0.0")]
		public static readonly string DOTNET_JMS = "DOTNET_JMS";
		[GenericEntryPointType(isLegacyType = true, isAutoDiscoveryEnabled = false, agentTypes = "dotNetAgent", supportedVersion = "3.7.0.0")]
		public static readonly string POCO = "POCO";
		[GenericEntryPointType(isLegacyType = true, agentTypes = "phpAgent", supportedVersion = "3.7.0.0")]
		public static readonly string PHP_WEB = "PHP_WEB";
		[GenericEntryPointType(isLegacyType = true, agentTypes = "phpAgent", supportedVersion = "3.7.0.0")]
		public static readonly string PHP_MVC = "PHP_MVC";
		[GenericEntryPointType(isLegacyType = true, agentTypes = "phpAgent", supportedVersion = "3.7.0.0")]
		public static readonly string PHP_DRUPAL = "PHP_DRUPAL";
		[GenericEntryPointType(isLegacyType = true, agentTypes = "phpAgent", supportedVersion = "3.7.0.0")]
		public static readonly string PHP_WORDPRESS = "PHP_WORDPRESS";
		[GenericEntryPointType(isLegacyType = true, agentTypes = "phpAgent", supportedVersion = "3.7.0.0")]
		public static readonly string PHP_CLI = "PHP_CLI";
		[GenericEntryPointType(isLegacyType = true, agentTypes = "phpAgent", supportedVersion = "3.7.0.0")]
		public static readonly string PHP_WEB_SERVICE = "PHP_WEB_SERVICE";
		[GenericEntryPointType(isLegacyType = true, agentTypes = "nodeJsAgent", supportedVersion = "3.7.0.0")]
		public static readonly string NODEJS_WEB = "NODEJS_WEB";
		/// <summary>
		/// NATIVE is tied to oldNativeAgent, while WEB below uses nativeAgent.
		/// </summary>
		[GenericEntryPointType(isLegacyType = true, agentTypes = "oldNativeAgent", supportedVersion = "3.7.0.0")]
		public static readonly string NATIVE = "NATIVE";
		[GenericEntryPointType(isLegacyType = true, agentTypes = "nativeAgent", supportedVersion = "3.7.0.0")]
		public static readonly string WEB = "WEB";
		[GenericEntryPointType(isLegacyType = true, agentTypes = "pythonAgent", supportedVersion = "3.7.0.0")]
		public static readonly string PYTHON_WEB = "PYTHON_WEB";
		[GenericEntryPointType(isLegacyType = true, agentTypes = "rubyAgent", supportedVersion = "3.7.0.0")]
		public static readonly string RUBY_WEB = "RUBY_WEB";
		[GenericEntryPointType(isLegacyType = true, agentTypes = "rubyAgent", supportedVersion = "3.7.0.0")]
		public static readonly string RUBY_RAILS = "RUBY_RAILS";

		public TransactionEntryPointTypeString()
		{
		}
	}
}
