/*
 * Builds a BackendRegistrationDelegate around the ExitCallRegistry that the stored provider
 * supplies. Each Get call asks the provider again and constructs a new delegate, so whether
 * delegates share one registry depends on that provider. The create method only returns a new
 * factory for the same provider.
 */
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall
{
	public sealed class BackendRegistrationDelegate_Factory : dagger.@internal.Factory<BackendRegistrationDelegate>, AlviRel.Common.IServiceProvider<BackendRegistrationDelegate>
	{
		private readonly AlviRel.Common.IServiceProvider<ExitCallRegistry> exitCallRegistryProvider;

		public BackendRegistrationDelegate_Factory(AlviRel.Common.IServiceProvider<ExitCallRegistry> exitCallRegistryProvider)
		{
			this.exitCallRegistryProvider = exitCallRegistryProvider;
		}

		public BackendRegistrationDelegate Get()
		{
		  return new BackendRegistrationDelegate(exitCallRegistryProvider.Get());
		}

		public static dagger.@internal.Factory<BackendRegistrationDelegate> create(AlviRel.Common.IServiceProvider<ExitCallRegistry> exitCallRegistryProvider)
		{
		  return new BackendRegistrationDelegate_Factory(exitCallRegistryProvider);
		}
	}
}
