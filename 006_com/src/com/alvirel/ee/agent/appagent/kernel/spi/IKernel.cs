/*
 * Core kernel contract: install and log directories, lifecycle and config managers,
 * instrumentation and start.
 */
using System;
namespace com.alvirel.ee.agent.appagent.kernel.spi
{


	public interface IKernel
	{
	  String getInstallDir();
	  String getLogsDir();
	  ILifeCycleManager getLifeCycleManager();
	  IConfigManager getConfigManager();
	  void start();
	  AlviRel.Utils.Wrappers.Instrumentation getInstrumentation();
	}

}
