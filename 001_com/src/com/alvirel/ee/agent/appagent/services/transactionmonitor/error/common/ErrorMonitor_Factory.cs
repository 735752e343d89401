/*
 * Builds ErrorMonitor instances from five providers that are captured when the factory is
 * constructed. Get asks every provider for a value on each call and passes the values positionally
 * to the ErrorMonitor constructor, so each call makes a new monitor. create is a static shortcut
 * around the constructor. StackTraceHelper_Factory and ErrorRegistry_Factory in this document
 * implement two of the matching provider types and can be passed in here.
 */
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http;
using dagger.@internal;
using AlviRel.Common;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{
	public sealed class ErrorMonitor_Factory : Factory<ErrorMonitor>, IServiceProvider<ErrorMonitor>
	{
		private readonly IServiceProvider<IConfigManager> configManagerProvider;
		private readonly IServiceProvider<StackTraceHelper> stackTraceHelperProvider;
		private readonly IServiceProvider<HTTPErrorCodeReporter> httpErrorCodeReporterProvider;
		private readonly IServiceProvider<ErrorRegistry> errorRegistryProvider;
		private readonly IServiceProvider<LoggerRuleApplier> loggerRuleApplierProvider;

		public ErrorMonitor_Factory(IServiceProvider<IConfigManager> configManagerProvider, IServiceProvider<StackTraceHelper> stackTraceHelperProvider, IServiceProvider<HTTPErrorCodeReporter> httpErrorCodeReporterProvider, IServiceProvider<ErrorRegistry> errorRegistryProvider, IServiceProvider<LoggerRuleApplier> loggerRuleApplierProvider)
		{
			this.configManagerProvider = configManagerProvider;
			this.stackTraceHelperProvider = stackTraceHelperProvider;
			this.httpErrorCodeReporterProvider = httpErrorCodeReporterProvider;
			this.errorRegistryProvider = errorRegistryProvider;
			this.loggerRuleApplierProvider = loggerRuleApplierProvider;
		}

		/// <summary>
		/// The provider order must match the ErrorMonitor constructor's parameter order, and
		/// nothing here checks that a provider returns a non-null value.
		/// </summary>
		public ErrorMonitor Get()
		{
			return new ErrorMonitor(configManagerProvider.Get(), stackTraceHelperProvider.Get(), httpErrorCodeReporterProvider.Get(), errorRegistryProvider.Get(), loggerRuleApplierProvider.Get());
		}

		public static Factory<ErrorMonitor> create(IServiceProvider<IConfigManager> configManagerProvider, IServiceProvider<StackTraceHelper> stackTraceHelperProvider, IServiceProvider<HTTPErrorCodeReporter> httpErrorCodeReporterProvider, IServiceProvider<ErrorRegistry> errorRegistryProvider, IServiceProvider<LoggerRuleApplier> loggerRuleApplierProvider)
		{
			return new ErrorMonitor_Factory(configManagerProvider, stackTraceHelperProvider, httpErrorCodeReporterProvider, errorRegistryProvider, loggerRuleApplierProvider);
		}
	}
}
