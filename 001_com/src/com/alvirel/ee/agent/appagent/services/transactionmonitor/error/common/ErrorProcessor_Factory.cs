/*
 * Assembles an ErrorProcessor from eleven providers held since construction. Get resolves ten of
 * them on each call, so every call builds a new processor around freshly requested dependencies.
 * The transaction monitoring service provider is wrapped with DoubleCheckHelper.lazy instead of
 * being resolved. The four nested ErrorProcessor types it needs can come from the parameterless
 * factories in this document. ErrorRegistry_Factory and LoggerMessageProcessor_Factory each take
 * an ErrorProcessor provider, so this factory sits beneath them, and create only forwards to the
 * constructor.
 */
using com.alvirel.ee.agent.appagent.kernel.controller.events;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.add;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http;
using com.alvirel.ee.agent.configuration.spi;
using dagger.@internal;
using AlviRel.Common;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{
	public sealed class ErrorProcessor_Factory : Factory<ErrorProcessor>, IServiceProvider<ErrorProcessor>
	{
		private readonly IServiceProvider<ADDRegistrationChannel> addRegistrationChannelProvider;
		private readonly IServiceProvider<EventGenerationServiceFactory> eventServiceProvider;
		/// <summary>
		/// This is kept as a provider rather than a value because Get passes it to
		/// DoubleCheckHelper.lazy. This factory therefore never calls tmsProvider.Get itself, and
		/// when the service is resolved is left to the lazy wrapper.
		/// </summary>
		private readonly IServiceProvider<TransactionMonitoringService> tmsProvider;
		private readonly IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider;
		private readonly IServiceProvider<HTTPErrorCodeReporter> errorCodeInterceptorHelperProvider;
		private readonly IServiceProvider<StackTraceErrorObjectFactory> stackTraceErrorObjectFactoryProvider;
		private readonly IServiceProvider<InternalErrorMetricHolder> internalErrorMetricHolderProvider;
		/// <summary>
		/// This and the three providers below are for nested ErrorProcessor types, which the
		/// parameterless factories in this document can supply; each of those factories returns a
		/// new instance per Get.
		/// </summary>
		private readonly IServiceProvider<ErrorProcessor.EventCounter> eventCounterProvider;
		private readonly IServiceProvider<ErrorProcessor.UnregisteredErrorRegistry> unregisteredErrorRegistryProvider;
		private readonly IServiceProvider<ErrorProcessor.RegisteredErrorRegistry> registeredErrorRegistryProvider;
		private readonly IServiceProvider<ErrorProcessor.PurgedApplicationDiagnosticData> purgedApplicationDiagnosticDataProvider;

		public ErrorProcessor_Factory(IServiceProvider<ADDRegistrationChannel> addRegistrationChannelProvider, IServiceProvider<EventGenerationServiceFactory> eventServiceProvider, IServiceProvider<TransactionMonitoringService> tmsProvider, IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider, IServiceProvider<HTTPErrorCodeReporter> errorCodeInterceptorHelperProvider, IServiceProvider<StackTraceErrorObjectFactory> stackTraceErrorObjectFactoryProvider, IServiceProvider<InternalErrorMetricHolder> internalErrorMetricHolderProvider, IServiceProvider<ErrorProcessor.EventCounter> eventCounterProvider, IServiceProvider<ErrorProcessor.UnregisteredErrorRegistry> unregisteredErrorRegistryProvider, IServiceProvider<ErrorProcessor.RegisteredErrorRegistry> registeredErrorRegistryProvider, IServiceProvider<ErrorProcessor.PurgedApplicationDiagnosticData> purgedApplicationDiagnosticDataProvider)
		{
			this.addRegistrationChannelProvider = addRegistrationChannelProvider;
			this.eventServiceProvider = eventServiceProvider;
			this.tmsProvider = tmsProvider;
			this.schedulerManagerProvider = schedulerManagerProvider;
			this.errorCodeInterceptorHelperProvider = errorCodeInterceptorHelperProvider;
			this.stackTraceErrorObjectFactoryProvider = stackTraceErrorObjectFactoryProvider;
			this.internalErrorMetricHolderProvider = internalErrorMetricHolderProvider;
			this.eventCounterProvider = eventCounterProvider;
			this.unregisteredErrorRegistryProvider = unregisteredErrorRegistryProvider;
			this.registeredErrorRegistryProvider = registeredErrorRegistryProvider;
			this.purgedApplicationDiagnosticDataProvider = purgedApplicationDiagnosticDataProvider;
		}

		/// <summary>
		/// Arguments are passed positionally in field order, so adding a dependency means updating
		/// the field, both constructor signatures, create and this call together. The lazy wrapper
		/// sits third to match the constructor's third parameter.
		/// </summary>
		public ErrorProcessor Get()
		{
			return new ErrorProcessor(addRegistrationChannelProvider.Get(), eventServiceProvider.Get(), DoubleCheckHelper.lazy<TransactionMonitoringService>(tmsProvider), schedulerManagerProvider.Get(), errorCodeInterceptorHelperProvider.Get(), stackTraceErrorObjectFactoryProvider.Get(), internalErrorMetricHolderProvider.Get(), eventCounterProvider.Get(), unregisteredErrorRegistryProvider.Get(), registeredErrorRegistryProvider.Get(), purgedApplicationDiagnosticDataProvider.Get());
		}

		/// <summary>
		/// This static entry point returns the factory typed as Factory&lt;ErrorProcessor&gt; and
		/// does no validation. A null provider other than tmsProvider fails only when Get calls it.
		/// </summary>
		public static Factory<ErrorProcessor> create(IServiceProvider<ADDRegistrationChannel> addRegistrationChannelProvider, IServiceProvider<EventGenerationServiceFactory> eventServiceProvider, IServiceProvider<TransactionMonitoringService> tmsProvider, IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider, IServiceProvider<HTTPErrorCodeReporter> errorCodeInterceptorHelperProvider, IServiceProvider<StackTraceErrorObjectFactory> stackTraceErrorObjectFactoryProvider, IServiceProvider<InternalErrorMetricHolder> internalErrorMetricHolderProvider, IServiceProvider<ErrorProcessor.EventCounter> eventCounterProvider, IServiceProvider<ErrorProcessor.UnregisteredErrorRegistry> unregisteredErrorRegistryProvider, IServiceProvider<ErrorProcessor.RegisteredErrorRegistry> registeredErrorRegistryProvider, IServiceProvider<ErrorProcessor.PurgedApplicationDiagnosticData> purgedApplicationDiagnosticDataProvider)
		{
			return new ErrorProcessor_Factory(addRegistrationChannelProvider, eventServiceProvider, tmsProvider, schedulerManagerProvider, errorCodeInterceptorHelperProvider, stackTraceErrorObjectFactoryProvider, internalErrorMetricHolderProvider, eventCounterProvider, unregisteredErrorRegistryProvider, registeredErrorRegistryProvider, purgedApplicationDiagnosticDataProvider);
		}
	}
}
