using System;
using AlviRel.Utils.Wrappers;

namespace com.alvirel.ee.agent.appagent.kernel.spi
{
	/// <summary>
	/// Adds setters for values that IKernel only exposes through getters, such as the
	/// instrumentation and logs directory.
	/// </summary>
	public interface IAgentKernel : IKernel
	{
	  String getAgentRuntimeDir();

	  String getNodeDirName();

	  void setInlineAgentCommunicator(com.alvirel.apm.appagent.api.debug.IAgentCommunicator inlineAgentCommunicator);
	}
}
