/*
 * Builds SnapshotPolicyHandler instances for the Dagger-style injection graph by holding one
 * provider per constructor dependency and resolving them on demand. The static create method and
 * the public constructor only capture the seventeen providers; nothing is resolved until Get is
 * called. Each Get call resolves every provider once and passes the results straight to a new
 * SnapshotPolicyHandler, so the factory keeps no handler and no resolved dependency between calls.
 * Whether two handlers share a dependency instance is decided entirely by what each provider
 * returns.
 */
using System;
using AlviRel.Common;
using AgentKernel = com.alvirel.ee.agent.appagent.kernel.AgentKernel;
using IConfigurationChannel = com.alvirel.ee.agent.appagent.kernel.spi.IConfigurationChannel;
using IAgentSchedulerManager = com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager;
using SensitiveDataScrubber = com.alvirel.ee.agent.util.scrub.SensitiveDataScrubber;
using TransactionConfigChannel = com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml.TransactionConfigChannel;
using OtelBridge = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.OtelBridge;
using EventHandler = com.alvirel.ee.agent.appagent.kernel.controller.events.EventHandler;
using IConfigManager = com.alvirel.ee.agent.appagent.kernel.spi.IConfigManager;
using AnalyticsConfigState = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.AnalyticsConfigState;
using BusinessTransactionRegistry = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.BusinessTransactionRegistry;
using DevModeConfig = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.DevModeConfig;
using RequestSegmentDataQueue = com.alvirel.ee.agent.appagent.services.snapshot.rsd.RequestSegmentDataQueue;
using RequestSegmentDataProcessor = com.alvirel.ee.agent.appagent.services.snapshot.rsd.RequestSegmentDataProcessor;
using RequestSegmentDataReporter = com.alvirel.ee.agent.appagent.services.snapshot.rsd.RequestSegmentDataReporter;

namespace com.alvirel.ee.agent.appagent.services.snapshot.policy
{

	/// <summary>
	/// <seealso cref="dagger.internal.Factory"/> implementation for {@link
	/// com.alvirel.ee.agent.appagent.services.snapshot.policy.SnapshotPolicyHandler}, supporting creation of
	/// <seealso cref="SnapshotPolicyHandler"/> instances via <seealso cref="#create(ClassFactory)"/>.
	/// 
	/// <para>This factory is <code>public</code> and its <code>create(...)</code> method can be statically referenced as
	/// an implementation of factory providers, as annotated for injection by Dagger 2.
	/// 
	/// </para>
	/// </summary>
	public sealed class SnapshotPolicyHandler_Factory : global::dagger.@internal.Factory<SnapshotPolicyHandler>, IServiceProvider<SnapshotPolicyHandler>
	{
	  /// <summary>
	  /// Each field holds a provider rather than the dependency itself, so resolution is deferred
	  /// to Get and repeated on every call; a provider that returns a fresh object per call gives
	  /// each handler its own copy of that dependency.
	  /// </summary>
	  private readonly IServiceProvider<AgentKernel> agentKernelProvider;
	  private readonly IServiceProvider<TransactionConfigChannel> transactionConfigChannelProvider;
	  private readonly IServiceProvider<IConfigurationChannel> configChannelProvider;
	  private readonly IServiceProvider<EventHandler> eventHandlerProvider;
	  private readonly IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider;
	  private readonly IServiceProvider<IConfigManager> configManagerProvider;
	  private readonly IServiceProvider<SensitiveDataScrubber> scrubberProvider;
	  private readonly IServiceProvider<BusinessTransactionRegistry> btRegistryProvider;
	  private readonly IServiceProvider<ThreadLocalManager> tlmProvider;
	  private readonly IServiceProvider<AnalyticsConfigState> analyticsConfigStateProvider;
	  private readonly IServiceProvider<DevModeConfig> devModeConfigProvider;
	  /// <summary>
	  /// The request segment data queue, processor and reporter come from three separate providers
	  /// and reach the handler side by side; nothing in this factory links them to each other, so
	  /// any wiring between them happens in the handler or in the providers.
	  /// </summary>
	  private readonly IServiceProvider<RequestSegmentDataQueue> rsdQueueProvider;
	  private readonly IServiceProvider<RequestSegmentDataProcessor> rsdProcessorProvider;
	  private readonly IServiceProvider<RequestSegmentDataReporter> rsdReporterProvider;
	  /// <summary>
	  /// SnapshotMetricHolder_Factory and ErrorSnapshotPolicyHelper_Factory in this package build
	  /// these two types with the same Get pattern; when they are the providers passed here, every
	  /// Get of this factory also builds a fresh metric holder and a fresh error snapshot policy
	  /// helper.
	  /// </summary>
	  private readonly IServiceProvider<SnapshotMetricHolder> metricHolderProvider;
	  private readonly IServiceProvider<ErrorSnapshotPolicyHelper> errorSnapshotPolicyHelperProvider;
	  private readonly IServiceProvider<OtelBridge> otelBridgeProvider;

