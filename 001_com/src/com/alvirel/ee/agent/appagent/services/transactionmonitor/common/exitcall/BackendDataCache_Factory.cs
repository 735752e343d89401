/*
 * Factory that builds a new BackendDataCache on every Get call, resolving the IConfigManager from
 * the stored provider only at that moment. The static create method just wraps that provider in a
 * new factory typed as the dagger Factory interface.
 */
using System;
using com.alvirel.ee.agent.appagent.kernel.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall
{
	public sealed class BackendDataCache_Factory : dagger.@internal.Factory<BackendDataCache>, AlviRel.Common.IServiceProvider<BackendDataCache>
	{
		private readonly AlviRel.Common.IServiceProvider<IConfigManager> configManagerProvider;

		public BackendDataCache_Factory(AlviRel.Common.IServiceProvider<IConfigManager> configManagerProvider)
		{
			this.configManagerProvider = configManagerProvider;
		}

		public BackendDataCache Get()
		{
		  return new BackendDataCache(configManagerProvider.Get());
		}

		public static dagger.@internal.Factory<BackendDataCache> create(AlviRel.Common.IServiceProvider<IConfigManager> configManagerProvider)
		{
		  return new BackendDataCache_Factory(configManagerProvider);
		}
	}
}
