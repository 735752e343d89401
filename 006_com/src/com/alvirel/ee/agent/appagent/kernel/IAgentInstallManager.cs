/*
 * Query and setup contract for an installed agent. It covers a nullable agent type, directory
 * paths, node name state, version, a registration failure flag and a logger reset.
 */
using System;

namespace com.alvirel.ee.agent.appagent.kernel
{


	public interface IAgentInstallManager
	{
	  /// <summary>
	  /// Returns the type of the agent.
	  /// </summary>
	  System.Nullable<com.alvirel.ee.controller.api.constants.AgentType> getAgentType();

	  String getNodeDirName();

	  String getAgentRuntimeDir();

	  String getInstallDir();

	  String getConfDirectory();

	  String getBaseConfDirectory();

	  bool isNodeNameSet();

	  void setNodeName(String nodeName);

	  void resetLoggerToLog4jLogger();

	  String getVersion();

	  bool isUnableToRegister();
	}
}
