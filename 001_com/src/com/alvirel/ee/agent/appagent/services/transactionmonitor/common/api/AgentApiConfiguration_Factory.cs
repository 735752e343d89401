/*
 * Builds AgentApiConfiguration instances for the dependency container, each one from the
 * IConfigManager that the stored provider returns when Get runs.
 */
using AlviRel.Common;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.api;
using dagger.@internal;
using JetBrains.Annotations;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.api
{
  public sealed class AgentApiConfiguration_Factory : Factory<AgentApiConfiguration>, IServiceProvider<AgentApiConfiguration>
  {
    /// <summary>
    /// Held as a provider rather than an IConfigManager, so the config manager is requested only
    /// when Get is called, and again on every call.
    /// </summary>
    private readonly IServiceProvider<IConfigManager> configManagerProvider;

    public AgentApiConfiguration_Factory(IServiceProvider<IConfigManager> configManagerProvider)
    {
      this.configManagerProvider = configManagerProvider;
    }

    public AgentApiConfiguration Get()
    {
      return new AgentApiConfiguration(this.configManagerProvider.Get());
    }

    [PublicAPI]
    public static Factory<AgentApiConfiguration> create(IServiceProvider<IConfigManager> configManagerProvider)
    {
      return new AgentApiConfiguration_Factory(configManagerProvider);
    }
  }
}
