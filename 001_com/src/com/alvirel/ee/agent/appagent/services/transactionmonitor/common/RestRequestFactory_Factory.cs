/*
 * Supplies RestRequestFactory with no dependencies: each Get builds a separate instance, and
 * create returns a new factory holding no state.
 */
using AlviRel.Common;
using System;
using System.Runtime.CompilerServices;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	public sealed class RestRequestFactory_Factory : dagger.@internal.Factory<RestRequestFactory>, AlviRel.Common.IServiceProvider<RestRequestFactory>
	{

		public RestRequestFactory Get()
		{
			return new RestRequestFactory();
		}

		public static dagger.@internal.Factory<RestRequestFactory> create()
		{
			return new RestRequestFactory_Factory();
		}
	}

}
