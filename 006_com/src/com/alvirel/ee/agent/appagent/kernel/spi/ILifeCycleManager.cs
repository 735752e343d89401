using System;
using com.alvirel.apm.appagent.api;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.kernel.spi
{
	
	/// <summary>
	/// <pre>
	/// Lifecycle manager for the ISVC. This knows about the state of ISVC, the services and the dependencies between services. It is responsible for starting, stopping services based on their dependencies. If a service is not ready to start the manager will retry starting these as well as report proper errors.
	/// This manager also reports internal stats in the MBean server. Maintainer's can register components to be keepign track of by using APIs in the MBeanServerDelegate that are exposed through the service context of the components.
	/// See documentation for {@link IService}.
	/// The LifecycleManager operates as follows:
	/// <b>Phases in the lifecycle of a service</b>
	/// 1. Construction The service should have a no arg constructor.
	/// 2. SetServiceContext Sets the service context of the service. Service context is the way to get all core components of  the Kernel, the service can interact with.
	/// 3. Configure The service is handed its configuration properties and is fully expected to be able to hold on to these till the start comes. This gives the service the opportunity to do any other work that is at this stage..
	/// 4. allServicesStarted A part for the core service manager to notify all components it is safe to enable ourselves now. This is for any components that depend on the state of ALL other services started and configured.
	/// </pre>
	/// </summary>
	public interface ILifeCycleManager
	{
	  /// <summary>
	  /// Running and stopped services are reported through separate calls.
	  /// </summary>
	  ADMap<String, Service> getRunningServices();
	  IEventHandler getEventHandler();
	  IMetricAndEventReporter getMetricAndEventPublisher();
	  /// <summary>
	  /// stopService targets a single service by name, while stopAllServices stops all of them.
	  /// </summary>
	  /// <summary>
	  /// Hot disable and enable switch services off and on without a stop, matching
	  /// Service.hotDisable and Service.hotEnable.
	  /// </summary>
	  void hotDisableServices();
	  void hotEnableServices();

	  IEndUserMonitoringDelegate getEndUserMonitoringDelegate();

	  /// <summary>
	  /// Pair each registration with deregisterEnableDisableListeners for the same observer.
	  /// </summary>
	  void registerEnableDisableListeners(Observer newObserver);
	  void deregisterEnableDisableListeners(Observer observer);
	}
}
