/*
 * Builds ActivityProcessingLoopInterceptor instances for a dagger-style object graph. Get
 * constructs a new interceptor on every call. It passes the transaction monitoring service through
 * DoubleCheckHelper.lazy and the async correlation repository resolved at once with Get(). It then
 * runs the members injector over the result before returning it. The factory itself caches
 * nothing, and the static create method only wraps the three providers in a new factory.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.async.correlation;
using dagger.@internal;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity
{
    public sealed class ActivityProcessingLoopInterceptor_Factory : Factory<ActivityProcessingLoopInterceptor>, AlviRel.Common.IServiceProvider<ActivityProcessingLoopInterceptor>
    {
        /// <summary>
        /// Applied to each instance only after construction, so members it sets are not yet filled
        /// while the interceptor's constructor runs.
        /// </summary>
        private readonly dagger.MembersInjector<ActivityProcessingLoopInterceptor> activityProcessingLoopInterceptorMembersInjector;
        private readonly AlviRel.Common.IServiceProvider<TransactionMonitoringService> transactionMonitoringServiceProvider;
        /// <summary>
        /// Resolved with Get() on every call to Get, unlike the monitoring service, which is handed
        /// over unresolved.
        /// </summary>
        private readonly AlviRel.Common.IServiceProvider<AsyncCorrelationADDRepository> asyncCorrelationADDRepositoryProvider;

        public ActivityProcessingLoopInterceptor_Factory(
            dagger.MembersInjector<ActivityProcessingLoopInterceptor> activityProcessingLoopInterceptorMembersInjector,
            AlviRel.Common.IServiceProvider<TransactionMonitoringService> transactionMonitoringServiceProvider,
            AlviRel.Common.IServiceProvider<AsyncCorrelationADDRepository> asyncCorrelationADDRepositoryProvider)
        {
            this.activityProcessingLoopInterceptorMembersInjector = activityProcessingLoopInterceptorMembersInjector;
            this.transactionMonitoringServiceProvider = transactionMonitoringServiceProvider;
            this.asyncCorrelationADDRepositoryProvider = asyncCorrelationADDRepositoryProvider;
        }

        public ActivityProcessingLoopInterceptor Get()
        {
            return MembersInjectors.injectMembers<ActivityProcessingLoopInterceptor>(this.activityProcessingLoopInterceptorMembersInjector, new ActivityProcessingLoopInterceptor(DoubleCheckHelper.lazy<TransactionMonitoringService>(this.transactionMonitoringServiceProvider), this.asyncCorrelationADDRepositoryProvider.Get()));
        }

        /// <summary>
        /// Static entry point for graph wiring; it returns the factory typed as Factory, so callers
        /// see only the Get contract.
        /// </summary>
        public static Factory<ActivityProcessingLoopInterceptor> create(dagger.MembersInjector<ActivityProcessingLoopInterceptor> activityProcessingLoopInterceptorMembersInjector, AlviRel.Common.IServiceProvider<TransactionMonitoringService> transactionMonitoringServiceProvider, AlviRel.Common.IServiceProvider<AsyncCorrelationADDRepository> asyncCorrelationADDRepositoryProvider)
        {
            return new ActivityProcessingLoopInterceptor_Factory(activityProcessingLoopInterceptorMembersInjector, transactionMonitoringServiceProvider, asyncCorrelationADDRepositoryProvider);
        }
    }
}
