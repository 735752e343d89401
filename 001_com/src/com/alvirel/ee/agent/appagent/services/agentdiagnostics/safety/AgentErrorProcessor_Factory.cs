/*
 * Builds AgentErrorProcessor instances for a dagger-style injection graph. The constructor stores
 * one members injector and four providers. Each Get call asks every provider for a value, passes
 * the values to the AgentErrorProcessor constructor, then hands the new object to the members
 * injector so member injection runs after construction. The static create method only wraps the
 * constructor and returns the Factory interface type.
 */
namespace com.alvirel.ee.agent.appagent.services.agentdiagnostics.safety
{

	using global::System;
	using DaggerIMembersInjector = dagger.MembersInjector<AgentErrorProcessor>;
	using dagger.@internal;
	using IConfigManager = com.alvirel.ee.agent.appagent.kernel.spi.IConfigManager;
	using ADDRegistrationChannel = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.add.ADDRegistrationChannel;
	using ErrorProcessor = com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.ErrorProcessor;
	using IAgentSchedulerManager = com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager;
	using AlviRel.Common;
	using MembersInjectors = dagger.@internal.MembersInjectors;


	/// <summary>
	/// Implements both Factory and IServiceProvider, so the same object can be used wherever either
	/// kind of provider is expected.
	/// </summary>
	public sealed class AgentErrorProcessor_Factory : Factory<AgentErrorProcessor>, IServiceProvider<AgentErrorProcessor>
	{
	  /// <summary>
	  /// Applied to each instance after construction, to fill members that the constructor does not
	  /// take.
	  /// </summary>
	  private readonly DaggerIMembersInjector agentErrorProcessorMembersInjector;

	  private readonly IServiceProvider<IConfigManager> configManagerProvider;

	  private readonly IServiceProvider<ErrorProcessor> errorProcessorProvider;

	  private readonly IServiceProvider<IAgentSchedulerManager> schedulerProvider;

	  private readonly IServiceProvider<ADDRegistrationChannel> registrationChannelProvider;

	  public AgentErrorProcessor_Factory(DaggerIMembersInjector agentErrorProcessorMembersInjector, IServiceProvider<IConfigManager> configManagerProvider, IServiceProvider<ErrorProcessor> errorProcessorProvider, IServiceProvider<IAgentSchedulerManager> schedulerProvider, IServiceProvider<ADDRegistrationChannel> registrationChannelProvider)
	  {
		this.agentErrorProcessorMembersInjector = agentErrorProcessorMembersInjector;
		this.configManagerProvider = configManagerProvider;
		this.errorProcessorProvider = errorProcessorProvider;
		this.schedulerProvider = schedulerProvider;
		this.registrationChannelProvider = registrationChannelProvider;
	  }

	  public AgentErrorProcessor Get()
	  {
		// The providers are queried in constructor-argument order on every call, so whether
		// instances share dependencies depends on the providers and not on this factory. Injection
		// must follow construction because injectMembers needs the built object.
		return MembersInjectors.injectMembers(agentErrorProcessorMembersInjector, new AgentErrorProcessor(configManagerProvider.Get(), errorProcessorProvider.Get(), schedulerProvider.Get(), registrationChannelProvider.Get()));
	  }

	  /// <summary>
	  /// Equivalent to calling the constructor, with no validation of the arguments.
	  /// </summary>
	  public static Factory<AgentErrorProcessor> create(DaggerIMembersInjector agentErrorProcessorMembersInjector, IServiceProvider<IConfigManager> configManagerProvider, IServiceProvider<ErrorProcessor> errorProcessorProvider, IServiceProvider<IAgentSchedulerManager> schedulerProvider, IServiceProvider<ADDRegistrationChannel> registrationChannelProvider)
	  {
		return new AgentErrorProcessor_Factory(agentErrorProcessorMembersInjector, configManagerProvider, errorProcessorProvider, schedulerProvider, registrationChannelProvider);
	  }
	}

}
