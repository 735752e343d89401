/*
 * Builds ExitPointRuleApplier instances for the dagger-style injection setup. The factory keeps
 * two providers, one for the configuration manager and one for the custom exit point definition
 * manager. Each Get resolves both providers in that order and passes the results to a new applier;
 * the static create method wraps the same two providers in a new factory.
 */
using System;

using AlviRel.Common;

using dagger.@internal;


using com.alvirel.ee.agent.appagent.kernel.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.exitpoint
{
	public sealed class ExitPointRuleApplier_Factory : Factory<ExitPointRuleApplier>, IServiceProvider<ExitPointRuleApplier>
	{

		private readonly IServiceProvider<IConfigManager> configManagerProvider;

		private readonly IServiceProvider<CustomExitPointDefinitionManager> customExitPointDefinitionManagerProvider;

		public ExitPointRuleApplier_Factory(IServiceProvider<IConfigManager> configManagerProvider, IServiceProvider<CustomExitPointDefinitionManager> customExitPointDefinitionManagerProvider)
		{
			this.configManagerProvider = configManagerProvider;
			this.customExitPointDefinitionManagerProvider = customExitPointDefinitionManagerProvider;
		}

		public ExitPointRuleApplier Get()
		{
			// Nothing is cached: each Get asks both providers again and constructs a separate
			// applier.
			return new ExitPointRuleApplier(configManagerProvider.Get(), customExitPointDefinitionManagerProvider.Get());
		}

		public static Factory<ExitPointRuleApplier> create(IServiceProvider<IConfigManager> configManagerProvider, IServiceProvider<CustomExitPointDefinitionManager> customExitPointDefinitionManagerProvider)
		{
			return new ExitPointRuleApplier_Factory(configManagerProvider, customExitPointDefinitionManagerProvider);
		}

	}

}
