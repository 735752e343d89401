/*
 * Builds SegmentManager instances on demand from five injected providers. The constructor only
 * stores the providers, and nothing is resolved until Get runs. Each Get call asks every provider
 * for its current value and passes the five results by position into a new SegmentManager. The
 * static create method wraps the same constructor and returns the result typed as
 * Factory<SegmentManager>.
 */
using System;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.agentdiagnostics.safety;
using com.alvirel.ee.agent.appagent.services.bciengine;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.async2;
using com.alvirel.ee.agent.configuration.spi;
using com.alvirel.ee.util;
using dagger.@internal;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.segment
{
	/// <summary>
	/// Implements both Factory&lt;SegmentManager&gt; and IServiceProvider&lt;SegmentManager&gt;, so
	/// the same object can be handed to code expecting either one.
	/// </summary>
	public sealed class SegmentManager_Factory : Factory<SegmentManager>, AlviRel.Common.IServiceProvider<SegmentManager>
	{
		private readonly AlviRel.Common.IServiceProvider<AsyncInstrumentationStrategy> strategyProvider;
		private readonly AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager> schedulerManagerProvider;
		private readonly AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.agentdiagnostics.safety.InterceptorHealthMediator> healthMediatorProvider;
		private readonly AlviRel.Common.IServiceProvider<ServerTransactionReporter> serverTransactionReporterProvider;
		private readonly AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.kernel.spi.IConfigManager> configManagerProvider;

		/// <summary>
		/// Providers are stored as given, without null checks or calls. A null provider only fails
		/// later, when Get dereferences it.
		/// </summary>
		public SegmentManager_Factory(AlviRel.Common.IServiceProvider<AsyncInstrumentationStrategy> strategyProvider, AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager> schedulerManagerProvider, AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.agentdiagnostics.safety.InterceptorHealthMediator> healthMediatorProvider, AlviRel.Common.IServiceProvider<ServerTransactionReporter> serverTransactionReporterProvider, AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.kernel.spi.IConfigManager> configManagerProvider)
		{
			this.strategyProvider = strategyProvider;
			this.schedulerManagerProvider = schedulerManagerProvider;
			this.healthMediatorProvider = healthMediatorProvider;
			this.serverTransactionReporterProvider = serverTransactionReporterProvider;
			this.configManagerProvider = configManagerProvider;
		}

		/// <summary>
		/// Each call constructs a new SegmentManager. Whether its dependencies are shared between
		/// calls depends on what the providers' Get methods return.
		/// </summary>
		public SegmentManager Get()
		{
			// Providers are resolved left to right in this order, matching the SegmentManager
			// constructor's parameter list.
			return new SegmentManager(strategyProvider.Get(), schedulerManagerProvider.Get(), healthMediatorProvider.Get(), serverTransactionReporterProvider.Get(), configManagerProvider.Get());
		}

		/// <summary>
		/// Returns the same object the public constructor would, only typed as
		/// Factory&lt;SegmentManager&gt;.
		/// </summary>
		public static Factory<SegmentManager> create(AlviRel.Common.IServiceProvider<AsyncInstrumentationStrategy> strategyProvider, AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager> schedulerManagerProvider, AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.agentdiagnostics.safety.InterceptorHealthMediator> healthMediatorProvider, AlviRel.Common.IServiceProvider<ServerTransactionReporter> serverTransactionReporterProvider, AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.kernel.spi.IConfigManager> configManagerProvider)
		{
			return new SegmentManager_Factory(strategyProvider, schedulerManagerProvider, healthMediatorProvider, serverTransactionReporterProvider, configManagerProvider);
		}
	}

}
