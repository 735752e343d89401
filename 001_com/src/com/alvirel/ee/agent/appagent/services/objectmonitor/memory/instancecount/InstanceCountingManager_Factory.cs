/*
 * Builds InstanceCountingManager objects for the dependency-injection container from four
 * providers stored at construction: scheduler manager, object registry, instance counter factory
 * and manager helper. Each Get asks every provider for a value in that order and constructs a new
 * manager, so this class caches nothing and any sharing of dependencies is up to the providers.
 */
using System;
using AlviRel.Log;
using AlviRel.Common;
using AlviRel.Common.Translation;
using AlviRel.Utils;
using AlviRel.Utils.Wrappers;

using com.alvirel.ee.agent.configuration.spi;

namespace com.alvirel.ee.agent.appagent.services.objectmonitor.memory.instancecount
{
	public sealed class InstanceCountingManager_Factory : dagger.@internal.Factory<InstanceCountingManager>, IServiceProvider<InstanceCountingManager>
	{
		private readonly IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider;
		private readonly IServiceProvider<ObjectRegistry> objRegistryProvider;
		private readonly IServiceProvider<InstanceCounterFactory> instanceCounterFactoryProvider;
		private readonly IServiceProvider<InstanceCountingManagerHelper> instanceCountingManagerHelperProvider;

		public InstanceCountingManager_Factory(IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider,IServiceProvider<ObjectRegistry> objRegistryProvider,IServiceProvider<InstanceCounterFactory> instanceCounterFactoryProvider,IServiceProvider<InstanceCountingManagerHelper> instanceCountingManagerHelperProvider)
		{
			this.schedulerManagerProvider = schedulerManagerProvider;
			this.objRegistryProvider = objRegistryProvider;
			this.instanceCounterFactoryProvider = instanceCounterFactoryProvider;
			this.instanceCountingManagerHelperProvider = instanceCountingManagerHelperProvider;
		}

		public InstanceCountingManager Get()
		{
			// The new manager starts with initialized false and no event service; counting begins
			// only after its public initialize, or a later enable, succeeds.
			return new InstanceCountingManager(schedulerManagerProvider.Get(), objRegistryProvider.Get(),instanceCounterFactoryProvider.Get(), instanceCountingManagerHelperProvider.Get());
		}

		/// <summary>
		/// Only wraps the constructor and takes the same four providers in the same order.
		/// </summary>
		public static dagger.@internal.Factory<InstanceCountingManager> create(IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider,IServiceProvider<ObjectRegistry> objRegistryProvider,IServiceProvider<InstanceCounterFactory> instanceCounterFactoryProvider,IServiceProvider<InstanceCountingManagerHelper> instanceCountingManagerHelperProvider)
		{
			return new InstanceCountingManager_Factory(schedulerManagerProvider, objRegistryProvider,instanceCounterFactoryProvider,instanceCountingManagerHelperProvider);
		}
	}

}
