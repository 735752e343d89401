/*
 * Supplies TraceContextConfiguration for dependency injection, building a new one on each Get from
 * the current config manager and bridge. Because the constructor registers the new object as a
 * property listener, every Get call registers one more object with the config manager.
 */
using AlviRel.Common;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.tracing
{

	public sealed class TraceContextConfiguration_Factory : dagger.@internal.Factory<TraceContextConfiguration>, IServiceProvider<TraceContextConfiguration>
	{
		private readonly IServiceProvider<kernel.spi.IConfigManager> configManagerProvider;
		private readonly IServiceProvider<OtelBridge> otelBridgeProvider;

		public TraceContextConfiguration_Factory(IServiceProvider<kernel.spi.IConfigManager> configManagerProvider, IServiceProvider<OtelBridge> otelBridgeProvider)
		{
			this.configManagerProvider = configManagerProvider;
			this.otelBridgeProvider = otelBridgeProvider;
		}

		public TraceContextConfiguration Get()
		{
			// The config manager is requested before the bridge, matching the constructor's
			// parameter order.
			return new TraceContextConfiguration(configManagerProvider.Get(), otelBridgeProvider.Get());
		}

		public static dagger.@internal.Factory<TraceContextConfiguration> create(IServiceProvider<kernel.spi.IConfigManager> configManagerProvider, IServiceProvider<OtelBridge> otelBridgeProvider)
		{
			return new TraceContextConfiguration_Factory(configManagerProvider, otelBridgeProvider);
		}
	}

}
