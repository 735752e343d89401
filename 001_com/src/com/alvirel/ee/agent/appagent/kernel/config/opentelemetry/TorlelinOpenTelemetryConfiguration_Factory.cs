/*
 * Provider that builds a new TorlelinOpenTelemetryConfiguration on each Get call, asking the
 * stored config manager provider for its current instance every time. create wraps a given
 * provider in a new factory.
 */
namespace com.alvirel.ee.agent.appagent.kernel.config.opentelemetry
{
	using dagger.@internal;
	using AlviRel.Common;
	using IConfigManager = com.alvirel.ee.agent.appagent.kernel.spi.IConfigManager;

	public sealed class TorlelinOpenTelemetryConfiguration_Factory : Factory<TorlelinOpenTelemetryConfiguration>, IServiceProvider<TorlelinOpenTelemetryConfiguration>
	{
		/// <summary>
		/// The provider is stored instead of a config manager, so the lookup is deferred until Get
		/// runs.
		/// </summary>
		private readonly IServiceProvider<IConfigManager> configManagerProvider;

		public TorlelinOpenTelemetryConfiguration_Factory(IServiceProvider<IConfigManager> configManagerProvider)
		{
			this.configManagerProvider = configManagerProvider;
		}

		public TorlelinOpenTelemetryConfiguration Get()
		{
			// Each call yields a distinct configuration object, so the tracing state is read anew
			// at that moment.
			return new TorlelinOpenTelemetryConfiguration(this.configManagerProvider.Get());
		}

		public static Factory<TorlelinOpenTelemetryConfiguration> create(IServiceProvider<IConfigManager> configManagerProvider)
		{
			return new TorlelinOpenTelemetryConfiguration_Factory(configManagerProvider);
		}
	}
}
