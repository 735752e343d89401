/*
 * Dependency-injection factory that builds a BackendDiscoveryConfiguration from an
 * ExitCallRegistry provider. Get asks the provider for a registry and constructs a new
 * configuration object on every call, so the factory hands out no shared instance. create is a
 * static shortcut that wraps a provider in a new factory.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig
{
	using ExitCallRegistry = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.ExitCallRegistry;

	public sealed class BackendDiscoveryConfiguration_Factory : dagger.@internal.Factory<BackendDiscoveryConfiguration>, AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig.BackendDiscoveryConfiguration>
	{
		private readonly AlviRel.Common.IServiceProvider<ExitCallRegistry> exitCallRegistryProvider;

		public BackendDiscoveryConfiguration_Factory(AlviRel.Common.IServiceProvider<ExitCallRegistry> exitCallRegistryProvider)
		{
		  this.exitCallRegistryProvider = exitCallRegistryProvider;
		}

		public BackendDiscoveryConfiguration Get()
		{
		  return new BackendDiscoveryConfiguration(exitCallRegistryProvider.Get());
		}

		public static dagger.@internal.Factory<BackendDiscoveryConfiguration> create(AlviRel.Common.IServiceProvider<ExitCallRegistry> exitCallRegistryProvider)
		{
		  return new BackendDiscoveryConfiguration_Factory(exitCallRegistryProvider);
		}
	}
}
