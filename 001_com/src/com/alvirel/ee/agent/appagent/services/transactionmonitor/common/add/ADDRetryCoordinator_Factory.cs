using AlviRel.Common;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.configuration.spi;
using dagger.@internal;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.@add
{
    /// <summary>
    /// A provider for ADDRetryCoordinator.
    /// @generated
    /// </summary>
    public sealed class ADDRetryCoordinator_Factory : Factory<ADDRetryCoordinator>, IServiceProvider<ADDRetryCoordinator>
    {
      private readonly IServiceProvider<IConfigurationChannel> configurationChannelProvider;
      private readonly IServiceProvider<ADDRegistrationSender> senderProvider;
      private readonly IServiceProvider<RestRequestFactory> restRequestFactoryProvider;
      private readonly IServiceProvider<ADDSuccessfulPool> addSuccessfulPoolProvider;
      private readonly IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider;

      public ADDRetryCoordinator_Factory(
          IServiceProvider<IConfigurationChannel> configurationChannelProvider,
          IServiceProvider<ADDRegistrationSender> senderProvider,
          IServiceProvider<RestRequestFactory> restRequestFactoryProvider,
          IServiceProvider<ADDSuccessfulPool> addSuccessfulPoolProvider,
          IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider)
      {
        this.configurationChannelProvider =configurationChannelProvider;
        this.senderProvider =senderProvider;
        this.restRequestFactoryProvider =restRequestFactoryProvider;
        this.addSuccessfulPoolProvider =addSuccessfulPoolProvider;
        this.schedulerManagerProvider =schedulerManagerProvider;
      }

      public ADDRetryCoordinator Get()
      {
        return new ADDRetryCoordinator(
            configurationChannelProvider.Get(),
            senderProvider.Get(),
            restRequestFactoryProvider.Get(),
            addSuccessfulPoolProvider.Get(),
            schedulerManagerProvider.Get());
      }

      public static Factory<ADDRetryCoordinator> create(
          IServiceProvider<IConfigurationChannel> configurationChannelProvider,
          IServiceProvider<ADDRegistrationSender> senderProvider,
          IServiceProvider<RestRequestFactory> restRequestFactoryProvider,
          IServiceProvider<ADDSuccessfulPool> addSuccessfulPoolProvider,
          IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider)
      {
        return new ADDRetryCoordinator_Factory(configurationChannelProvider, senderProvider, restRequestFactoryProvider, addSuccessfulPoolProvider, schedulerManagerProvider);
      }
    }
}
