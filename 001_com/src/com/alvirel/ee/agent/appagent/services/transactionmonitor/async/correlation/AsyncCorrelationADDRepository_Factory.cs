/*
 * Builds AsyncCorrelationADDRepository instances from five injected providers. The constructor
 * stores one provider per repository dependency, and Get resolves all five and passes them to the
 * repository constructor. Nothing is cached here, so each Get call yields a new repository, and
 * whether its dependencies are shared depends on the providers passed in.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.async.correlation
{
	using IConfigManager = com.alvirel.ee.agent.appagent.kernel.spi.IConfigManager;
	using EventHandler = com.alvirel.ee.agent.appagent.kernel.controller.events.EventHandler;
	using IConfigurationChannel = com.alvirel.ee.agent.appagent.kernel.spi.IConfigurationChannel;
	using ADDRegistrationChannel = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.add.ADDRegistrationChannel;
	using IAgentSchedulerManager = com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager;
	using dagger.@internal;

	/// <summary>
	/// Implements both the Factory interface and the service-provider interface, so the same object
	/// can be handed to code that expects either.
	/// </summary>
	public sealed class AsyncCorrelationADDRepository_Factory : Factory<AsyncCorrelationADDRepository>, AlviRel.Common.IServiceProvider<AsyncCorrelationADDRepository>
	{
		/// <summary>
		/// The five provider fields are set once in the constructor and only read in Get; none is
		/// checked for null, so a null provider fails only when Get calls it.
		/// </summary>
		private readonly AlviRel.Common.IServiceProvider<IConfigManager> configManagerProvider;
		private readonly AlviRel.Common.IServiceProvider<IAgentSchedulerManager> agentSchedulerManagerProvider;
		private readonly AlviRel.Common.IServiceProvider<EventHandler> eventHandlerProvider;
		private readonly AlviRel.Common.IServiceProvider<IConfigurationChannel> configChannelProvider;
		private readonly AlviRel.Common.IServiceProvider<ADDRegistrationChannel> addRegistrationChannelProvider;

		public AsyncCorrelationADDRepository_Factory(AlviRel.Common.IServiceProvider<IConfigManager> configManagerProvider, AlviRel.Common.IServiceProvider<IAgentSchedulerManager> agentSchedulerManagerProvider, AlviRel.Common.IServiceProvider<EventHandler> eventHandlerProvider, AlviRel.Common.IServiceProvider<IConfigurationChannel> configChannelProvider, AlviRel.Common.IServiceProvider<ADDRegistrationChannel> addRegistrationChannelProvider)
		{
			this.configManagerProvider = configManagerProvider;
			this.agentSchedulerManagerProvider = agentSchedulerManagerProvider;
			this.eventHandlerProvider = eventHandlerProvider;
			this.configChannelProvider = configChannelProvider;
			this.addRegistrationChannelProvider = addRegistrationChannelProvider;
		}

		/// <summary>
		/// Calls each provider's Get in argument order (config manager, scheduler manager, event
		/// handler, config channel, ADD registration channel); this order must match the repository
		/// constructor's parameter list.
		/// </summary>
		public AsyncCorrelationADDRepository Get()
		{
			return new AsyncCorrelationADDRepository(configManagerProvider.Get(), agentSchedulerManagerProvider.Get(), eventHandlerProvider.Get(), configChannelProvider.Get(), addRegistrationChannelProvider.Get());
		}

		/// <summary>
		/// Static entry point that returns the factory typed as Factory, so callers depend on the
		/// interface rather than on this class.
		/// </summary>
		public static Factory<AsyncCorrelationADDRepository> create(AlviRel.Common.IServiceProvider<IConfigManager> configManagerProvider, AlviRel.Common.IServiceProvider<IAgentSchedulerManager> agentSchedulerManagerProvider, AlviRel.Common.IServiceProvider<EventHandler> eventHandlerProvider, AlviRel.Common.IServiceProvider<IConfigurationChannel> configChannelProvider, AlviRel.Common.IServiceProvider<ADDRegistrationChannel> addRegistrationChannelProvider)
		{
			return new AsyncCorrelationADDRepository_Factory(configManagerProvider, agentSchedulerManagerProvider, eventHandlerProvider, configChannelProvider, addRegistrationChannelProvider);
		}
	}

}
