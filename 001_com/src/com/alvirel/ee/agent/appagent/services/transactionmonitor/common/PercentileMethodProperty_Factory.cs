/*
 * Supplies PercentileMethodProperty for dependency injection, constructing a new one on each Get
 * call from the config manager the provider returns then. The create method only wraps that
 * provider, so no config manager is requested until Get runs.
 */
using AlviRel.Common;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{

	public sealed class PercentileMethodProperty_Factory : dagger.@internal.Factory<PercentileMethodProperty>, IServiceProvider<PercentileMethodProperty>
	{
		private readonly IServiceProvider<kernel.spi.IConfigManager> configManagerProvider;

		public PercentileMethodProperty_Factory(IServiceProvider<kernel.spi.IConfigManager> configManagerProvider)
		{
			this.configManagerProvider = configManagerProvider;
		}

		public PercentileMethodProperty Get()
		{
			return new PercentileMethodProperty(configManagerProvider.Get());
		}

		public static dagger.@internal.Factory<PercentileMethodProperty> create(IServiceProvider<kernel.spi.IConfigManager> configManagerProvider)
		{
			return new PercentileMethodProperty_Factory(configManagerProvider);
		}
	}

}
