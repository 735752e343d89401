using AlviRel.Common;
using com.alvirel.ee.agent.appagent.kernel.spi;
using dagger.@internal;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.@add
{
/// <summary>
/// A provider for ADDRegistrationChannel.
/// @generated
/// </summary>
public sealed class ADDRegistrationChannel_Factory : Factory<ADDRegistrationChannel>, IServiceProvider<ADDRegistrationChannel>
{
  private readonly IServiceProvider<IConfigurationChannel> configChannelProvider;
  private readonly IServiceProvider<RestRequestFactory> restRequestFactoryProvider;
  private readonly IServiceProvider<BTRegistrationChannelDebugHelper> btRegistrationChannelDebugHelperProvider;
  private readonly IServiceProvider<ADDRegistrationSender> addRegistrationSenderProvider;
  private readonly IServiceProvider<ADDRetryCoordinator> addRetryCoordinatorProvider;

  public ADDRegistrationChannel_Factory(
      IServiceProvider<IConfigurationChannel> configChannelProvider,
      IServiceProvider<RestRequestFactory> restRequestFactoryProvider,
      IServiceProvider<BTRegistrationChannelDebugHelper> btRegistrationChannelDebugHelperProvider,
      IServiceProvider<ADDRegistrationSender> addRegistrationSenderProvider,
      IServiceProvider<ADDRetryCoordinator> addRetryCoordinatorProvider)
  {
    this.configChannelProvider =configChannelProvider;
    this.restRequestFactoryProvider =restRequestFactoryProvider;
    this.btRegistrationChannelDebugHelperProvider =btRegistrationChannelDebugHelperProvider;
    this.addRegistrationSenderProvider =addRegistrationSenderProvider;
    this.addRetryCoordinatorProvider =addRetryCoordinatorProvider;
  }

  public ADDRegistrationChannel Get()
  {
    return new ADDRegistrationChannel(
        configChannelProvider.Get(),
        restRequestFactoryProvider.Get(),
        btRegistrationChannelDebugHelperProvider.Get(),
        addRegistrationSenderProvider.Get(),
        addRetryCoordinatorProvider.Get());
  }

  public static Factory<ADDRegistrationChannel> create(
      IServiceProvider<IConfigurationChannel> configChannelProvider,
      IServiceProvider<RestRequestFactory> restRequestFactoryProvider,
      IServiceProvider<BTRegistrationChannelDebugHelper> btRegistrationChannelDebugHelperProvider,
      IServiceProvider<ADDRegistrationSender> addRegistrationSenderProvider,
      IServiceProvider<ADDRetryCoordinator> addRetryCoordinatorProvider)
  {
    return new ADDRegistrationChannel_Factory(configChannelProvider, restRequestFactoryProvider, btRegistrationChannelDebugHelperProvider, addRegistrationSenderProvider, addRetryCoordinatorProvider);
  }
}
}
