using System;
using com.alvirel.util.org.apache.log4j;

namespace com.alvirel.ee.agent.appagent.services.agentdiagnostics.spi
{

	public interface IAgentErrorHandler
	{
	  /// <summary>
	  /// safeIsHandleErrorAlreadyCalled reports whether this method has already run.
	  /// </summary>
	  void safeHandleError(Object message, Exception t, @do level);

	  /// <summary>
	  /// to check if we had already called safeHandleError </summary>
	  /// <returns> safeHandleError flag </returns>
	  bool safeIsHandleErrorAlreadyCalled();
	}
}
