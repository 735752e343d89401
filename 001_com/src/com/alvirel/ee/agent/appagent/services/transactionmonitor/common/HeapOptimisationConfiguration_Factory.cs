/*
 * Supplies HeapOptimisationConfiguration instances for dependency injection. Each Get call takes
 * the config manager from its provider and passes it to the constructor. It then hands the new
 * object to the members injector and returns that call's result. The static create method only
 * wraps both collaborators in a new factory, so nothing is built until Get runs.
 */
using AlviRel.Common;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    public sealed class HeapOptimisationConfiguration_Factory : dagger.@internal.Factory<HeapOptimisationConfiguration>, IServiceProvider<HeapOptimisationConfiguration>
	{
		/// <summary>
		/// Applied after construction on every Get, so fields it fills are not yet set while the
		/// constructor runs.
		/// </summary>
		private readonly dagger.MembersInjector<HeapOptimisationConfiguration> heapOptimisationConfigurationMembersInjector;
		private readonly IServiceProvider<kernel.spi.IConfigManager> configManagerProvider;

		public HeapOptimisationConfiguration_Factory(dagger.MembersInjector<HeapOptimisationConfiguration> heapOptimisationConfigurationMembersInjector, IServiceProvider<kernel.spi.IConfigManager> configManagerProvider)
		{
			this.heapOptimisationConfigurationMembersInjector = heapOptimisationConfigurationMembersInjector;
			this.configManagerProvider = configManagerProvider;
		}

		public HeapOptimisationConfiguration Get()
		{
			return dagger.@internal.MembersInjectors.injectMembers<HeapOptimisationConfiguration>(heapOptimisationConfigurationMembersInjector, new HeapOptimisationConfiguration(configManagerProvider.Get()));
		}

		public static dagger.@internal.Factory<HeapOptimisationConfiguration> create(dagger.MembersInjector<HeapOptimisationConfiguration> heapOptimisationConfigurationMembersInjector, IServiceProvider<kernel.spi.IConfigManager> configManagerProvider)
		{
			return new HeapOptimisationConfiguration_Factory(heapOptimisationConfigurationMembersInjector, configManagerProvider);
		}
	}

}
