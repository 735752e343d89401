/*
 * Produces ActivityInProcessConsumerInterceptor instances from three stored collaborators: a
 * members injector, a TransactionMonitoringService provider and an AsyncCorrelationADDRepository
 * provider. Get constructs the interceptor with the monitoring service behind a lazy wrapper and
 * the repository obtained directly. It then runs member injection on the interceptor and returns
 * the injector's result. Building the factory itself touches none of the providers.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity {
    using dagger.@internal;
    using dagger;
    using System;
    using AlviRel.Common;

    public sealed class ActivityInProcessConsumerInterceptor_Factory : global::dagger.@internal.Factory<ActivityInProcessConsumerInterceptor>, AlviRel.Common.IServiceProvider<ActivityInProcessConsumerInterceptor> {
        private readonly dagger.MembersInjector<ActivityInProcessConsumerInterceptor> activityInProcessConsumerInterceptorMembersInjector;
        private readonly AlviRel.Common.IServiceProvider<TransactionMonitoringService> transactionMonitoringServiceProvider;
        /// <summary>
        /// Unlike the monitoring service provider, this one is called eagerly on every Get.
        /// </summary>
        private readonly AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.async.correlation.AsyncCorrelationADDRepository> asyncCorrelationADDRepositoryProvider;
        public ActivityInProcessConsumerInterceptor_Factory(dagger.MembersInjector<ActivityInProcessConsumerInterceptor> activityInProcessConsumerInterceptorMembersInjector, AlviRel.Common.IServiceProvider<TransactionMonitoringService> transactionMonitoringServiceProvider, AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.async.correlation.AsyncCorrelationADDRepository> asyncCorrelationADDRepositoryProvider) {
            this.activityInProcessConsumerInterceptorMembersInjector = activityInProcessConsumerInterceptorMembersInjector;
            this.transactionMonitoringServiceProvider = transactionMonitoringServiceProvider;
            this.asyncCorrelationADDRepositoryProvider = asyncCorrelationADDRepositoryProvider;
        }
        public ActivityInProcessConsumerInterceptor Get() {
            // The two dependencies are handled differently. The repository provider's Get runs
            // now, before the constructor, so the repository must be obtainable at this point. The
            // monitoring service is only wrapped and is fetched later through the lazy handle. If
            // the repository provider throws, no interceptor is created.
            return global::dagger.@internal.MembersInjectors.injectMembers<ActivityInProcessConsumerInterceptor>(this.activityInProcessConsumerInterceptorMembersInjector, new ActivityInProcessConsumerInterceptor(global::dagger.@internal.DoubleCheckHelper.lazy<TransactionMonitoringService>(this.transactionMonitoringServiceProvider), this.asyncCorrelationADDRepositoryProvider.Get()));
        }
        /// <summary>
        /// Same as the constructor; the argument order matches the three fields.
        /// </summary>
        public static dagger.@internal.Factory<ActivityInProcessConsumerInterceptor> create(dagger.MembersInjector<ActivityInProcessConsumerInterceptor> activityInProcessConsumerInterceptorMembersInjector, AlviRel.Common.IServiceProvider<TransactionMonitoringService> transactionMonitoringServiceProvider, AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.async.correlation.AsyncCorrelationADDRepository> asyncCorrelationADDRepositoryProvider) {
            return new ActivityInProcessConsumerInterceptor_Factory(activityInProcessConsumerInterceptorMembersInjector, transactionMonitoringServiceProvider, asyncCorrelationADDRepositoryProvider);
        }
    }
}
