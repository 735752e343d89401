/*
 * Creates an IgnoreNestedExceptionMessageConfig around the configuration manager obtained from its
 * one stored provider. The provider is asked again on every Get call, and a new config object is
 * returned each time. create only wraps the constructor, so a null provider surfaces only when Get
 * runs.
 */
using com.alvirel.ee.agent.appagent.kernel.spi;
using dagger.@internal;
using AlviRel.Common;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{
	public sealed class IgnoreNestedExceptionMessageConfig_Factory : Factory<IgnoreNestedExceptionMessageConfig>, IServiceProvider<IgnoreNestedExceptionMessageConfig>
	{
		private readonly IServiceProvider<IConfigManager> configManagerProvider;

		public IgnoreNestedExceptionMessageConfig_Factory(IServiceProvider<IConfigManager> configManagerProvider)
		{
			this.configManagerProvider = configManagerProvider;
		}

		public IgnoreNestedExceptionMessageConfig Get()
		{
			return new IgnoreNestedExceptionMessageConfig(configManagerProvider.Get());
		}

		public static Factory<IgnoreNestedExceptionMessageConfig> create(IServiceProvider<IConfigManager> configManagerProvider)
		{
			return new IgnoreNestedExceptionMessageConfig_Factory(configManagerProvider);
		}
	}
}
