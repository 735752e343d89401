/*
 * Gives the dependency-injection container a stateless factory whose Get constructs a fresh
 * InstanceCounterFactory each time and whose static create returns a new factory of this kind.
 */
using System;
using AlviRel.Log;
using AlviRel.Common;
using AlviRel.Common.Translation;
using AlviRel.Utils;
using AlviRel.Utils.Wrappers;

namespace com.alvirel.ee.agent.appagent.services.objectmonitor.memory.instancecount
{
	public sealed class InstanceCounterFactory_Factory : dagger.@internal.Factory<InstanceCounterFactory>, IServiceProvider<InstanceCounterFactory>
	{
		public InstanceCounterFactory_Factory()
		{
		}

		public InstanceCounterFactory Get()
		{
			return new InstanceCounterFactory();
		}

		public static dagger.@internal.Factory<InstanceCounterFactory> create()
		{
			return new InstanceCounterFactory_Factory();
		}
	}

}
