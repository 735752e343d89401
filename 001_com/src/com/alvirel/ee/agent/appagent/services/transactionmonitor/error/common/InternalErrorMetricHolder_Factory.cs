/*
 * Produces InternalErrorMetricHolder instances from a MetricGenerationServiceFactory provider,
 * resolving it afresh and constructing a new holder on every Get call. ErrorProcessor_Factory
 * takes a provider of this holder type, so this factory can supply that dependency; create only
 * forwards to the constructor.
 */
using com.alvirel.ee.agent.appagent.kernel.controller.metrics;
using dagger.@internal;
using AlviRel.Common;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{
	public sealed class InternalErrorMetricHolder_Factory : Factory<InternalErrorMetricHolder>, IServiceProvider<InternalErrorMetricHolder>
	{
		private readonly IServiceProvider<MetricGenerationServiceFactory> metricGenerationServiceFactoryProvider;

		public InternalErrorMetricHolder_Factory(IServiceProvider<MetricGenerationServiceFactory> metricGenerationServiceFactoryProvider)
		{
			this.metricGenerationServiceFactoryProvider = metricGenerationServiceFactoryProvider;
		}

		public InternalErrorMetricHolder Get()
		{
			return new InternalErrorMetricHolder(metricGenerationServiceFactoryProvider.Get());
		}

		public static Factory<InternalErrorMetricHolder> create(IServiceProvider<MetricGenerationServiceFactory> metricGenerationServiceFactoryProvider)
		{
			return new InternalErrorMetricHolder_Factory(metricGenerationServiceFactoryProvider);
		}
	}
}
