/*
 * Assembles a RequestSegmentDataQueue from ten injected providers covering configuration, metrics,
 * REST request creation, the agent delegate, size calculation, segment processing, the pending
 * queue, top backends and the business transaction registry. The constructor only stores the
 * providers, and nothing is resolved until Get. Get asks each provider once, in field order, and
 * passes the results by position to a new queue. Several of these providers also feed other
 * factories in this package, so whether those collaborators are shared between objects depends on
 * the providers supplied, not on this class.
 */
using System.Runtime.CompilerServices;
using dagger.@internal;

using AlviRel.Common;

namespace com.alvirel.ee.agent.appagent.services.snapshot.rsd
{
    public sealed class RequestSegmentDataQueue_Factory : Factory<RequestSegmentDataQueue>, IServiceProvider<RequestSegmentDataQueue>
    {
        /// <summary>
        /// The provider fields mirror the queue constructor's parameter list one for one. Adding a
        /// dependency means a new field here, a new parameter on both the constructor and create,
        /// and a new argument in Get at the matching position.
        /// </summary>
        private readonly IServiceProvider<kernel.spi.IConfigurationChannel> configChannelProvider;
        private readonly IServiceProvider<kernel.spi.IConfigManager> configManagerProvider;
        private readonly IServiceProvider<kernel.nonboot.spi.IMetricHandler> metricHandlerProvider;
        private readonly IServiceProvider<kernel.nonboot.spi.IAgentRESTRequestFactory> agentRESTRequestFactoryProvider;
        private readonly IServiceProvider<kernel.nonboot.spi.IAgentDelegate> agentDelegateProvider;
        private readonly IServiceProvider<RSDSizeCalculator> sizeCalculatorProvider;
        private readonly IServiceProvider<RequestSegmentDataProcessor> rsdProcessorProvider;
        private readonly IServiceProvider<PendingRSDQueue> pendingRSDQueueProvider;
        private readonly IServiceProvider<services.transactionmonitor.topk.TopBackendsProcessor> topBackendsProcessorProvider;
        private readonly IServiceProvider<services.transactionmonitor.common.BusinessTransactionRegistry> btRegistryProvider;

        public RequestSegmentDataQueue_Factory(IServiceProvider<kernel.spi.IConfigurationChannel> configChannelProvider, IServiceProvider<kernel.spi.IConfigManager> configManagerProvider, IServiceProvider<kernel.nonboot.spi.IMetricHandler> metricHandlerProvider, IServiceProvider<kernel.nonboot.spi.IAgentRESTRequestFactory> agentRESTRequestFactoryProvider, IServiceProvider<kernel.nonboot.spi.IAgentDelegate> agentDelegateProvider, IServiceProvider<RSDSizeCalculator> sizeCalculatorProvider, IServiceProvider<RequestSegmentDataProcessor> rsdProcessorProvider, IServiceProvider<PendingRSDQueue> pendingRSDQueueProvider, IServiceProvider<services.transactionmonitor.topk.TopBackendsProcessor> topBackendsProcessorProvider, IServiceProvider<services.transactionmonitor.common.BusinessTransactionRegistry> btRegistryProvider)
        {
            this.configChannelProvider = configChannelProvider;
            this.configManagerProvider = configManagerProvider;
            this.metricHandlerProvider = metricHandlerProvider;
            this.agentRESTRequestFactoryProvider = agentRESTRequestFactoryProvider;
            this.agentDelegateProvider = agentDelegateProvider;
            this.sizeCalculatorProvider = sizeCalculatorProvider;
            this.rsdProcessorProvider = rsdProcessorProvider;
            this.pendingRSDQueueProvider = pendingRSDQueueProvider;
            this.topBackendsProcessorProvider = topBackendsProcessorProvider;
            this.btRegistryProvider = btRegistryProvider;
        }

        /// <summary>
        /// Each call yields a distinct queue object. Arguments are evaluated left to right, so the
        /// configuration channel is requested first and the business transaction registry last. A
        /// provider that throws stops construction before the later providers are asked.
        /// </summary>
        public RequestSegmentDataQueue Get()
        {
            return new RequestSegmentDataQueue(this.configChannelProvider.Get(), this.configManagerProvider.Get(), this.metricHandlerProvider.Get(), this.agentRESTRequestFactoryProvider.Get(), this.agentDelegateProvider.Get(), this.sizeCalculatorProvider.Get(), this.rsdProcessorProvider.Get(), this.pendingRSDQueueProvider.Get(), this.topBackendsProcessorProvider.Get(), this.btRegistryProvider.Get());
        }

        /// <summary>
        /// Static counterpart of the constructor. It takes the same ten providers in the same order
        /// and returns the factory typed as Factory of RequestSegmentDataQueue.
        /// </summary>
        public static Factory<RequestSegmentDataQueue> create(IServiceProvider<kernel.spi.IConfigurationChannel> configChannelProvider, IServiceProvider<kernel.spi.IConfigManager> configManagerProvider, IServiceProvider<kernel.nonboot.spi.IMetricHandler> metricHandlerProvider, IServiceProvider<kernel.nonboot.spi.IAgentRESTRequestFactory> agentRESTRequestFactoryProvider, IServiceProvider<kernel.nonboot.spi.IAgentDelegate> agentDelegateProvider, IServiceProvider<RSDSizeCalculator> sizeCalculatorProvider, IServiceProvider<RequestSegmentDataProcessor> rsdProcessorProvider, IServiceProvider<PendingRSDQueue> pendingRSDQueueProvider, IServiceProvider<services.transactionmonitor.topk.TopBackendsProcessor> topBackendsProcessorProvider, IServiceProvider<services.transactionmonitor.common.BusinessTransactionRegistry> btRegistryProvider)
        {
            return new RequestSegmentDataQueue_Factory(configChannelProvider, configManagerProvider, metricHandlerProvider, agentRESTRequestFactoryProvider, agentDelegateProvider, sizeCalculatorProvider, rsdProcessorProvider, pendingRSDQueueProvider, topBackendsProcessorProvider, btRegistryProvider);
        }
    }
}
