/*
 * Supplies FindEntryPointScheduler objects to the dependency-injection container from a scheduler
 * manager provider stored at construction; create is a static way to make the factory.
 */
using System;
using AlviRel.Log;
using AlviRel.Common;
using AlviRel.Common.Translation;
using AlviRel.Utils;
using AlviRel.Utils.Wrappers;

using com.alvirel.ee.agent.configuration.spi;

namespace com.alvirel.ee.agent.appagent.services.findentrypoint
{
	public sealed class FindEntryPointScheduler_Factory : dagger.@internal.Factory<FindEntryPointScheduler>, IServiceProvider<FindEntryPointScheduler>
	{
		private readonly IServiceProvider<IAgentSchedulerManager> agentSchedulerManagerProvider;

		public FindEntryPointScheduler_Factory(IServiceProvider<IAgentSchedulerManager> agentSchedulerManagerProvider)
		{
			this.agentSchedulerManagerProvider = agentSchedulerManagerProvider;
		}

		public FindEntryPointScheduler Get()
		{
			// A new scheduler is built on every call, and it reads the global scheduler from
			// whichever manager the provider returns at that moment.
			return new FindEntryPointScheduler(agentSchedulerManagerProvider.Get());
		}

		public static dagger.@internal.Factory<FindEntryPointScheduler> create(IServiceProvider<IAgentSchedulerManager> agentSchedulerManagerProvider)
		{
			return new FindEntryPointScheduler_Factory(agentSchedulerManagerProvider);
		}
	}

}
