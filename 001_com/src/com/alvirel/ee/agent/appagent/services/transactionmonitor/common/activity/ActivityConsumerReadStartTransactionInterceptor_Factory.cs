/*
 * Creates ActivityConsumerReadStartTransactionInterceptor objects when Get is called. The factory
 * holds a members injector and a TransactionMonitoringService provider from construction onward
 * and never replaces them. Each Get pairs a new interceptor, built with a deferred handle to the
 * monitoring service, with a pass through the members injector.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity {
    using dagger.@internal;
    using dagger;
    using System;
    using AlviRel.Common;

    public sealed class ActivityConsumerReadStartTransactionInterceptor_Factory : global::dagger.@internal.Factory<ActivityConsumerReadStartTransactionInterceptor>, AlviRel.Common.IServiceProvider<ActivityConsumerReadStartTransactionInterceptor> {
        /// <summary>
        /// Receives the already constructed interceptor in Get, and whatever it returns is handed
        /// back to the caller.
        /// </summary>
        private readonly dagger.MembersInjector<ActivityConsumerReadStartTransactionInterceptor> activityConsumerReadStartTransactionInterceptorMembersInjector;
        private readonly AlviRel.Common.IServiceProvider<TransactionMonitoringService> transactionMonitoringServiceProvider;
        public ActivityConsumerReadStartTransactionInterceptor_Factory(dagger.MembersInjector<ActivityConsumerReadStartTransactionInterceptor> activityConsumerReadStartTransactionInterceptorMembersInjector, AlviRel.Common.IServiceProvider<TransactionMonitoringService> transactionMonitoringServiceProvider) {
            this.activityConsumerReadStartTransactionInterceptorMembersInjector = activityConsumerReadStartTransactionInterceptorMembersInjector;
            this.transactionMonitoringServiceProvider = transactionMonitoringServiceProvider;
        }
        public ActivityConsumerReadStartTransactionInterceptor Get() {
            // This factory does no caching, so two Get calls yield two interceptors, each with its
            // own lazy wrapper over the same service provider.
            return global::dagger.@internal.MembersInjectors.injectMembers<ActivityConsumerReadStartTransactionInterceptor>(this.activityConsumerReadStartTransactionInterceptorMembersInjector, new ActivityConsumerReadStartTransactionInterceptor(global::dagger.@internal.DoubleCheckHelper.lazy<TransactionMonitoringService>(this.transactionMonitoringServiceProvider)));
        }
        /// <summary>
        /// Static shortcut that returns a new factory over the same two arguments, typed as the
        /// Factory interface.
        /// </summary>
        public static dagger.@internal.Factory<ActivityConsumerReadStartTransactionInterceptor> create(dagger.MembersInjector<ActivityConsumerReadStartTransactionInterceptor> activityConsumerReadStartTransactionInterceptorMembersInjector, AlviRel.Common.IServiceProvider<TransactionMonitoringService> transactionMonitoringServiceProvider) {
            return new ActivityConsumerReadStartTransactionInterceptor_Factory(activityConsumerReadStartTransactionInterceptorMembersInjector, transactionMonitoringServiceProvider);
        }
    }
}
