/*
 * Creates StackTraceHelper instances in two steps. First the constructor receives a
 * GeneratedClassChecker from its provider; then the new object is passed, with the stored members
 * injector, to MembersInjectors.injectMembers, and Get returns that call's result. Each call
 * builds a new helper, and ErrorMonitor_Factory and StackTraceErrorObjectFactory_Factory both take
 * providers of this type.
 */
using dagger;
using dagger.@internal;
using AlviRel.Common;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{
	public sealed class StackTraceHelper_Factory : Factory<StackTraceHelper>, IServiceProvider<StackTraceHelper>
	{
		private readonly MembersInjector<StackTraceHelper> stackTraceHelperMembersInjector;
		private readonly IServiceProvider<GeneratedClassChecker> generatedClassCheckerProvider;

		public StackTraceHelper_Factory(MembersInjector<StackTraceHelper> stackTraceHelperMembersInjector, IServiceProvider<GeneratedClassChecker> generatedClassCheckerProvider)
		{
			this.stackTraceHelperMembersInjector = stackTraceHelperMembersInjector;
			this.generatedClassCheckerProvider = generatedClassCheckerProvider;
		}

		public StackTraceHelper Get()
		{
			return MembersInjectors.injectMembers<StackTraceHelper>(stackTraceHelperMembersInjector, new StackTraceHelper(generatedClassCheckerProvider.Get()));
		}

		public static Factory<StackTraceHelper> create(MembersInjector<StackTraceHelper> stackTraceHelperMembersInjector, IServiceProvider<GeneratedClassChecker> generatedClassCheckerProvider)
		{
			return new StackTraceHelper_Factory(stackTraceHelperMembersInjector, generatedClassCheckerProvider);
		}
	}
}