	  /// <summary>
	  /// Stores the providers without checking them, so a null provider is not detected here and
	  /// only fails with a NullReferenceException once Get calls it. The parameter order must match
	  /// create's, because create forwards its arguments positionally.
	  /// </summary>
	  public SnapshotPolicyHandler_Factory(IServiceProvider<AgentKernel> agentKernelProvider, IServiceProvider<TransactionConfigChannel> transactionConfigChannelProvider, IServiceProvider<IConfigurationChannel> configChannelProvider, IServiceProvider<EventHandler> eventHandlerProvider, IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider, IServiceProvider<IConfigManager> configManagerProvider, IServiceProvider<SensitiveDataScrubber> scrubberProvider, IServiceProvider<BusinessTransactionRegistry> btRegistryProvider, IServiceProvider<ThreadLocalManager> tlmProvider, IServiceProvider<AnalyticsConfigState> analyticsConfigStateProvider, IServiceProvider<DevModeConfig> devModeConfigProvider, IServiceProvider<RequestSegmentDataQueue> rsdQueueProvider, IServiceProvider<RequestSegmentDataProcessor> rsdProcessorProvider, IServiceProvider<RequestSegmentDataReporter> rsdReporterProvider, IServiceProvider<SnapshotMetricHolder> metricHolderProvider, IServiceProvider<ErrorSnapshotPolicyHelper> errorSnapshotPolicyHelperProvider, IServiceProvider<OtelBridge> otelBridgeProvider)
	  {
		this.agentKernelProvider = agentKernelProvider;
		this.transactionConfigChannelProvider = transactionConfigChannelProvider;
		this.configChannelProvider = configChannelProvider;
		this.eventHandlerProvider = eventHandlerProvider;
		this.schedulerManagerProvider = schedulerManagerProvider;
		this.configManagerProvider = configManagerProvider;
		this.scrubberProvider = scrubberProvider;
		this.btRegistryProvider = btRegistryProvider;
		this.tlmProvider = tlmProvider;
		this.analyticsConfigStateProvider = analyticsConfigStateProvider;
		this.devModeConfigProvider = devModeConfigProvider;
		this.rsdQueueProvider = rsdQueueProvider;
		this.rsdProcessorProvider = rsdProcessorProvider;
		this.rsdReporterProvider = rsdReporterProvider;
		this.metricHolderProvider = metricHolderProvider;
		this.errorSnapshotPolicyHelperProvider = errorSnapshotPolicyHelperProvider;
		this.otelBridgeProvider = otelBridgeProvider;
	  }

	  /// <summary>
	  /// No caching: every call returns a new handler, so code that needs a single shared handler
	  /// has to keep the returned instance itself.
	  /// </summary>
	  public SnapshotPolicyHandler Get()
	  {
		// C# evaluates arguments left to right, so providers are resolved from the agent kernel
		// through to the OTel bridge in this order; if one throws, later providers are not
		// resolved and no handler is created. The argument order must line up with
		// SnapshotPolicyHandler's constructor parameters.
		return new SnapshotPolicyHandler(agentKernelProvider.Get(), transactionConfigChannelProvider.Get(), configChannelProvider.Get(), eventHandlerProvider.Get(), schedulerManagerProvider.Get(), configManagerProvider.Get(), scrubberProvider.Get(), btRegistryProvider.Get(), tlmProvider.Get(), analyticsConfigStateProvider.Get(), devModeConfigProvider.Get(), rsdQueueProvider.Get(), rsdProcessorProvider.Get(), rsdReporterProvider.Get(), metricHolderProvider.Get(), errorSnapshotPolicyHelperProvider.Get(), otelBridgeProvider.Get());
	  }

	  /// <summary>
	  /// Static entry point that lets the injection graph obtain this factory typed as the Dagger
	  /// Factory interface; it does nothing beyond forwarding the same seventeen providers to the
	  /// constructor.
	  /// </summary>
	  public static global::dagger.@internal.Factory<SnapshotPolicyHandler> create(IServiceProvider<AgentKernel> agentKernelProvider, IServiceProvider<TransactionConfigChannel> transactionConfigChannelProvider, IServiceProvider<IConfigurationChannel> configChannelProvider, IServiceProvider<EventHandler> eventHandlerProvider, IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider, IServiceProvider<IConfigManager> configManagerProvider, IServiceProvider<SensitiveDataScrubber> scrubberProvider, IServiceProvider<BusinessTransactionRegistry> btRegistryProvider, IServiceProvider<ThreadLocalManager> tlmProvider, IServiceProvider<AnalyticsConfigState> analyticsConfigStateProvider, IServiceProvider<DevModeConfig> devModeConfigProvider, IServiceProvider<RequestSegmentDataQueue> rsdQueueProvider, IServiceProvider<RequestSegmentDataProcessor> rsdProcessorProvider, IServiceProvider<RequestSegmentDataReporter> rsdReporterProvider, IServiceProvider<SnapshotMetricHolder> metricHolderProvider, IServiceProvider<ErrorSnapshotPolicyHelper> errorSnapshotPolicyHelperProvider, IServiceProvider<OtelBridge> otelBridgeProvider)
	  {
		return new SnapshotPolicyHandler_Factory(agentKernelProvider, transactionConfigChannelProvider, configChannelProvider, eventHandlerProvider, schedulerManagerProvider, configManagerProvider, scrubberProvider, btRegistryProvider, tlmProvider, analyticsConfigStateProvider, devModeConfigProvider, rsdQueueProvider, rsdProcessorProvider, rsdReporterProvider, metricHolderProvider, errorSnapshotPolicyHelperProvider, otelBridgeProvider);
	  }
	}
}
