/*
 * Builds ServiceEndPointADDRegistrar objects for dagger-style dependency wiring. The factory holds
 * a members injector and one provider for each constructor argument. Each Get asks every provider
 * for its value, constructs the registrar, and then hands it to the injector to fill its
 * injectable members before returning it. The static create method only wraps the constructor, so
 * wiring code can obtain the factory through its Factory interface.
 */
using System;
using dagger;
using dagger.@internal;
using AlviRel.Common;
using com.alvirel.ee.agent.appagent.kernel.controller.events;
using com.alvirel.ee.agent.configuration.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.add;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints
{
	public sealed class ServiceEndPointADDRegistrar_Factory : Factory<ServiceEndPointADDRegistrar>, IServiceProvider<ServiceEndPointADDRegistrar>
	{
		/// <summary>
		/// Runs only after construction, so members it injects are not yet set while the
		/// registrar's constructor executes.
		/// </summary>
		private readonly MembersInjector<ServiceEndPointADDRegistrar> serviceEndPointADDRegistrarMembersInjector;
		private readonly IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.add.ADDRegistrationChannel> registrationChannelProvider;
		private readonly IServiceProvider<com.alvirel.ee.agent.appagent.kernel.controller.events.EventGenerationServiceFactory> egsProvider;
		private readonly IServiceProvider<com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager> schedulerManagerProvider;
		public ServiceEndPointADDRegistrar_Factory(MembersInjector<ServiceEndPointADDRegistrar> serviceEndPointADDRegistrarMembersInjector, IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.add.ADDRegistrationChannel> registrationChannelProvider, IServiceProvider<com.alvirel.ee.agent.appagent.kernel.controller.events.EventGenerationServiceFactory> egsProvider, IServiceProvider<com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager> schedulerManagerProvider)
		{
			this.serviceEndPointADDRegistrarMembersInjector = serviceEndPointADDRegistrarMembersInjector;
			this.registrationChannelProvider = registrationChannelProvider;
			this.egsProvider = egsProvider;
			this.schedulerManagerProvider = schedulerManagerProvider;
		}

		public ServiceEndPointADDRegistrar Get()
		{
			// Evaluation runs left to right. The channel, event service factory and scheduler
			// manager providers are called first, then the constructor, then member injection. An
			// exception from any provider therefore stops the call before a registrar exists, and
			// each successful call constructs a new registrar.
			return MembersInjectors.injectMembers(serviceEndPointADDRegistrarMembersInjector, new ServiceEndPointADDRegistrar(registrationChannelProvider.Get(), egsProvider.Get(), schedulerManagerProvider.Get()));
		}

		/// <summary>
		/// Static entry point that adds nothing beyond the constructor and returns the new factory
		/// typed as its Factory interface.
		/// </summary>
		public static Factory<ServiceEndPointADDRegistrar> create(MembersInjector<ServiceEndPointADDRegistrar> serviceEndPointADDRegistrarMembersInjector, IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.add.ADDRegistrationChannel> registrationChannelProvider, IServiceProvider<com.alvirel.ee.agent.appagent.kernel.controller.events.EventGenerationServiceFactory> egsProvider, IServiceProvider<com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager> schedulerManagerProvider)
		{
			return new ServiceEndPointADDRegistrar_Factory(serviceEndPointADDRegistrarMembersInjector, registrationChannelProvider, egsProvider, schedulerManagerProvider);
		}
	}
}
