/*
 * Builds a LoggerMessageProcessor from three stored providers, asking each for a value on every
 * Get call and returning a new processor each time. Its ErrorProcessor dependency can come from
 * ErrorProcessor_Factory, and ErrorRegistry_Factory in turn takes a provider of the processor made
 * here.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.add;
using com.alvirel.ee.agent.configuration.spi;
using dagger.@internal;
using AlviRel.Common;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{
	public sealed class LoggerMessageProcessor_Factory : Factory<LoggerMessageProcessor>, IServiceProvider<LoggerMessageProcessor>
	{
		private readonly IServiceProvider<ADDRegistrationChannel> addRegistrationChannelProvider;
		private readonly IServiceProvider<ErrorProcessor> errorProcessorProvider;
		private readonly IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider;

		public LoggerMessageProcessor_Factory(IServiceProvider<ADDRegistrationChannel> addRegistrationChannelProvider, IServiceProvider<ErrorProcessor> errorProcessorProvider, IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider)
		{
			this.addRegistrationChannelProvider = addRegistrationChannelProvider;
			this.errorProcessorProvider = errorProcessorProvider;
			this.schedulerManagerProvider = schedulerManagerProvider;
		}

		/// <summary>
		/// Order matters here: the ADD registration channel comes first, then the error processor,
		/// then the scheduler manager, matching the positional parameters of the
		/// LoggerMessageProcessor constructor.
		/// </summary>
		public LoggerMessageProcessor Get()
		{
			return new LoggerMessageProcessor(addRegistrationChannelProvider.Get(), errorProcessorProvider.Get(), schedulerManagerProvider.Get());
		}

		public static Factory<LoggerMessageProcessor> create(IServiceProvider<ADDRegistrationChannel> addRegistrationChannelProvider, IServiceProvider<ErrorProcessor> errorProcessorProvider, IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider)
		{
			return new LoggerMessageProcessor_Factory(addRegistrationChannelProvider, errorProcessorProvider, schedulerManagerProvider);
		}
	}
}
