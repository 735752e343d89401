/*
 * Builds a new SensitiveDataConfiguration on each Get call and fetches the config manager from the
 * supplied provider at that moment, not when the factory is constructed. The static create method
 * is an alternative to calling the constructor directly.
 */
using dagger.@internal;

namespace com.alvirel.ee.agent.util.scrub
{
	using IConfigManager = com.alvirel.ee.agent.appagent.kernel.spi.IConfigManager;

	public sealed class SensitiveDataConfiguration_Factory : Factory<SensitiveDataConfiguration>, AlviRel.Common.IServiceProvider<SensitiveDataConfiguration>
	{
		private readonly AlviRel.Common.IServiceProvider<IConfigManager> configManagerProvider;

		public SensitiveDataConfiguration_Factory(AlviRel.Common.IServiceProvider<IConfigManager> configManagerProvider)
		{
			this.configManagerProvider = configManagerProvider;
		}

		public SensitiveDataConfiguration Get()
		{
			return new SensitiveDataConfiguration(this.configManagerProvider.Get());
		}

		public static Factory<SensitiveDataConfiguration> create(AlviRel.Common.IServiceProvider<IConfigManager> configManagerProvider)
		{
			return new SensitiveDataConfiguration_Factory(configManagerProvider);
		}
	}
}
