/*
 * Builds ServerTransactionReporter instances on demand from six injected providers: three metric
 * reporters, a threshold calculator, a latency correlation delegator and the config manager. The
 * constructor only keeps the providers, so no dependency is resolved while the factory is being
 * wired up. Each Get call resolves all six providers in turn and passes them by position to a new
 * ServerTransactionReporter. Because the class also implements
 * IServiceProvider<ServerTransactionReporter>, an instance of it can serve as the
 * serverTransactionReporterProvider that SegmentManager_Factory consumes.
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
	/// Its only state is the readonly provider fields. They are assigned once in the constructor
	/// and never changed, so one instance adds no mutable state of its own when shared across
	/// callers.
	/// </summary>
	public sealed class ServerTransactionReporter_Factory : Factory<ServerTransactionReporter>, AlviRel.Common.IServiceProvider<ServerTransactionReporter>
	{
		/// <summary>
		/// Each field holds a provider, not the dependency itself, so what Get receives can differ
		/// between calls if a provider returns new objects.
		/// </summary>
		private readonly AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.ApplicationMetricReporter> applicationMetricReporterProvider;
		private readonly AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.ComponentMetricReporter> componentMetricReporterProvider;
		private readonly AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.TransactionMetricReporter> transactionMetricReporterProvider;
		private readonly AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.BTThresholdCalculator> thresholdCalculatorProvider;
		private readonly AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.async2.ETELatencyCorrelationDelegator> eteLatencyCorrelationDelegatorProvider;
		private readonly AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.kernel.spi.IConfigManager> configManagerProvider;

		/// <summary>
		/// Stores the providers as given, with no checks. A null one only fails when Get calls it.
		/// </summary>
		public ServerTransactionReporter_Factory(AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.ApplicationMetricReporter> applicationMetricReporterProvider, AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.ComponentMetricReporter> componentMetricReporterProvider, AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.TransactionMetricReporter> transactionMetricReporterProvider, AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.BTThresholdCalculator> thresholdCalculatorProvider, AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.async2.ETELatencyCorrelationDelegator> eteLatencyCorrelationDelegatorProvider, AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.kernel.spi.IConfigManager> configManagerProvider)
		{
			this.applicationMetricReporterProvider = applicationMetricReporterProvider;
			this.componentMetricReporterProvider = componentMetricReporterProvider;
			this.transactionMetricReporterProvider = transactionMetricReporterProvider;
			this.thresholdCalculatorProvider = thresholdCalculatorProvider;
			this.eteLatencyCorrelationDelegatorProvider = eteLatencyCorrelationDelegatorProvider;
			this.configManagerProvider = configManagerProvider;
		}

		/// <summary>
		/// Every call creates a distinct ServerTransactionReporter, so two calls never return the
		/// same reporter object, though the reporters may share dependencies.
		/// </summary>
		public ServerTransactionReporter Get()
		{
			// Provider calls run left to right, so if one provider's Get throws, the providers
			// after it are not resolved and no reporter is built.
			return new ServerTransactionReporter(applicationMetricReporterProvider.Get(), componentMetricReporterProvider.Get(), transactionMetricReporterProvider.Get(), thresholdCalculatorProvider.Get(), eteLatencyCorrelationDelegatorProvider.Get(), configManagerProvider.Get());
		}

		/// <summary>
		/// Factory method equivalent to the public constructor, returning the instance typed as
		/// Factory&lt;ServerTransactionReporter&gt;.
		/// </summary>
		public static Factory<ServerTransactionReporter> create(AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.ApplicationMetricReporter> applicationMetricReporterProvider, AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.ComponentMetricReporter> componentMetricReporterProvider, AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.TransactionMetricReporter> transactionMetricReporterProvider, AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.BTThresholdCalculator> thresholdCalculatorProvider, AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.async2.ETELatencyCorrelationDelegator> eteLatencyCorrelationDelegatorProvider, AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.kernel.spi.IConfigManager> configManagerProvider)
		{
			return new ServerTransactionReporter_Factory(applicationMetricReporterProvider, componentMetricReporterProvider, transactionMetricReporterProvider, thresholdCalculatorProvider, eteLatencyCorrelationDelegatorProvider, configManagerProvider);
		}
	}

}
