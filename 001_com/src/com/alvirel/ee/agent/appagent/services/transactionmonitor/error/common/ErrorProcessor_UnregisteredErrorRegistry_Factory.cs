/*
 * Creates a new ErrorProcessor.UnregisteredErrorRegistry on every Get call and keeps no state of
 * its own, so it can feed the unregistered-registry provider of ErrorProcessor_Factory.
 */
using AlviRel.Common;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{
	public sealed class ErrorProcessor_UnregisteredErrorRegistry_Factory : dagger.@internal.Factory<ErrorProcessor.UnregisteredErrorRegistry>, IServiceProvider<ErrorProcessor.UnregisteredErrorRegistry>
	{

		public ErrorProcessor.UnregisteredErrorRegistry Get()
		{
			return new ErrorProcessor.UnregisteredErrorRegistry();
		}

		public static dagger.@internal.Factory<ErrorProcessor.UnregisteredErrorRegistry> create()
		{
			return new ErrorProcessor_UnregisteredErrorRegistry_Factory();
		}
	}
}
