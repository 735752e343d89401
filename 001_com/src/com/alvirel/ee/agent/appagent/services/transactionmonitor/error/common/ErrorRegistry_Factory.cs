/*
 * Builds an ErrorRegistry from six providers stored at construction. Each Get call resolves five
 * of them and wraps the transaction monitoring service provider with DoubleCheckHelper.lazy
 * instead. The factory sits above ErrorProcessor_Factory and LoggerMessageProcessor_Factory, since
 * it takes providers for both of their products, and below ErrorMonitor_Factory, which takes an
 * ErrorRegistry provider. Each Get yields a new registry, and create only wraps the constructor.
 */
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.agentdiagnostics.safety;
using com.alvirel.ee.agent.configuration.spi;
using dagger.@internal;
using AlviRel.Common;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{
	public sealed class ErrorRegistry_Factory : Factory<ErrorRegistry>, IServiceProvider<ErrorRegistry>
	{
		private readonly IServiceProvider<IConfigManager> configManagerProvider;
		private readonly IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider;
		private readonly IServiceProvider<ErrorProcessor> errorProcessorProvider;
		private readonly IServiceProvider<AgentErrorProcessor> agentErrorProcessorProvider;
		private readonly IServiceProvider<LoggerMessageProcessor> loggerMessageProcessorProvider;
		/// <summary>
		/// This factory never resolves this provider; Get hands the provider itself to
		/// DoubleCheckHelper.lazy, just as ErrorProcessor_Factory does with the same service.
		/// </summary>
		private readonly IServiceProvider<TransactionMonitoringService> tmsProvider;

		public ErrorRegistry_Factory(IServiceProvider<IConfigManager> configManagerProvider, IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider, IServiceProvider<ErrorProcessor> errorProcessorProvider, IServiceProvider<AgentErrorProcessor> agentErrorProcessorProvider, IServiceProvider<LoggerMessageProcessor> loggerMessageProcessorProvider, IServiceProvider<TransactionMonitoringService> tmsProvider)
		{
			this.configManagerProvider = configManagerProvider;
			this.schedulerManagerProvider = schedulerManagerProvider;
			this.errorProcessorProvider = errorProcessorProvider;
			this.agentErrorProcessorProvider = agentErrorProcessorProvider;
			this.loggerMessageProcessorProvider = loggerMessageProcessorProvider;
			this.tmsProvider = tmsProvider;
		}

		/// <summary>
		/// Argument order follows the ErrorRegistry constructor. The error processor and the logger
		/// message processor are requested separately, even though LoggerMessageProcessor also
		/// takes an ErrorProcessor, so whether both share one processor depends on what the
		/// providers return.
		/// </summary>
		public ErrorRegistry Get()
		{
			return new ErrorRegistry(configManagerProvider.Get(), schedulerManagerProvider.Get(), errorProcessorProvider.Get(), agentErrorProcessorProvider.Get(), loggerMessageProcessorProvider.Get(), DoubleCheckHelper.lazy<TransactionMonitoringService>(tmsProvider));
		}

		public static Factory<ErrorRegistry> create(IServiceProvider<IConfigManager> configManagerProvider, IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider, IServiceProvider<ErrorProcessor> errorProcessorProvider, IServiceProvider<AgentErrorProcessor> agentErrorProcessorProvider, IServiceProvider<LoggerMessageProcessor> loggerMessageProcessorProvider, IServiceProvider<TransactionMonitoringService> tmsProvider)
		{
			return new ErrorRegistry_Factory(configManagerProvider, schedulerManagerProvider, errorProcessorProvider, agentErrorProcessorProvider, loggerMessageProcessorProvider, tmsProvider);
		}
	}
}
