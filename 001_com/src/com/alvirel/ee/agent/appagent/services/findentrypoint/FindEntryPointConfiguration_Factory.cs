/*
 * Builds FindEntryPointConfiguration objects for the dependency-injection container from three
 * providers that are stored at construction. Each Get call asks every provider for its current
 * value and constructs a new configuration, so this class caches nothing, and whether the
 * dependencies are shared is up to the providers. The static create method only wraps the
 * constructor.
 */
using System;
using AlviRel.Log;
using AlviRel.Common;
using AlviRel.Common.Translation;
using AlviRel.Utils;
using AlviRel.Utils.Wrappers;

using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.configuration.spi;

namespace com.alvirel.ee.agent.appagent.services.findentrypoint
{
	public sealed class FindEntryPointConfiguration_Factory : dagger.@internal.Factory<FindEntryPointConfiguration>, IServiceProvider<FindEntryPointConfiguration>
	{
		private readonly IServiceProvider<IConfigManager> configManagerProvider;
		private readonly IServiceProvider<IAgentSchedulerManager> agentSchedulerManagerProvider;
		private readonly IServiceProvider<FindEntryPointScheduler> findEntryPointSchedulerProvider;

		public FindEntryPointConfiguration_Factory(IServiceProvider<IConfigManager> configManagerProvider, IServiceProvider<IAgentSchedulerManager> agentSchedulerManagerProvider, IServiceProvider<FindEntryPointScheduler> findEntryPointSchedulerProvider)
		{
			this.configManagerProvider = configManagerProvider;
			this.agentSchedulerManagerProvider = agentSchedulerManagerProvider;
			this.findEntryPointSchedulerProvider = findEntryPointSchedulerProvider;
		}

		public FindEntryPointConfiguration Get()
		{
			// Values are fetched in constructor order: config manager, scheduler manager, then the
			// FindEntryPointScheduler. Each new configuration registers itself as a config
			// listener, so every Get call adds one more listener.
			return new FindEntryPointConfiguration(configManagerProvider.Get(), agentSchedulerManagerProvider.Get(), findEntryPointSchedulerProvider.Get());
		}

		public static dagger.@internal.Factory<FindEntryPointConfiguration> create(IServiceProvider<IConfigManager> configManagerProvider, IServiceProvider<IAgentSchedulerManager> agentSchedulerManagerProvider, IServiceProvider<FindEntryPointScheduler> findEntryPointSchedulerProvider)
		{
			return new FindEntryPointConfiguration_Factory(configManagerProvider, agentSchedulerManagerProvider, findEntryPointSchedulerProvider);
		}
	}

}
