/*
 * Supplies FederationMetadataRegistrationDelegate for dependency injection, building a new
 * delegate on each Get around the registry its provider returns. Pending and registered state
 * lives in that registry, so delegates share it only when the provider hands back the same
 * registry object.
 */
using AlviRel.Common;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.federation
{

	public sealed class FederationMetadataRegistrationDelegate_Factory : dagger.@internal.Factory<FederationMetadataRegistrationDelegate>, IServiceProvider<FederationMetadataRegistrationDelegate>
	{
		private readonly IServiceProvider<FederationMetadataRegistry> metadataRegistryProvider;

		public FederationMetadataRegistrationDelegate_Factory(IServiceProvider<FederationMetadataRegistry> metadataRegistryProvider)
		{
			this.metadataRegistryProvider = metadataRegistryProvider;
		}

		public FederationMetadataRegistrationDelegate Get()
		{
			return new FederationMetadataRegistrationDelegate(metadataRegistryProvider.Get());
		}

		public static dagger.@internal.Factory<FederationMetadataRegistrationDelegate> create(IServiceProvider<FederationMetadataRegistry> metadataRegistryProvider)
		{
			return new FederationMetadataRegistrationDelegate_Factory(metadataRegistryProvider);
		}
	}

}
