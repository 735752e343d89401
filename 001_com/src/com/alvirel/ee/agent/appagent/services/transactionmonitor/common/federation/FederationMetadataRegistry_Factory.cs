/*
 * Supplies FederationMetadataRegistry with no dependencies: each Get builds a separate registry
 * with its own empty maps, and create returns a new factory.
 */
using AlviRel.Common;
using System;
using System.Runtime.CompilerServices;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.federation
{
	public sealed class FederationMetadataRegistry_Factory : dagger.@internal.Factory<FederationMetadataRegistry>, IServiceProvider<FederationMetadataRegistry>
	{

		public FederationMetadataRegistry Get()
		{
			return new FederationMetadataRegistry();
		}

		public static dagger.@internal.Factory<FederationMetadataRegistry> create()
		{
			return new FederationMetadataRegistry_Factory();
		}
	}

}
