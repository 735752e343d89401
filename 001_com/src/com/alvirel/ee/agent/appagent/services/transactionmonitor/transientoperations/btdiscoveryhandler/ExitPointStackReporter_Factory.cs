/*
 * Builds ExitPointStackReporter instances for dependency injection. Each Get constructs a new
 * reporter with the configuration channel the provider supplies at that moment, then runs the
 * members injector on it before returning it. The static create method is shorthand for the
 * constructor.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.transientoperations.btdiscoveryhandler
{
  public sealed class ExitPointStackReporter_Factory : dagger.@internal.Factory<ExitPointStackReporter>, AlviRel.Common.IServiceProvider<ExitPointStackReporter>
  {
    private readonly dagger.MembersInjector<ExitPointStackReporter> exitPointStackReporterMembersInjector;
    private readonly AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.kernel.spi.IConfigurationChannel> configurationChannelProvider;
    public ExitPointStackReporter_Factory(dagger.MembersInjector<ExitPointStackReporter> exitPointStackReporterMembersInjector, AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.kernel.spi.IConfigurationChannel> configurationChannelProvider) {
      this.exitPointStackReporterMembersInjector = exitPointStackReporterMembersInjector;
      this.configurationChannelProvider = configurationChannelProvider;
    }

    public ExitPointStackReporter Get()
    {
      // The provider is queried on every Get call. Member injection runs after construction, so
      // injected members are not yet set inside the reporter's constructor.
      return dagger.@internal.MembersInjectors.injectMembers(this.exitPointStackReporterMembersInjector, new ExitPointStackReporter(configurationChannelProvider.Get()));
    }    

    public static dagger.@internal.Factory<ExitPointStackReporter> create(dagger.MembersInjector<ExitPointStackReporter> exitPointStackReporterMembersInjector, AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.kernel.spi.IConfigurationChannel> configurationChannelProvider)
    {
      return new ExitPointStackReporter_Factory(exitPointStackReporterMembersInjector, configurationChannelProvider);
    }
  }
}
