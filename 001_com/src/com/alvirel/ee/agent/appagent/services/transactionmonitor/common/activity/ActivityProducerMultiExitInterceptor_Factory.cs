/*
 * Produces ActivityProducerMultiExitInterceptor instances on demand. Each Get call creates a new
 * interceptor whose only constructor argument is the transaction monitoring service wrapped by
 * DoubleCheckHelper.lazy, rather than a service resolved with Get(). Get then passes that instance
 * through the members injector and returns what injectMembers gives back.
 */
using dagger.@internal;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity
{
    public sealed class ActivityProducerMultiExitInterceptor_Factory : Factory<ActivityProducerMultiExitInterceptor>, AlviRel.Common.IServiceProvider<ActivityProducerMultiExitInterceptor>
    {
        private readonly dagger.MembersInjector<ActivityProducerMultiExitInterceptor> activityProducerMultiExitInterceptorMembersInjector;
        private readonly AlviRel.Common.IServiceProvider<TransactionMonitoringService> transactionMonitoringServiceProvider;

        public ActivityProducerMultiExitInterceptor_Factory(
            dagger.MembersInjector<ActivityProducerMultiExitInterceptor> activityProducerMultiExitInterceptorMembersInjector,
            AlviRel.Common.IServiceProvider<TransactionMonitoringService> transactionMonitoringServiceProvider)
        {
            this.activityProducerMultiExitInterceptorMembersInjector = activityProducerMultiExitInterceptorMembersInjector;
            this.transactionMonitoringServiceProvider = transactionMonitoringServiceProvider;
        }

        /// <summary>
        /// Construction happens before member injection, and no instance is kept, so two calls
        /// yield two distinct interceptors.
        /// </summary>
        public ActivityProducerMultiExitInterceptor Get()
        {
            return MembersInjectors.injectMembers<ActivityProducerMultiExitInterceptor>(this.activityProducerMultiExitInterceptorMembersInjector, new ActivityProducerMultiExitInterceptor(DoubleCheckHelper.lazy<TransactionMonitoringService>(this.transactionMonitoringServiceProvider)));
        }

        /// <summary>
        /// Used where the graph is wired; it only stores the two arguments in a new factory.
        /// </summary>
        public static Factory<ActivityProducerMultiExitInterceptor> create(dagger.MembersInjector<ActivityProducerMultiExitInterceptor> activityProducerMultiExitInterceptorMembersInjector, AlviRel.Common.IServiceProvider<TransactionMonitoringService> transactionMonitoringServiceProvider)
        {
            return new ActivityProducerMultiExitInterceptor_Factory(activityProducerMultiExitInterceptorMembersInjector, transactionMonitoringServiceProvider);
        }
    }
}
