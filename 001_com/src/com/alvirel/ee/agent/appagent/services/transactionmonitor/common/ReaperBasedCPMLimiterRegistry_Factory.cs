/*
 * Supplies ReaperBasedCPMLimiterRegistry for dependency injection. Each Get call asks the
 * scheduler manager provider for its value and builds a separate registry around it, so two Get
 * calls give two registries. The create method only wraps the provider in a new factory.
 */
using AlviRel.Common;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	public sealed class ReaperBasedCPMLimiterRegistry_Factory : dagger.@internal.Factory<ReaperBasedCPMLimiterRegistry>, IServiceProvider<ReaperBasedCPMLimiterRegistry>
	{
		private readonly IServiceProvider<configuration.spi.IAgentSchedulerManager> schedulerManagerProvider;

		public ReaperBasedCPMLimiterRegistry_Factory(IServiceProvider<configuration.spi.IAgentSchedulerManager> schedulerManagerProvider)
		{
			this.schedulerManagerProvider = schedulerManagerProvider;
		}

		public ReaperBasedCPMLimiterRegistry Get()
		{
			return new ReaperBasedCPMLimiterRegistry(schedulerManagerProvider.Get());
		}

		public static dagger.@internal.Factory<ReaperBasedCPMLimiterRegistry> create(IServiceProvider<configuration.spi.IAgentSchedulerManager> schedulerManagerProvider)
		{
			return new ReaperBasedCPMLimiterRegistry_Factory(schedulerManagerProvider);
		}
	}

}
