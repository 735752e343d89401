/*
 * Supplies ActivityProducerOutgoingCorrelationInterceptor objects to the dependency graph. The
 * factory holds a members injector and a provider for the transaction monitoring service. Get
 * builds a fresh interceptor around DoubleCheckHelper.lazy applied to that provider, then lets
 * MembersInjectors.injectMembers fill its injected members and returns the result. Nothing is
 * cached here, so any sharing of one interceptor must be arranged by the caller.
 */
using System;
using dagger.@internal;
using MembersInjectors = dagger.@internal.MembersInjectors;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity
{
    public sealed class ActivityProducerOutgoingCorrelationInterceptor_Factory : Factory<ActivityProducerOutgoingCorrelationInterceptor>, AlviRel.Common.IServiceProvider<ActivityProducerOutgoingCorrelationInterceptor>
    {
        private readonly dagger.MembersInjector<ActivityProducerOutgoingCorrelationInterceptor> activityProducerOutgoingCorrelationInterceptorMembersInjector;
        /// <summary>
        /// Never resolved by this factory itself; it is only handed to DoubleCheckHelper.lazy in
        /// Get.
        /// </summary>
        private readonly AlviRel.Common.IServiceProvider<TransactionMonitoringService> transactionMonitoringServiceProvider;

        public ActivityProducerOutgoingCorrelationInterceptor_Factory(dagger.MembersInjector<ActivityProducerOutgoingCorrelationInterceptor> activityProducerOutgoingCorrelationInterceptorMembersInjector,
            AlviRel.Common.IServiceProvider<TransactionMonitoringService> transactionMonitoringServiceProvider)
        {
            this.activityProducerOutgoingCorrelationInterceptorMembersInjector = activityProducerOutgoingCorrelationInterceptorMembersInjector;
            this.transactionMonitoringServiceProvider = transactionMonitoringServiceProvider;
        }

        public ActivityProducerOutgoingCorrelationInterceptor Get()
        {
            // Order matters: the constructor runs first with the lazy service, and only the
            // finished object reaches the members injector.
            return MembersInjectors.injectMembers<ActivityProducerOutgoingCorrelationInterceptor>(this.activityProducerOutgoingCorrelationInterceptorMembersInjector,
                new ActivityProducerOutgoingCorrelationInterceptor(DoubleCheckHelper.lazy<TransactionMonitoringService>(this.transactionMonitoringServiceProvider)));
        }

        public static Factory<ActivityProducerOutgoingCorrelationInterceptor> create(
            dagger.MembersInjector<ActivityProducerOutgoingCorrelationInterceptor> activityProducerOutgoingCorrelationInterceptorMembersInjector,
            AlviRel.Common.IServiceProvider<TransactionMonitoringService> transactionMonitoringServiceProvider)
        {
            return new ActivityProducerOutgoingCorrelationInterceptor_Factory(activityProducerOutgoingCorrelationInterceptorMembersInjector, transactionMonitoringServiceProvider);
        }
    }
}
