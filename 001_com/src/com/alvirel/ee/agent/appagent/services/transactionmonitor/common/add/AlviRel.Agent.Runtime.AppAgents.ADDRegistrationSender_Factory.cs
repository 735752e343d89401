using AlviRel.Common;
using com.alvirel.ee.agent.appagent.kernel.spi;
using dagger.@internal;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.@add
{
/// <summary>
/// A provider for ADDRegistrationSender.
/// @generated
/// </summary>
public sealed class ADDRegistrationSender_Factory : Factory<ADDRegistrationSender>, IServiceProvider<ADDRegistrationSender>
{
  private readonly IServiceProvider<IConfigurationChannel> configurationChannelProvider;
  private readonly IServiceProvider<RestRequestFactory> restRequestFactoryProvider;

  public ADDRegistrationSender_Factory(
      IServiceProvider<IConfigurationChannel> configurationChannelProvider,
      IServiceProvider<RestRequestFactory> restRequestFactoryProvider)
  {
    this.configurationChannelProvider =configurationChannelProvider;
    this.restRequestFactoryProvider =restRequestFactoryProvider;
  }

  public ADDRegistrationSender Get()
  {
    return new ADDRegistrationSender(
        configurationChannelProvider.Get(),
        restRequestFactoryProvider.Get());
  }

  public static Factory<ADDRegistrationSender> create(
      IServiceProvider<IConfigurationChannel> configurationChannelProvider,
      IServiceProvider<RestRequestFactory> restRequestFactoryProvider)
  {
    return new ADDRegistrationSender_Factory(configurationChannelProvider, restRequestFactoryProvider);
  }
}
}
