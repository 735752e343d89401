/*
 * Supplies DevModeConfig instances for dependency injection. Each Get call asks the config manager
 * provider for its value and constructs a new DevModeConfig with it. It then returns what the
 * members injector gives back after processing that instance. The static create method only wraps
 * both providers in a new factory.
 */
using AlviRel.Common;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	public sealed class DevModeConfig_Factory : dagger.@internal.Factory<DevModeConfig>, IServiceProvider<DevModeConfig>
	{
		private readonly dagger.MembersInjector<DevModeConfig> devModeConfigMembersInjector;
		private readonly IServiceProvider<kernel.spi.IConfigManager> configManagerProvider;

		public DevModeConfig_Factory(dagger.MembersInjector<DevModeConfig> devModeConfigMembersInjector, IServiceProvider<kernel.spi.IConfigManager> configManagerProvider)
		{
			this.devModeConfigMembersInjector = devModeConfigMembersInjector;
			this.configManagerProvider = configManagerProvider;
		}

		public DevModeConfig Get()
		{
			// Construction happens before member injection, so the injector always receives a
			// fully constructed object.
			return dagger.@internal.MembersInjectors.injectMembers<DevModeConfig>(devModeConfigMembersInjector, new DevModeConfig(configManagerProvider.Get()));
		}

		public static dagger.@internal.Factory<DevModeConfig> create(dagger.MembersInjector<DevModeConfig> devModeConfigMembersInjector, IServiceProvider<kernel.spi.IConfigManager> configManagerProvider)
		{
			return new DevModeConfig_Factory(devModeConfigMembersInjector, configManagerProvider);
		}
	}

}
