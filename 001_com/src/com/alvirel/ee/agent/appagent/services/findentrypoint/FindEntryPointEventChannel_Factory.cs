/*
 * Supplies FindEntryPointEventChannel objects to the dependency-injection container. It keeps the
 * config manager provider passed to its constructor, and each Get call fetches a config manager
 * from it and builds a new channel, so repeated calls return distinct objects. create is a static
 * shortcut that returns a new factory around the same provider.
 */
using System;
using AlviRel.Log;
using AlviRel.Common;
using AlviRel.Common.Translation;
using AlviRel.Utils;
using AlviRel.Utils.Wrappers;

using com.alvirel.ee.agent.appagent.kernel.spi;

namespace com.alvirel.ee.agent.appagent.services.findentrypoint
{
	public sealed class FindEntryPointEventChannel_Factory : dagger.@internal.Factory<FindEntryPointEventChannel>, IServiceProvider<FindEntryPointEventChannel>
	{
		private readonly IServiceProvider<IConfigManager> configManagerProvider;

		public FindEntryPointEventChannel_Factory(IServiceProvider<IConfigManager> configManagerProvider)
		{
			this.configManagerProvider = configManagerProvider;
		}

		public FindEntryPointEventChannel Get()
		{
			return new FindEntryPointEventChannel(configManagerProvider.Get());
		}

		public static dagger.@internal.Factory<FindEntryPointEventChannel> create(IServiceProvider<IConfigManager> configManagerProvider)
		{
			return new FindEntryPointEventChannel_Factory(configManagerProvider);
		}
	}

}
