/*
 * Builds BTRegistrationChannel instances from five dependencies: configuration manager, metric
 * handler, debug helper, backend registration delegate and federation metadata registration
 * delegate. The constructor only stores the providers. Each one is queried inside Get, once per
 * channel built, so creating this factory early does not force any dependency into existence. The
 * static create method builds the factory and returns it typed as its dagger Factory interface.
 */
using AlviRel.Common;

using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.federation;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    public sealed class BTRegistrationChannel_Factory : dagger.@internal.Factory<BTRegistrationChannel>, IServiceProvider<BTRegistrationChannel>
    {
        /// <summary>
        /// Readonly references set once in the constructor. Their order matches the argument order
        /// Get uses for the BTRegistrationChannel constructor.
        /// </summary>
        private readonly IServiceProvider<IConfigManager> configManagerProvider;
        private readonly IServiceProvider<IMetricHandler> metricHandlerProvider;
        private readonly IServiceProvider<BTRegistrationChannelDebugHelper> btRegistrationChannelDebugHelperProvider;
        private readonly IServiceProvider<BackendRegistrationDelegate> backendRegistrationDelegateProvider;
        private readonly IServiceProvider<FederationMetadataRegistrationDelegate> metadataRegistrationDelegateProvider;

        public BTRegistrationChannel_Factory(IServiceProvider<IConfigManager> configManagerProvider, IServiceProvider<IMetricHandler> metricHandlerProvider, IServiceProvider<BTRegistrationChannelDebugHelper> btRegistrationChannelDebugHelperProvider, IServiceProvider<BackendRegistrationDelegate> backendRegistrationDelegateProvider, IServiceProvider<FederationMetadataRegistrationDelegate> metadataRegistrationDelegateProvider)
        {
            this.configManagerProvider = configManagerProvider;
            this.metricHandlerProvider = metricHandlerProvider;
            this.btRegistrationChannelDebugHelperProvider = btRegistrationChannelDebugHelperProvider;
            this.backendRegistrationDelegateProvider = backendRegistrationDelegateProvider;
            this.metadataRegistrationDelegateProvider = metadataRegistrationDelegateProvider;
        }

        public BTRegistrationChannel Get()
        {
            // Providers are queried left to right before the constructor runs. If any of them
            // throws, no channel is built and the later providers are not asked.
            return new BTRegistrationChannel(configManagerProvider.Get(), metricHandlerProvider.Get(), btRegistrationChannelDebugHelperProvider.Get(), backendRegistrationDelegateProvider.Get(), metadataRegistrationDelegateProvider.Get());
        }

        public static dagger.@internal.Factory<BTRegistrationChannel> create(IServiceProvider<IConfigManager> configManagerProvider, IServiceProvider<IMetricHandler> metricHandlerProvider, IServiceProvider<BTRegistrationChannelDebugHelper> btRegistrationChannelDebugHelperProvider, IServiceProvider<BackendRegistrationDelegate> backendRegistrationDelegateProvider, IServiceProvider<FederationMetadataRegistrationDelegate> metadataRegistrationDelegateProvider)
        {
            // Passes the five providers straight through in constructor order and calls none of
            // them.
            return new BTRegistrationChannel_Factory(configManagerProvider, metricHandlerProvider, btRegistrationChannelDebugHelperProvider, backendRegistrationDelegateProvider, metadataRegistrationDelegateProvider);
        }
    }
}
