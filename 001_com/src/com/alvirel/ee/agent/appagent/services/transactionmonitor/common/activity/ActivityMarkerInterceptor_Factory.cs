/*
 * Supplies ActivityMarkerInterceptor instances. Get builds the interceptor around a lazy handle to
 * the TransactionMonitoringService provider, then applies the stored members injector and returns
 * the injector's result. The factory keeps no instance between calls.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity {
    using dagger.@internal;
    using dagger;
    using System;
    using AlviRel.Common;

    public sealed class ActivityMarkerInterceptor_Factory : global::dagger.@internal.Factory<ActivityMarkerInterceptor>, AlviRel.Common.IServiceProvider<ActivityMarkerInterceptor> {
        private readonly dagger.MembersInjector<ActivityMarkerInterceptor> activityMarkerInterceptorMembersInjector;
        /// <summary>
        /// Get wraps this lazily rather than calling it, so the monitoring service is not requested
        /// while the marker interceptor is constructed.
        /// </summary>
        private readonly AlviRel.Common.IServiceProvider<TransactionMonitoringService> transactionMonitoringServiceProvider;
        public ActivityMarkerInterceptor_Factory(dagger.MembersInjector<ActivityMarkerInterceptor> activityMarkerInterceptorMembersInjector, AlviRel.Common.IServiceProvider<TransactionMonitoringService> transactionMonitoringServiceProvider) {
            this.activityMarkerInterceptorMembersInjector = activityMarkerInterceptorMembersInjector;
            this.transactionMonitoringServiceProvider = transactionMonitoringServiceProvider;
        }
        public ActivityMarkerInterceptor Get() {
            // Construction comes first and member injection second, so the injector always
            // receives a fully constructed object, and a fresh one on each call.
            return global::dagger.@internal.MembersInjectors.injectMembers<ActivityMarkerInterceptor>(this.activityMarkerInterceptorMembersInjector, new ActivityMarkerInterceptor(global::dagger.@internal.DoubleCheckHelper.lazy<TransactionMonitoringService>(this.transactionMonitoringServiceProvider)));
        }
        /// <summary>
        /// Static alternative to the constructor, taking the same two arguments.
        /// </summary>
        public static dagger.@internal.Factory<ActivityMarkerInterceptor> create(dagger.MembersInjector<ActivityMarkerInterceptor> activityMarkerInterceptorMembersInjector, AlviRel.Common.IServiceProvider<TransactionMonitoringService> transactionMonitoringServiceProvider) {
            return new ActivityMarkerInterceptor_Factory(activityMarkerInterceptorMembersInjector, transactionMonitoringServiceProvider);
        }
    }
}
