/*
 * Factory that assembles an ExitCallRegistry from four dependencies: an event handler, the agent
 * event channel, the config manager and the BT overflow counter. Only providers are held, so
 * nothing is created when the factory is built. Each Get call resolves all four providers and
 * constructs a new registry, and create simply returns a new factory over the same providers.
 */
using com.alvirel.ee.agent.appagent.kernel.controller.events;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall
{
	public sealed class ExitCallRegistry_Factory : dagger.@internal.Factory<ExitCallRegistry>, AlviRel.Common.IServiceProvider<ExitCallRegistry>
	{
		private readonly AlviRel.Common.IServiceProvider<EventHandler> eventHandlerProvider;
		private readonly AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.kernel.AgentEventChannel> agentEventChannelProvider;
		private readonly AlviRel.Common.IServiceProvider<IConfigManager> configManagerProvider;
		private readonly AlviRel.Common.IServiceProvider<BTOverflowCounter> btOverflowCounterProvider;

		/// <summary>
		/// Only stores the providers; none of them is called until Get, so creating the factory has
		/// no effect on the objects they supply.
		/// </summary>
		public ExitCallRegistry_Factory(AlviRel.Common.IServiceProvider<EventHandler> eventHandlerProvider, AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.kernel.AgentEventChannel> agentEventChannelProvider, AlviRel.Common.IServiceProvider<IConfigManager> configManagerProvider, AlviRel.Common.IServiceProvider<BTOverflowCounter> btOverflowCounterProvider)
		{
			this.eventHandlerProvider = eventHandlerProvider;
			this.agentEventChannelProvider = agentEventChannelProvider;
			this.configManagerProvider = configManagerProvider;
			this.btOverflowCounterProvider = btOverflowCounterProvider;
		}

		public ExitCallRegistry Get()
		{
		  // The providers are called in parameter order and their results passed by position, so
		  // reordering the registry's constructor parameters requires this call to change to
		  // match.
		  return new ExitCallRegistry(eventHandlerProvider.Get(), agentEventChannelProvider.Get(), configManagerProvider.Get(), btOverflowCounterProvider.Get());
		}

		public static dagger.@internal.Factory<ExitCallRegistry> create(AlviRel.Common.IServiceProvider<EventHandler> eventHandlerProvider, AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.kernel.AgentEventChannel> agentEventChannelProvider, AlviRel.Common.IServiceProvider<IConfigManager> configManagerProvider, AlviRel.Common.IServiceProvider<BTOverflowCounter> btOverflowCounterProvider)
		{
		  return new ExitCallRegistry_Factory(eventHandlerProvider, agentEventChannelProvider, configManagerProvider, btOverflowCounterProvider);
		}
	}
}
