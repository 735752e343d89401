using System;
using com.alvirel.ee.agent.appagent.kernel.spi.data;

namespace com.alvirel.ee.agent.appagent.kernel.spi
{

	/// <summary>
	/// <pre>
	/// This interface defines basic services provided to the {@link IServiceContext context} and services provided back from the context to the services. The context <b>provides</b> these services to the service.
	/// When implementing a service you can get to the service context through the parent class <seealso cref="AbstractService"/>. However in terms of this interface the context will be provided at runtime by the kernel. This method is not intended to be called for config methods, but rather for communication with the context prior to config and for inter-dependencies between services. You only need to implement this class if the service you are writing wants access to the service context.
	/// A service should adhere to the following lifecycle methods in order for the kernel to know how to implmente it in our ISVC.
	/// Implementations of services should have a no arg constructor.
	/// 
	/// 1. SetServiceContext - Every service is given its context to know what it can call internally. For example if your service needs to make REST calls it is better to use the rest service context and call into that.instead of implementing your own rest client.
	/// 2. configure to implement configuration for the service do whatever initialization is required in this stage (creating instances is better in the next phase).
	/// 3. start during this phase the service must be able to start without any exceptions/errors. In addition it must start all future tasks that are required to run to provide the required functionality.
	/// 4. allServicesStarted - The service must enable any internal extra features (extensions) at this stage after all services have already started. The reason is that some services might rely on other services to be started to enable any extended features.
	/// 4. stop The service must disable itself and stop all background work it has been doing.
	/// 5. hotDisable - The service will be disabled on the fly. It will be a half in half out state, the host program will continute to run. The service should know to stop all running tasks
	/// 6. hotEnable - The service will be re-enabled. It will take a second to trip off to full operating mode.
	/// </pre>
	/// </summary>
	public interface Service
	{
	  /// <summary>
	  /// Return the name of the service </summary>
	  String getName();

	  /// <summary>
	  /// Set the service context that this service runs within </summary>
	  /// <param name="serviceContext">  The service context </param>
	  void setServiceContext(IServiceContext serviceContext);

	  /// <summary>
	  /// Configure the service (Some part of the code will pass in the configuration information) </summary>
	  /// <param name="serviceConfig">  The configuration information of this service </param>
	  void configure(com.alvirel.ee.agent.appagent.kernel.spi.data.IServiceConfig serviceConfig);

	  /// <summary>
	  /// Start the service </summary>
	  void start();

	  /// <summary>
	  /// Call order is setServiceContext, configure, start, allServicesStarted, then stop.
	  /// hotDisable and hotEnable toggle a service that has already started. This is the first
	  /// point at which a service may rely on other services running, so features that need them
	  /// belong here and not in start.
	  /// </summary>
	  void allServicesStarted();

	  /// <summary>
	  /// Stop the service </summary>
	  void stop();

	  /// <summary>
	  /// Disable the service </summary>
	  void hotDisable();

	  /// <summary>
	  /// Re-enable a disabled service </summary>
	  void hotEnable();
	}
}
