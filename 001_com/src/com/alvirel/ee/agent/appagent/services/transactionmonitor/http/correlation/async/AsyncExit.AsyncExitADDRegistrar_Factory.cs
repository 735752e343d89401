/*
 * Builds AsyncExitADDRegistrar instances for the dagger-style injection setup. It holds a members
 * injector and three service providers, and on each Get it pulls a registration channel, an event
 * generation service factory and a scheduler manager from those providers. It then constructs a
 * new registrar from them and runs the members injector over it.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.correlation.async
{
	using ADDRegistrationChannel = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.add.ADDRegistrationChannel;
	using EventGenerationServiceFactory = com.alvirel.ee.agent.appagent.kernel.controller.events.EventGenerationServiceFactory;
	using IAgentSchedulerManager = com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager;
	using global::dagger.@internal;
	using MembersInjectors = global::dagger.@internal.MembersInjectors;
	using global::dagger;
	using global::AlviRel.Common;

	public sealed class AsyncExitADDRegistrar_Factory : Factory<AsyncExitADDRegistrar>, IServiceProvider<AsyncExitADDRegistrar>
	{

		  private readonly MembersInjector<AsyncExitADDRegistrar> asyncExitADDRegistrarMembersInjector;
		  private readonly IServiceProvider<ADDRegistrationChannel> registrationChannelProvider;
		  private readonly IServiceProvider<EventGenerationServiceFactory> egsProvider;
		  private readonly IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider;

		  public AsyncExitADDRegistrar_Factory(MembersInjector<AsyncExitADDRegistrar> asyncExitADDRegistrarMembersInjector, IServiceProvider<ADDRegistrationChannel> registrationChannelProvider, IServiceProvider<EventGenerationServiceFactory> egsProvider, IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider)
		  {
				this.asyncExitADDRegistrarMembersInjector = asyncExitADDRegistrarMembersInjector;
				this.registrationChannelProvider = registrationChannelProvider;
				this.egsProvider = egsProvider;
				this.schedulerManagerProvider = schedulerManagerProvider;
		  }

		  /// <summary>
		  /// Each call resolves all three providers again and builds a new registrar, so the
		  /// factory caches nothing; the value returned is whatever injectMembers returns for the
		  /// new instance.
		  /// </summary>
		  public AsyncExitADDRegistrar Get()
		  {
			return MembersInjectors.injectMembers(asyncExitADDRegistrarMembersInjector, new AsyncExitADDRegistrar(registrationChannelProvider.Get(), egsProvider.Get(), schedulerManagerProvider.Get()));
		  }

		  /// <summary>
		  /// Only wraps the four arguments in a new factory; no provider is called until Get.
		  /// </summary>
		  public static Factory<AsyncExitADDRegistrar> create(MembersInjector<AsyncExitADDRegistrar> asyncExitADDRegistrarMembersInjector, IServiceProvider<ADDRegistrationChannel> registrationChannelProvider, IServiceProvider<EventGenerationServiceFactory> egsProvider, IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider)
		  {
			return new AsyncExitADDRegistrar_Factory(asyncExitADDRegistrarMembersInjector, registrationChannelProvider, egsProvider, schedulerManagerProvider);
		  }
	}
}
