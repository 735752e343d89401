/*
 * Supplies BoundedOverflowErrorConfig instances for dependency injection. The factory keeps only a
 * provider of IConfigManager, and each Get call builds a new config from whatever manager that
 * provider returns at that moment, so no config instance is shared between calls.
 */
using AlviRel.Common;
using com.alvirel.ee.agent.appagent.kernel.spi;
using dagger.@internal;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{
	public sealed class BoundedOverflowErrorConfig_Factory : Factory<BoundedOverflowErrorConfig>, IServiceProvider<BoundedOverflowErrorConfig>
    {
		private readonly IServiceProvider<IConfigManager> configManagerProvider;

		public BoundedOverflowErrorConfig_Factory(IServiceProvider<IConfigManager> configManagerProvider)
		{
			this.configManagerProvider = configManagerProvider;
		}

		public BoundedOverflowErrorConfig Get()
		{
			// The config manager is fetched here rather than in the constructor, so a provider
			// that changes its answer affects later configs.
			return new BoundedOverflowErrorConfig(configManagerProvider.Get());
		}

		/// <summary>
		/// Static entry point that returns a fresh factory around the same provider; it does no
		/// caching.
		/// </summary>
		public static Factory<BoundedOverflowErrorConfig> create(IServiceProvider<IConfigManager> configManagerProvider)
		{
			return new BoundedOverflowErrorConfig_Factory(configManagerProvider);
		}
	}
}
