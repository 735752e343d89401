/*
 * Makes ActivityInProcessProducerInterceptor instances for the Factory and IServiceProvider
 * contracts. Get creates the interceptor with a lazily resolved TransactionMonitoringService, then
 * runs the stored members injector over it and returns what the injector gives back.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity {
    using dagger.@internal;
    using dagger;
    using System;
    using AlviRel.Common;

    public sealed class ActivityInProcessProducerInterceptor_Factory : global::dagger.@internal.Factory<ActivityInProcessProducerInterceptor>, AlviRel.Common.IServiceProvider<ActivityInProcessProducerInterceptor> {
        private readonly dagger.MembersInjector<ActivityInProcessProducerInterceptor> activityInProcessProducerInterceptorMembersInjector;
        /// <summary>
        /// This class never calls it directly; it is only wrapped by DoubleCheckHelper.lazy, so
        /// resolving the service is left to the interceptor.
        /// </summary>
        private readonly AlviRel.Common.IServiceProvider<TransactionMonitoringService> transactionMonitoringServiceProvider;
        public ActivityInProcessProducerInterceptor_Factory(dagger.MembersInjector<ActivityInProcessProducerInterceptor> activityInProcessProducerInterceptorMembersInjector, AlviRel.Common.IServiceProvider<TransactionMonitoringService> transactionMonitoringServiceProvider) {
            this.activityInProcessProducerInterceptorMembersInjector = activityInProcessProducerInterceptorMembersInjector;
            this.transactionMonitoringServiceProvider = transactionMonitoringServiceProvider;
        }
        public ActivityInProcessProducerInterceptor Get() {
            // Each call makes a new producer interceptor. The members injector sees it only after
            // its constructor completes, so state set by the constructor is in place before
            // injection.
            return global::dagger.@internal.MembersInjectors.injectMembers<ActivityInProcessProducerInterceptor>(this.activityInProcessProducerInterceptorMembersInjector, new ActivityInProcessProducerInterceptor(global::dagger.@internal.DoubleCheckHelper.lazy<TransactionMonitoringService>(this.transactionMonitoringServiceProvider)));
        }
        /// <summary>
        /// Static alternative to the constructor with identical arguments.
        /// </summary>
        public static dagger.@internal.Factory<ActivityInProcessProducerInterceptor> create(dagger.MembersInjector<ActivityInProcessProducerInterceptor> activityInProcessProducerInterceptorMembersInjector, AlviRel.Common.IServiceProvider<TransactionMonitoringService> transactionMonitoringServiceProvider) {
            return new ActivityInProcessProducerInterceptor_Factory(activityInProcessProducerInterceptorMembersInjector, transactionMonitoringServiceProvider);
        }
    }
}
