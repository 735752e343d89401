/*
 * Supplies OtelBridge with no dependencies: each Get call constructs a separate instance, and
 * create returns a new factory.
 */
using AlviRel.Common;
using System;
using System.Runtime.CompilerServices;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	public sealed class OtelBridge_Factory : dagger.@internal.Factory<OtelBridge>, IServiceProvider<OtelBridge>
	{

		public OtelBridge Get()
		{
			return new OtelBridge();
		}

		public static dagger.@internal.Factory<OtelBridge> create()
		{
			return new OtelBridge_Factory();
		}
	}

}
