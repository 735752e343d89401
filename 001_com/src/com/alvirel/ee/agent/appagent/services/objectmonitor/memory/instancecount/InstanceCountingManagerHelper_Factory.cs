/*
 * Gives the dependency-injection container a stateless factory: each Get builds a new
 * InstanceCountingManagerHelper with its parameterless constructor, and the static create returns
 * a new factory.
 */
using System;
using AlviRel.Log;
using AlviRel.Common;
using AlviRel.Common.Translation;
using AlviRel.Utils;
using AlviRel.Utils.Wrappers;

namespace com.alvirel.ee.agent.appagent.services.objectmonitor.memory.instancecount
{
	public sealed class InstanceCountingManagerHelper_Factory : dagger.@internal.Factory<InstanceCountingManagerHelper>, IServiceProvider<InstanceCountingManagerHelper>
	{
		public InstanceCountingManagerHelper_Factory()
		{
		}

		public InstanceCountingManagerHelper Get()
		{
			return new InstanceCountingManagerHelper();
		}

		public static dagger.@internal.Factory<InstanceCountingManagerHelper> create()
		{
			return new InstanceCountingManagerHelper_Factory();
		}
	}

}
