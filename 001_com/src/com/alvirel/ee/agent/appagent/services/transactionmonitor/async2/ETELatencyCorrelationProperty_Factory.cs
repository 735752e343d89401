/*
 * Builds ETELatencyCorrelationProperty objects for the dependency-injection graph by resolving the
 * stored IConfigManager provider inside Get and passing it to the constructor.
 */
using dagger.@internal;
using AlviRel.Common;
using com.alvirel.ee.agent.appagent.kernel.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.async2
{
	public sealed class ETELatencyCorrelationProperty_Factory : Factory<ETELatencyCorrelationProperty>, IServiceProvider<ETELatencyCorrelationProperty>
	{
		private readonly IServiceProvider<IConfigManager> configManagerProvider;

		public ETELatencyCorrelationProperty_Factory(IServiceProvider<IConfigManager> configManagerProvider)
		{
			this.configManagerProvider = configManagerProvider;
		}

		/// <summary>
		/// There is no caching: every call resolves the config manager again and returns a new
		/// property object.
		/// </summary>
		public ETELatencyCorrelationProperty Get()
		{
			return new ETELatencyCorrelationProperty(configManagerProvider.Get());
		}

		public static Factory<ETELatencyCorrelationProperty> create(IServiceProvider<IConfigManager> configManagerProvider)
		{
			return new ETELatencyCorrelationProperty_Factory(configManagerProvider);
		}
	}
}
