/*
 * Extends IKernel with setters for instrumentation, agent arguments and the logs directory. It
 * also adds get and set pairs for the node directory name and for the inline IAgentCommunicator.
 */
using System;
using AlviRel.Utils.Wrappers;

namespace com.alvirel.ee.agent.appagent.kernel.spi
{
	public interface IAgentKernel : IKernel
	{
	  void setInstrumentation(bg inst);
	  void setAgentArgs(String agentArgs);
	  void setLogsDir(String logsDir);

	  String getAgentRuntimeDir();

	  String getNodeDirName();

	  void setNodeDirName(String nodeName);

	  com.alvirel.apm.appagent.api.debug.IAgentCommunicator getInlineAgentCommunicator();

	  void setInlineAgentCommunicator(com.alvirel.apm.appagent.api.debug.IAgentCommunicator inlineAgentCommunicator);
	}
}
