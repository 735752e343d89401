/*
 * Supplies ToggleNodePropertyHandler for dependency injection, constructing a new handler on each
 * Get call from the config manager its provider returns at that moment. The create method only
 * wraps the provider, so nothing is requested before the first Get.
 */
using AlviRel.Common;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{

	public sealed class ToggleNodePropertyHandler_Factory : dagger.@internal.Factory<ToggleNodePropertyHandler>, IServiceProvider<ToggleNodePropertyHandler>
	{
		private readonly IServiceProvider<kernel.spi.IConfigManager> configManagerProvider;

		public ToggleNodePropertyHandler_Factory(IServiceProvider<kernel.spi.IConfigManager> configManagerProvider)
		{
			this.configManagerProvider = configManagerProvider;
		}

		public ToggleNodePropertyHandler Get()
		{
			return new ToggleNodePropertyHandler(configManagerProvider.Get());
		}

		public static dagger.@internal.Factory<ToggleNodePropertyHandler> create(IServiceProvider<kernel.spi.IConfigManager> configManagerProvider)
		{
			return new ToggleNodePropertyHandler_Factory(configManagerProvider);
		}
	}

}
