/*
 * Builds CustomExitPointDefinitionManager instances for the dagger-style injection setup. The
 * factory holds a provider of the bytecode-instrumentation engine service and reads from it only
 * when Get is called.
 */
using System;

using AlviRel.Common;

using dagger.@internal;


using com.alvirel.ee.agent.appagent.services.bciengine.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.exitpoint
{
	public sealed class CustomExitPointDefinitionManager_Factory : Factory<CustomExitPointDefinitionManager>, IServiceProvider<CustomExitPointDefinitionManager>
	{

		private readonly IServiceProvider<IBCIEngineService> bciEngineProvider;

		public CustomExitPointDefinitionManager_Factory(IServiceProvider<IBCIEngineService> bciEngineProvider)
		{
			this.bciEngineProvider = bciEngineProvider;
		}

		public CustomExitPointDefinitionManager Get()
		{
			// Every Get call asks the provider for the engine again and constructs a new manager,
			// so this factory caches nothing.
			return new CustomExitPointDefinitionManager(bciEngineProvider.Get());
		}

		public static Factory<CustomExitPointDefinitionManager> create(IServiceProvider<IBCIEngineService> bciEngineProvider)
		{
			return new CustomExitPointDefinitionManager_Factory(bciEngineProvider);
		}

	}

}
