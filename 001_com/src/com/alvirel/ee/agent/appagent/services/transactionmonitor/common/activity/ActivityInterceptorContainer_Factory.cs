/*
 * Assembles an ActivityInterceptorContainer from ten interceptor providers, covering producer,
 * consumer, marker and loop interceptors. The constructor and the static create method only store
 * the providers. Get does all the work: it asks each provider for its interceptor and passes the
 * ten results by position to the container's constructor. There is no members injector and no lazy
 * wrapping here, so every interceptor is resolved eagerly when the container is built. Whether
 * those interceptors are new or shared depends on the providers supplied.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity {
    using dagger.@internal;
    using dagger;
    using System;
    using AlviRel.Common;

    public sealed class ActivityInterceptorContainer_Factory : global::dagger.@internal.Factory<ActivityInterceptorContainer>, AlviRel.Common.IServiceProvider<ActivityInterceptorContainer> {
        /// <summary>
        /// The ten provider fields are fixed at construction and read only by Get. Each has a
        /// distinct generic type, so passing arguments to the constructor or create in the wrong
        /// order fails to compile rather than wiring the wrong interceptor.
        /// </summary>
        private readonly AlviRel.Common.IServiceProvider<ActivityInProcessProducerInterceptor> activityInProcessProducerInterceptorProvider;
        private readonly AlviRel.Common.IServiceProvider<ActivityProducerOutgoingCorrelationInterceptor> activityProducerOutgoingCorrelationInterceptorProvider;
        private readonly AlviRel.Common.IServiceProvider<ActivityProducerMultiExitInterceptor> activityProducerMultiExitInterceptorProvider;
        private readonly AlviRel.Common.IServiceProvider<ActivityInProcessConsumerInterceptor> activityInProcessConsumerInterceptorProvider;
        private readonly AlviRel.Common.IServiceProvider<ActivityConsumerReadStartTransactionInterceptor> activityConsumerReadStartTransactionInterceptorProvider;
        private readonly AlviRel.Common.IServiceProvider<ActivityMarkerInterceptor> activityMarkerInterceptorProvider;
        private readonly AlviRel.Common.IServiceProvider<ActivityConsumerReadInitTransactionInterceptor> activityConsumerReadInitTransactionInterceptorProvider;
        private readonly AlviRel.Common.IServiceProvider<ActivityLoopEntryPointInterceptor> activityLoopEntryPointInterceptorProvider;
        private readonly AlviRel.Common.IServiceProvider<ActivityProcessingLoopInterceptor> activityProcessingLoopInterceptorProvider;
        private readonly AlviRel.Common.IServiceProvider<ActivityConsumerPOJOEntryPointInterceptor> activityConsumerPOJOEntryPointInterceptorProvider;
        /// <summary>
        /// The parameters follow the same order as the fields and as the container constructor's
        /// arguments in Get, which keeps the three lists easy to compare when an interceptor is
        /// added or removed.
        /// </summary>
        public ActivityInterceptorContainer_Factory(AlviRel.Common.IServiceProvider<ActivityInProcessProducerInterceptor> activityInProcessProducerInterceptorProvider, AlviRel.Common.IServiceProvider<ActivityProducerOutgoingCorrelationInterceptor> activityProducerOutgoingCorrelationInterceptorProvider, AlviRel.Common.IServiceProvider<ActivityProducerMultiExitInterceptor> activityProducerMultiExitInterceptorProvider, AlviRel.Common.IServiceProvider<ActivityInProcessConsumerInterceptor> activityInProcessConsumerInterceptorProvider, AlviRel.Common.IServiceProvider<ActivityConsumerReadStartTransactionInterceptor> activityConsumerReadStartTransactionInterceptorProvider, AlviRel.Common.IServiceProvider<ActivityMarkerInterceptor> activityMarkerInterceptorProvider, AlviRel.Common.IServiceProvider<ActivityConsumerReadInitTransactionInterceptor> activityConsumerReadInitTransactionInterceptorProvider, AlviRel.Common.IServiceProvider<ActivityLoopEntryPointInterceptor> activityLoopEntryPointInterceptorProvider, AlviRel.Common.IServiceProvider<ActivityProcessingLoopInterceptor> activityProcessingLoopInterceptorProvider, AlviRel.Common.IServiceProvider<ActivityConsumerPOJOEntryPointInterceptor> activityConsumerPOJOEntryPointInterceptorProvider) {
            this.activityInProcessProducerInterceptorProvider = activityInProcessProducerInterceptorProvider;
            this.activityProducerOutgoingCorrelationInterceptorProvider = activityProducerOutgoingCorrelationInterceptorProvider;
            this.activityProducerMultiExitInterceptorProvider = activityProducerMultiExitInterceptorProvider;
            this.activityInProcessConsumerInterceptorProvider = activityInProcessConsumerInterceptorProvider;
            this.activityConsumerReadStartTransactionInterceptorProvider = activityConsumerReadStartTransactionInterceptorProvider;
            this.activityMarkerInterceptorProvider = activityMarkerInterceptorProvider;
            this.activityConsumerReadInitTransactionInterceptorProvider = activityConsumerReadInitTransactionInterceptorProvider;
            this.activityLoopEntryPointInterceptorProvider = activityLoopEntryPointInterceptorProvider;
            this.activityProcessingLoopInterceptorProvider = activityProcessingLoopInterceptorProvider;
            this.activityConsumerPOJOEntryPointInterceptorProvider = activityConsumerPOJOEntryPointInterceptorProvider;
        }
        /// <summary>
        /// Each call builds a new container; this factory keeps no instance.
        /// </summary>
        public ActivityInterceptorContainer Get() {
            // C# evaluates these arguments left to right, so the providers are queried in order,
            // from the in-process producer first to the consumer POJO entry point last. Every
            // provider is called before the container constructor runs. If any of them throws, the
            // container is not created and the interceptors already obtained are dropped. For
            // example, with the factories in this namespace as providers, the in-process consumer
            // provider fetches its repository during this call, while the marker and in-process
            // producer providers only capture lazy handles to the monitoring service.
            return new ActivityInterceptorContainer(this.activityInProcessProducerInterceptorProvider.Get(), this.activityProducerOutgoingCorrelationInterceptorProvider.Get(), this.activityProducerMultiExitInterceptorProvider.Get(), this.activityInProcessConsumerInterceptorProvider.Get(), this.activityConsumerReadStartTransactionInterceptorProvider.Get(), this.activityMarkerInterceptorProvider.Get(), this.activityConsumerReadInitTransactionInterceptorProvider.Get(), this.activityLoopEntryPointInterceptorProvider.Get(), this.activityProcessingLoopInterceptorProvider.Get(), this.activityConsumerPOJOEntryPointInterceptorProvider.Get());
        }
        /// <summary>
        /// Static counterpart to the constructor. It takes the ten providers in the same order and
        /// returns the new factory through the Factory interface, so callers depend only on that
        /// contract.
        /// </summary>
        public static dagger.@internal.Factory<ActivityInterceptorContainer> create(AlviRel.Common.IServiceProvider<ActivityInProcessProducerInterceptor> activityInProcessProducerInterceptorProvider, AlviRel.Common.IServiceProvider<ActivityProducerOutgoingCorrelationInterceptor> activityProducerOutgoingCorrelationInterceptorProvider, AlviRel.Common.IServiceProvider<ActivityProducerMultiExitInterceptor> activityProducerMultiExitInterceptorProvider, AlviRel.Common.IServiceProvider<ActivityInProcessConsumerInterceptor> activityInProcessConsumerInterceptorProvider, AlviRel.Common.IServiceProvider<ActivityConsumerReadStartTransactionInterceptor> activityConsumerReadStartTransactionInterceptorProvider, AlviRel.Common.IServiceProvider<ActivityMarkerInterceptor> activityMarkerInterceptorProvider, AlviRel.Common.IServiceProvider<ActivityConsumerReadInitTransactionInterceptor> activityConsumerReadInitTransactionInterceptorProvider, AlviRel.Common.IServiceProvider<ActivityLoopEntryPointInterceptor> activityLoopEntryPointInterceptorProvider, AlviRel.Common.IServiceProvider<ActivityProcessingLoopInterceptor> activityProcessingLoopInterceptorProvider, AlviRel.Common.IServiceProvider<ActivityConsumerPOJOEntryPointInterceptor> activityConsumerPOJOEntryPointInterceptorProvider) {
            return new ActivityInterceptorContainer_Factory(activityInProcessProducerInterceptorProvider, activityProducerOutgoingCorrelationInterceptorProvider, activityProducerMultiExitInterceptorProvider, activityInProcessConsumerInterceptorProvider, activityConsumerReadStartTransactionInterceptorProvider, activityMarkerInterceptorProvider, activityConsumerReadInitTransactionInterceptorProvider, activityLoopEntryPointInterceptorProvider, activityProcessingLoopInterceptorProvider, activityConsumerPOJOEntryPointInterceptorProvider);
        }
    }
}
