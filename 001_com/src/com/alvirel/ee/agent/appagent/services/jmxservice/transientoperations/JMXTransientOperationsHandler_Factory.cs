/*
 * Lets the dependency-injection container obtain JMXTransientOperationsHandler objects. The
 * factory holds no state: each Get builds a new handler with the parameterless constructor, and
 * create returns a new factory.
 */
using System;
using AlviRel.Log;
using AlviRel.Common;
using AlviRel.Common.Translation;
using AlviRel.Utils;
using AlviRel.Utils.Wrappers;

namespace com.alvirel.ee.agent.appagent.services.jmxservice.transientoperations
{
	public sealed class JMXTransientOperationsHandler_Factory : dagger.@internal.Factory<JMXTransientOperationsHandler>, IServiceProvider<JMXTransientOperationsHandler>
	{
		public JMXTransientOperationsHandler_Factory()
		{
		}

		public JMXTransientOperationsHandler Get()
		{
			return new JMXTransientOperationsHandler();
		}

		public static dagger.@internal.Factory<JMXTransientOperationsHandler> create()
		{
			return new JMXTransientOperationsHandler_Factory();
		}
	}

}
