using System;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.agent.appagent.kernel.spi
{

	/// <summary>
	/// This interface defines the context the services run in.
	/// 
	/// This is where each service can find common resources such as, ConfigManager, MetricRecorder or any other external services
	/// it needs to have access to.
	/// </summary>
	public interface IServiceContext
	{
	  /// <summary>
	  /// Find a service by its type. Note: A service is only eligible for pickup if its enabled and is dependencies are configured.
	  /// That is, a disabled service or a service whose dependecy is not currently satisfied will not be returned. Use
	  /// <seealso cref="IKernel"/> or the <seealso cref="ILifeCycleManager"/>
	  /// to discover those types of services.
	  /// </summary>
	  /// <param name="serviceIntfClass">  The service type to find </param>
	  /// <returns> The service </returns>
	  Service getService(Type serviceIntfClass);

	  /// <summary>
	  /// Get the install directory for the agent
	  /// Note: this is different than to the home directory
	  /// </summary>
	  String getInstallDir();

	  /// <summary>
	  /// Returns the interface to schedule jobs in the agent.
	  /// </summary>
	  /// <returns> The scheduler for this agent </returns>
	  IAgentScheduledExecutorService getAgentScheduler();

	  /// <summary>
	  /// Get other components from the agent kernel (what you should be calling is functionality in the kernel or service .. or pass it
	  /// around)
	  /// </summary>
	  /// <returns> </returns>
	  IKernel getKernel();

	  /// <summary>
	  /// getAgentRuntimeDir and getNodeDirName mirror the accessors on IAgentKernel. Note that
	  /// getInstallDir above returns a different directory from the home directory.
	  /// </summary>
	  String getAgentRuntimeDir();

	  String getNodeDirName();

	}
}
