/*
 * Wraps a StackTraceHelper provider and builds a new StackTraceErrorObjectFactory around a freshly
 * requested helper on every Get call. StackTraceHelper_Factory implements that provider type, and
 * ErrorProcessor_Factory takes a provider of the object built here.
 */
using dagger.@internal;
using AlviRel.Common;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{
	public sealed class StackTraceErrorObjectFactory_Factory : Factory<StackTraceErrorObjectFactory>, IServiceProvider<StackTraceErrorObjectFactory>
	{
		private readonly IServiceProvider<StackTraceHelper> stackTraceHelperProvider;

		public StackTraceErrorObjectFactory_Factory(IServiceProvider<StackTraceHelper> stackTraceHelperProvider)
		{
			this.stackTraceHelperProvider = stackTraceHelperProvider;
		}

		public StackTraceErrorObjectFactory Get()
		{
			return new StackTraceErrorObjectFactory(stackTraceHelperProvider.Get());
		}

		public static Factory<StackTraceErrorObjectFactory> create(IServiceProvider<StackTraceHelper> stackTraceHelperProvider)
		{
			return new StackTraceErrorObjectFactory_Factory(stackTraceHelperProvider);
		}
	}
}
