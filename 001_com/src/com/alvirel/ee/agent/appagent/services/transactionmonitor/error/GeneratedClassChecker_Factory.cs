/*
 * Dependency-injection factory: each Get builds a new GeneratedClassChecker, taking the config
 * manager from the provider at that moment, so every instance registers itself with whatever
 * manager the provider returns. create only wraps the provider.
 */
using AlviRel.Common;
using dagger.@internal;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error
{

	using IConfigManager = com.alvirel.ee.agent.appagent.kernel.spi.IConfigManager;

	public sealed class GeneratedClassChecker_Factory : Factory<GeneratedClassChecker>, IServiceProvider<GeneratedClassChecker>
	{
		private readonly IServiceProvider<IConfigManager> configManagerProvider;

		public GeneratedClassChecker_Factory(IServiceProvider<IConfigManager> configManagerProvider)
		{
			this.configManagerProvider = configManagerProvider;
		}

		public GeneratedClassChecker Get()
		{
			return new GeneratedClassChecker(this.configManagerProvider.Get());
		}

		public static Factory<GeneratedClassChecker> create(IServiceProvider<IConfigManager> configManagerProvider)
		{
			return new GeneratedClassChecker_Factory(configManagerProvider);
		}
	}
}
