/*
 * Builds AsyncConfiguration objects for the dependency-injection graph: each Get call resolves the
 * stored IConfigManager provider and passes the result to a new AsyncConfiguration, so nothing is
 * cached here.
 */
using dagger.@internal;
using AlviRel.Common;
using com.alvirel.ee.agent.appagent.kernel.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.async2
{
	public sealed class AsyncConfiguration_Factory : Factory<AsyncConfiguration>, IServiceProvider<AsyncConfiguration>
	{
		private readonly IServiceProvider<IConfigManager> configManagerProvider;

		public AsyncConfiguration_Factory(IServiceProvider<IConfigManager> configManagerProvider)
		{
			this.configManagerProvider = configManagerProvider;
		}

		/// <summary>
		/// Returns a fresh instance on every call, so any sharing has to come from the caller.
		/// </summary>
		public AsyncConfiguration Get()
		{
			return new AsyncConfiguration(configManagerProvider.Get());
		}

		public static Factory<AsyncConfiguration> create(IServiceProvider<IConfigManager> configManagerProvider)
		{
			return new AsyncConfiguration_Factory(configManagerProvider);
		}
	}
}
