/*
 * Constructs DisablingHeaderGenerator instances from a configuration channel and a config manager.
 * The factory keeps only the two providers and resolves neither until Get, which calls both and
 * builds a fresh generator each time. The static create method returns the factory itself, typed
 * as the dagger Factory interface.
 */
using System;
using com.alvirel.ee.agent.appagent.kernel.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall
{
	public sealed class DisablingHeaderGenerator_Factory : dagger.@internal.Factory<DisablingHeaderGenerator>, AlviRel.Common.IServiceProvider<DisablingHeaderGenerator>
	{
		private readonly AlviRel.Common.IServiceProvider<IConfigurationChannel> configurationChannelProvider;
		private readonly AlviRel.Common.IServiceProvider<IConfigManager> configManagerProvider;

		public DisablingHeaderGenerator_Factory(AlviRel.Common.IServiceProvider<IConfigurationChannel> configurationChannelProvider, AlviRel.Common.IServiceProvider<IConfigManager> configManagerProvider)
		{
			this.configurationChannelProvider = configurationChannelProvider;
			this.configManagerProvider = configManagerProvider;
		}

		public DisablingHeaderGenerator Get()
		{
		  // Arguments follow the generator's constructor order: configuration channel first, then
		  // config manager.
		  return new DisablingHeaderGenerator(configurationChannelProvider.Get(), configManagerProvider.Get());
		}

		public static dagger.@internal.Factory<DisablingHeaderGenerator> create(AlviRel.Common.IServiceProvider<IConfigurationChannel> configurationChannelProvider, AlviRel.Common.IServiceProvider<IConfigManager> configManagerProvider)
		{
		  return new DisablingHeaderGenerator_Factory(configurationChannelProvider, configManagerProvider);
		}
	}
}
