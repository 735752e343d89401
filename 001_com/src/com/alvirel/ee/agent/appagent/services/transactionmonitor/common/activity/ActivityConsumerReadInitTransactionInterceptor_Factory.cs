/*
 * Supplies ActivityConsumerReadInitTransactionInterceptor instances through the Factory and
 * IServiceProvider contracts. A members injector and a TransactionMonitoringService provider are
 * captured once at construction and reused by every Get call. Each Get creates the interceptor,
 * gives its constructor a lazy wrapper over the service provider, and runs member injection on the
 * result.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity {
    using dagger.@internal;
    using dagger;
    using System;
    using AlviRel.Common;

    public sealed class ActivityConsumerReadInitTransactionInterceptor_Factory : global::dagger.@internal.Factory<ActivityConsumerReadInitTransactionInterceptor>, AlviRel.Common.IServiceProvider<ActivityConsumerReadInitTransactionInterceptor> {
        private readonly dagger.MembersInjector<ActivityConsumerReadInitTransactionInterceptor> activityConsumerReadInitTransactionInterceptorMembersInjector;
        private readonly AlviRel.Common.IServiceProvider<TransactionMonitoringService> transactionMonitoringServiceProvider;
        public ActivityConsumerReadInitTransactionInterceptor_Factory(dagger.MembersInjector<ActivityConsumerReadInitTransactionInterceptor> activityConsumerReadInitTransactionInterceptorMembersInjector, AlviRel.Common.IServiceProvider<TransactionMonitoringService> transactionMonitoringServiceProvider) {
            this.activityConsumerReadInitTransactionInterceptorMembersInjector = activityConsumerReadInitTransactionInterceptorMembersInjector;
            this.transactionMonitoringServiceProvider = transactionMonitoringServiceProvider;
        }
        public ActivityConsumerReadInitTransactionInterceptor Get() {
            // Order matters here: the object is constructed first and only then handed to
            // injectMembers, whose return value becomes the result. The monitoring service is
            // passed as a lazy wrapper rather than fetched, so building this interceptor does not
            // itself request the service from its provider.
            return global::dagger.@internal.MembersInjectors.injectMembers<ActivityConsumerReadInitTransactionInterceptor>(this.activityConsumerReadInitTransactionInterceptorMembersInjector, new ActivityConsumerReadInitTransactionInterceptor(global::dagger.@internal.DoubleCheckHelper.lazy<TransactionMonitoringService>(this.transactionMonitoringServiceProvider)));
        }
        /// <summary>
        /// Convenience entry point equal to calling the constructor; it keeps no state of its own.
        /// </summary>
        public static dagger.@internal.Factory<ActivityConsumerReadInitTransactionInterceptor> create(dagger.MembersInjector<ActivityConsumerReadInitTransactionInterceptor> activityConsumerReadInitTransactionInterceptorMembersInjector, AlviRel.Common.IServiceProvider<TransactionMonitoringService> transactionMonitoringServiceProvider) {
            return new ActivityConsumerReadInitTransactionInterceptor_Factory(activityConsumerReadInitTransactionInterceptorMembersInjector, transactionMonitoringServiceProvider);
        }
    }
}
