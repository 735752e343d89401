/*
 * Supplies DisablingHeaderReader instances for dependency injection, building a new one on every
 * Get call from what the configuration channel and config manager providers return at that moment.
 * No member injection step follows construction, and create only wraps the two providers in a new
 * factory.
 */
using AlviRel.Common;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	public sealed class DisablingHeaderReader_Factory: dagger.@internal.Factory<DisablingHeaderReader>, IServiceProvider<DisablingHeaderReader>
	{
		private readonly IServiceProvider<kernel.spi.IConfigurationChannel> configChannelProvider;
		private readonly IServiceProvider<kernel.spi.IConfigManager> configManagerProvider;

		public DisablingHeaderReader_Factory(IServiceProvider<kernel.spi.IConfigurationChannel> configChannelProvider, IServiceProvider<kernel.spi.IConfigManager> configManagerProvider)
		{
			this.configChannelProvider = configChannelProvider;
			this.configManagerProvider = configManagerProvider;
		}

		public DisablingHeaderReader Get()
		{
			// The channel provider is asked before the config manager provider, matching the
			// constructor's argument order.
			return new DisablingHeaderReader(configChannelProvider.Get(), configManagerProvider.Get());
		}

		public static dagger.@internal.Factory<DisablingHeaderReader> create(IServiceProvider<kernel.spi.IConfigurationChannel> configChannelProvider, IServiceProvider<kernel.spi.IConfigManager> configManagerProvider)
		{
			return new DisablingHeaderReader_Factory(configChannelProvider, configManagerProvider);
		}
	}

}
