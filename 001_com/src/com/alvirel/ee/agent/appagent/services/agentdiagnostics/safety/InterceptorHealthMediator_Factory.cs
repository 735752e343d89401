/*
 * Builds InterceptorHealthMediator instances from a BCI engine provider and a scheduler manager
 * provider. Each Get call asks both providers for a value. Unlike factories that take a members
 * injector, it runs no injection step after construction. The static create method only wraps the
 * constructor.
 */
namespace com.alvirel.ee.agent.appagent.services.agentdiagnostics.safety
{

	using global::System;
	using dagger.@internal;
	using IBCIEngineService = com.alvirel.ee.agent.appagent.services.bciengine.spi.IBCIEngineService;
	using IAgentSchedulerManager = com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager;
	using AlviRel.Common;


	public sealed class InterceptorHealthMediator_Factory : Factory<InterceptorHealthMediator>, IServiceProvider<InterceptorHealthMediator>
	{
	  private readonly IServiceProvider<IBCIEngineService> bciEngineProvider;

	  private readonly IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider;

	  public InterceptorHealthMediator_Factory(IServiceProvider<IBCIEngineService> bciEngineProvider, IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider)
	  {
		this.bciEngineProvider = bciEngineProvider;
		this.schedulerManagerProvider = schedulerManagerProvider;
	  }

	  public InterceptorHealthMediator Get()
	  {
		// Argument order matches the InterceptorHealthMediator constructor: engine first, then
		// scheduler manager.
		return new InterceptorHealthMediator(bciEngineProvider.Get(), schedulerManagerProvider.Get());
	  }

	  public static Factory<InterceptorHealthMediator> create(IServiceProvider<IBCIEngineService> bciEngineProvider, IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider)
	  {
		return new InterceptorHealthMediator_Factory(bciEngineProvider, schedulerManagerProvider);
	  }
	}

}
