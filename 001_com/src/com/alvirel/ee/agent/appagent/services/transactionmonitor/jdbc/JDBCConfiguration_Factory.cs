/*
 * Builds JDBCConfiguration instances for dependency injection from two providers, one for the
 * config manager and one for the CPM limiter registry. Each Get call resolves both providers,
 * config manager first, and hands the results to a new JDBCConfiguration. The factory keeps no
 * instance of its own, so scoping depends on whatever wraps it.
 */
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using AlviRel.Common;
using dagger.@internal;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc
{
	public sealed class JDBCConfiguration_Factory : Factory<JDBCConfiguration>, IServiceProvider<JDBCConfiguration>
	{
		private readonly IServiceProvider<IConfigManager> configManagerProvider;

		private readonly IServiceProvider<ReaperBasedCPMLimiterRegistry> reaperBasedCPMLimiterRegistryProvider;

		public JDBCConfiguration_Factory(IServiceProvider<IConfigManager> configManagerProvider, IServiceProvider<ReaperBasedCPMLimiterRegistry> reaperBasedCPMLimiterRegistryProvider)
		{
			this.configManagerProvider = configManagerProvider;
			this.reaperBasedCPMLimiterRegistryProvider = reaperBasedCPMLimiterRegistryProvider;
		}

		public JDBCConfiguration Get()
		{
			return new JDBCConfiguration(configManagerProvider.Get(), reaperBasedCPMLimiterRegistryProvider.Get());
		}

		/// <summary>
		/// Static counterpart of the constructor that returns the Factory interface type.
		/// </summary>
		public static Factory<JDBCConfiguration> create(IServiceProvider<IConfigManager> configManagerProvider, IServiceProvider<ReaperBasedCPMLimiterRegistry> reaperBasedCPMLimiterRegistryProvider)
		{
			return new JDBCConfiguration_Factory(configManagerProvider, reaperBasedCPMLimiterRegistryProvider);
		}
	}
}
