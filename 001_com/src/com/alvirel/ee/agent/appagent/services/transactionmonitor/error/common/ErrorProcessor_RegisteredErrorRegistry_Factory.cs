/*
 * Returns a new ErrorProcessor.RegisteredErrorRegistry on each Get call and matches the
 * registered-registry provider that ErrorProcessor_Factory expects; the factory holds no state of
 * its own.
 */
using AlviRel.Common;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{
	public sealed class ErrorProcessor_RegisteredErrorRegistry_Factory : dagger.@internal.Factory<ErrorProcessor.RegisteredErrorRegistry>, IServiceProvider<ErrorProcessor.RegisteredErrorRegistry>
	{

		public ErrorProcessor.RegisteredErrorRegistry Get()
		{
			return new ErrorProcessor.RegisteredErrorRegistry();
		}

		public static dagger.@internal.Factory<ErrorProcessor.RegisteredErrorRegistry> create()
		{
			return new ErrorProcessor_RegisteredErrorRegistry_Factory();
		}
	}
}
