/*
 * Dagger-style factory for TransactionConfigChannel that holds ten providers, one per constructor
 * dependency. Each Get builds a new channel. Nine providers are resolved at that moment, while the
 * TransactionMonitoringService provider is wrapped with DoubleCheckHelper.lazy and handed over
 * unresolved. The static create method builds the factory itself from the same ten providers.
 */
using dagger.@internal;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config.businesstransaction;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.exitpoint;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo.infopoint;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml
{

	using BTConfigUpdateHandler = com.alvirel.ee.agent.appagent.services.transactionmonitor.config.businesstransaction.BTConfigUpdateHandler;
	using IAgentDelegate = com.alvirel.ee.agent.appagent.kernel.nonboot.spi.IAgentDelegate;
	using CrossAppMetricPropertyListener = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.CrossAppMetricPropertyListener;
	using ExitPointRuleApplier = com.alvirel.ee.agent.appagent.services.transactionmonitor.exitpoint.ExitPointRuleApplier;
	using IConfigManager = com.alvirel.ee.agent.appagent.kernel.spi.IConfigManager;
	using InfoPointRuleApplier = com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo.infopoint.InfoPointRuleApplier;
	using ServiceEndpointRegistry = com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints.ServiceEndpointRegistry;

    /// <summary>
    /// Implements both the dagger Factory and the AlviRel service provider contract through the one
    /// Get method.
    /// </summary>
    public sealed class TransactionConfigChannel_Factory : Factory<TransactionConfigChannel>, AlviRel.Common.IServiceProvider<TransactionConfigChannel>
	{
		/// <summary>
		/// Never resolved here; Get passes it to DoubleCheckHelper.lazy, so the service is not
		/// fetched while the channel is being built.
		/// </summary>
		private readonly AlviRel.Common.IServiceProvider<TransactionMonitoringService> tmsProvider;
		private readonly AlviRel.Common.IServiceProvider<InfoPointRuleApplier> infoPointRuleApplierProvider;
		private readonly AlviRel.Common.IServiceProvider<ExitPointRuleApplier> exitPointRuleApplierProvider;
		private readonly AlviRel.Common.IServiceProvider<IConfigManager> configManagerProvider;
		private readonly AlviRel.Common.IServiceProvider<DataGathererConfiguration> dataGathererConfigurationProvider;
		private readonly AlviRel.Common.IServiceProvider<IAgentDelegate> agentDelegateProvider;
		private readonly AlviRel.Common.IServiceProvider<BTConfigUpdateHandler> btConfigUpdateHandlerProvider;
		private readonly AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.retransformation.BCIFixerService> bciFixerServiceProvider;
		private readonly AlviRel.Common.IServiceProvider<CrossAppMetricPropertyListener> crossAppMetricPropertyListenerProvider;
		private readonly AlviRel.Common.IServiceProvider<ServiceEndpointRegistry> serviceEndpointRegistryProvider;
		
		/// <summary>
		/// Stores the providers as given, without null checks. A null provider is only noticed
		/// later, when Get uses it.
		/// </summary>
		public TransactionConfigChannel_Factory(AlviRel.Common.IServiceProvider<TransactionMonitoringService> tmsProvider, AlviRel.Common.IServiceProvider<InfoPointRuleApplier> infoPointRuleApplierProvider, AlviRel.Common.IServiceProvider<ExitPointRuleApplier> exitPointRuleApplierProvider, AlviRel.Common.IServiceProvider<IConfigManager> configManagerProvider, AlviRel.Common.IServiceProvider<DataGathererConfiguration> dataGathererConfigurationProvider, AlviRel.Common.IServiceProvider<IAgentDelegate> agentDelegateProvider, AlviRel.Common.IServiceProvider<BTConfigUpdateHandler> btConfigUpdateHandlerProvider, AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.retransformation.BCIFixerService> bciFixerServiceProvider, AlviRel.Common.IServiceProvider<CrossAppMetricPropertyListener> crossAppMetricPropertyListenerProvider, AlviRel.Common.IServiceProvider<ServiceEndpointRegistry> serviceEndpointRegistryProvider)
		{
			this.tmsProvider = tmsProvider;
			this.infoPointRuleApplierProvider = infoPointRuleApplierProvider;
			this.exitPointRuleApplierProvider = exitPointRuleApplierProvider;
			this.configManagerProvider = configManagerProvider;
			this.dataGathererConfigurationProvider = dataGathererConfigurationProvider;
			this.agentDelegateProvider = agentDelegateProvider;
			this.btConfigUpdateHandlerProvider = btConfigUpdateHandlerProvider;
			this.bciFixerServiceProvider = bciFixerServiceProvider;
			this.crossAppMetricPropertyListenerProvider = crossAppMetricPropertyListenerProvider;
			this.serviceEndpointRegistryProvider = serviceEndpointRegistryProvider;
		}
		
		/// <summary>
		/// Not cached: every call returns a new TransactionConfigChannel and calls each of the nine
		/// eager providers once. Whether those return shared instances depends on the providers.
		/// </summary>
		public TransactionConfigChannel Get()
		{
			// The argument order must match the TransactionConfigChannel constructor. Only the
			// first argument is a lazy wrapper; the others are resolved values.
			return new TransactionConfigChannel(DoubleCheckHelper.lazy(tmsProvider), infoPointRuleApplierProvider.Get(), exitPointRuleApplierProvider.Get(), configManagerProvider.Get(), dataGathererConfigurationProvider.Get(), agentDelegateProvider.Get(), btConfigUpdateHandlerProvider.Get(), bciFixerServiceProvider.Get(), crossAppMetricPropertyListenerProvider.Get(), serviceEndpointRegistryProvider.Get());
		}

		/// <summary>
		/// Static entry point that passes its ten providers, in the same order, to the constructor
		/// and returns the factory as a plain Factory.
		/// </summary>
		public static Factory<TransactionConfigChannel> create(AlviRel.Common.IServiceProvider<TransactionMonitoringService> tmsProvider, AlviRel.Common.IServiceProvider<InfoPointRuleApplier> infoPointRuleApplierProvider, AlviRel.Common.IServiceProvider<ExitPointRuleApplier> exitPointRuleApplierProvider, AlviRel.Common.IServiceProvider<IConfigManager> configManagerProvider, AlviRel.Common.IServiceProvider<DataGathererConfiguration> dataGathererConfigurationProvider, AlviRel.Common.IServiceProvider<IAgentDelegate> agentDelegateProvider, AlviRel.Common.IServiceProvider<BTConfigUpdateHandler> btConfigUpdateHandlerProvider, AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.retransformation.BCIFixerService> bciFixerServiceProvider, AlviRel.Common.IServiceProvider<CrossAppMetricPropertyListener> crossAppMetricPropertyListenerProvider, AlviRel.Common.IServiceProvider<ServiceEndpointRegistry> serviceEndpointRegistryProvider)
		{
			return new TransactionConfigChannel_Factory(tmsProvider, infoPointRuleApplierProvider, exitPointRuleApplierProvider, configManagerProvider, dataGathererConfigurationProvider, agentDelegateProvider, btConfigUpdateHandlerProvider, bciFixerServiceProvider, crossAppMetricPropertyListenerProvider, serviceEndpointRegistryProvider);
		}
	}
}
