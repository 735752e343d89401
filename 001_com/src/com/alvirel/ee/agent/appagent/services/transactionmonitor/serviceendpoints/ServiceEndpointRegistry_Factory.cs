/*
 * Creates ServiceEndpointRegistry objects for the dependency wiring from four providers: the
 * endpoint registrar, the config manager, the agent event channel and the scheduler manager. Each
 * Get resolves all four in that order and passes them directly to the registry constructor, with
 * no members-injection step. Its registrar dependency is the type that
 * ServiceEndPointADDRegistrar_Factory builds, so resolving a registry can pull in that factory's
 * own dependencies as well.
 */
using System;
using dagger;
using dagger.@internal;
using AlviRel.Common;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints
{
	public sealed class ServiceEndpointRegistry_Factory : Factory<ServiceEndpointRegistry>, IServiceProvider<ServiceEndpointRegistry>
	{
		/// <summary>
		/// The registrar is resolved first among the four, so any failure while building it
		/// surfaces before the other providers are called.
		/// </summary>
		private readonly AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints.ServiceEndPointADDRegistrar> addRegistrarProvider;
		private readonly AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.kernel.spi.IConfigManager> configManagerProvider;
		private readonly AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.kernel.AgentEventChannel> agentEventChannelProvider;
		private readonly AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager> schedulerManagerProvider;
		public ServiceEndpointRegistry_Factory(AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints.ServiceEndPointADDRegistrar> addRegistrarProvider, AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.kernel.spi.IConfigManager> configManagerProvider, AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.kernel.AgentEventChannel> agentEventChannelProvider, AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager> schedulerManagerProvider)
		{
			this.addRegistrarProvider = addRegistrarProvider;
			this.configManagerProvider = configManagerProvider;
			this.agentEventChannelProvider = agentEventChannelProvider;
			this.schedulerManagerProvider = schedulerManagerProvider;
		}

		public ServiceEndpointRegistry Get()
		{
			// All four provider calls finish, left to right, before the constructor runs. A new
			// registry is built on each call, so any sharing depends on the providers or on the
			// wiring code that calls this.
			return new ServiceEndpointRegistry(addRegistrarProvider.Get(), configManagerProvider.Get(), agentEventChannelProvider.Get(), schedulerManagerProvider.Get());
		}

		/// <summary>
		/// Static wrapper over the constructor that returns the factory typed as its Factory
		/// interface.
		/// </summary>
		public static Factory<ServiceEndpointRegistry> create(AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints.ServiceEndPointADDRegistrar> addRegistrarProvider, AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.kernel.spi.IConfigManager> configManagerProvider, AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.kernel.AgentEventChannel> agentEventChannelProvider, AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager> schedulerManagerProvider)
		{
			return new ServiceEndpointRegistry_Factory(addRegistrarProvider, configManagerProvider, agentEventChannelProvider, schedulerManagerProvider);
		}
	}
}
