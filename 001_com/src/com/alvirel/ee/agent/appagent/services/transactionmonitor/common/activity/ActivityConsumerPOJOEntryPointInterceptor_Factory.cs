/*
 * Produces ActivityConsumerPOJOEntryPointInterceptor objects on demand. The constructor and the
 * static create method only keep a members injector and a TransactionMonitoringService provider.
 * The interceptor itself is built in Get, which constructs it around a lazy wrapper of that
 * provider, then passes it through the members injector before returning it.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity {
    using dagger.@internal;
    using dagger;
    using System;
    using AlviRel.Common;

    public sealed class ActivityConsumerPOJOEntryPointInterceptor_Factory : global::dagger.@internal.Factory<ActivityConsumerPOJOEntryPointInterceptor>, AlviRel.Common.IServiceProvider<ActivityConsumerPOJOEntryPointInterceptor> {
        /// <summary>
        /// Get applies this to each freshly constructed interceptor, and its result is what Get
        /// returns.
        /// </summary>
        private readonly dagger.MembersInjector<ActivityConsumerPOJOEntryPointInterceptor> activityConsumerPOJOEntryPointInterceptorMembersInjector;
        private readonly AlviRel.Common.IServiceProvider<TransactionMonitoringService> transactionMonitoringServiceProvider;
        public ActivityConsumerPOJOEntryPointInterceptor_Factory(dagger.MembersInjector<ActivityConsumerPOJOEntryPointInterceptor> activityConsumerPOJOEntryPointInterceptorMembersInjector, AlviRel.Common.IServiceProvider<TransactionMonitoringService> transactionMonitoringServiceProvider) {
            this.activityConsumerPOJOEntryPointInterceptorMembersInjector = activityConsumerPOJOEntryPointInterceptorMembersInjector;
            this.transactionMonitoringServiceProvider = transactionMonitoringServiceProvider;
        }
        public ActivityConsumerPOJOEntryPointInterceptor Get() {
            // Each call builds a separate interceptor. The provider's Get is not called here; only
            // the lazy wrapper is handed to the constructor, so fetching the monitoring service is
            // put off until the interceptor asks for it.
            return global::dagger.@internal.MembersInjectors.injectMembers<ActivityConsumerPOJOEntryPointInterceptor>(this.activityConsumerPOJOEntryPointInterceptorMembersInjector, new ActivityConsumerPOJOEntryPointInterceptor(global::dagger.@internal.DoubleCheckHelper.lazy<TransactionMonitoringService>(this.transactionMonitoringServiceProvider)));
        }
        /// <summary>
        /// Returns the factory typed as a Factory, so callers need not know this concrete class.
        /// </summary>
        public static dagger.@internal.Factory<ActivityConsumerPOJOEntryPointInterceptor> create(dagger.MembersInjector<ActivityConsumerPOJOEntryPointInterceptor> activityConsumerPOJOEntryPointInterceptorMembersInjector, AlviRel.Common.IServiceProvider<TransactionMonitoringService> transactionMonitoringServiceProvider) {
            return new ActivityConsumerPOJOEntryPointInterceptor_Factory(activityConsumerPOJOEntryPointInterceptorMembersInjector, transactionMonitoringServiceProvider);
        }
    }
}
